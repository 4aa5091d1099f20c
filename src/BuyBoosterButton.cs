/*
 * Spends diamonds on a booster when the button is clicked. It reads the booster index chosen in
 * the shared MessageWindow and compares the user's diamond balance with that booster's price. If
 * the balance is short, it opens the diamond purchase window. Otherwise it charges the price,
 * grants three of that prop, plays the purchase sounds and closes the booster window. Each of the
 * five indices repeats the same branch with its own price and prop number.
 */
using UnityEngine;

public class BuyBoosterButton : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Called by the UI event system on click; it takes no argument, so everything depends on state
    /// already held by the singletons.
    /// </summary>
    void OnClick()
    {
        // The message window must set PurchaseBoosterIndex before this button can be clicked; only
        // the values 1 to 5 do anything.
        switch (MessageWindow.GetInstance().PurchaseBoosterIndex)
        {
            case 1:
                // Prices by index: 1=150, 2=210, 3=270, 4=180, 5=360, as the window's label says.
                // Having exactly the price is enough.
                if (UserManager.GetInstance().Diamonds < 150)
                {
                    // Short of diamonds: only the click sound plays and the diamond purchase
                    // window opens; nothing is charged and no prop is granted.
                    MusicManager.GetInstance().PlayButtonClickSound();

                    MessageWindow.GetInstance().PurchaseDiamonds();
                }
                else
                {
                    // Charges before granting. AddProp(1, 3) adds three of prop 1, and the prop
                    // number always equals the case index.
                    UserManager.GetInstance().UseDiamonds(150);
                    GamePropsPanel.GetInstance().AddProp(1, 3);

                    // Sound 19 is played twice with different arguments, once on each side of
                    // closing the window.
                    MusicManager.GetInstance().PlaySE(19, 2, 1);

                    MessageWindow.GetInstance().ClosePurchaseBooster();

                    MusicManager.GetInstance().PlaySE(19, 100, 2);

                }
                break;
            case 2:
                // Same steps as case 1, with price 210 and prop 2.
                if (UserManager.GetInstance().Diamonds < 210)
                {
                    MusicManager.GetInstance().PlayButtonClickSound();

                    MessageWindow.GetInstance().PurchaseDiamonds();
                }
                else
                {
                    UserManager.GetInstance().UseDiamonds(210);
                    GamePropsPanel.GetInstance().AddProp(2, 3);

                    MusicManager.GetInstance().PlaySE(19, 2, 1);

                    MessageWindow.GetInstance().ClosePurchaseBooster();

                    MusicManager.GetInstance().PlaySE(19, 100, 2);

                }
                break;
            case 3:
                // Same steps as case 1, with price 270 and prop 3.
                if (UserManager.GetInstance().Diamonds < 270)
                {
                    MusicManager.GetInstance().PlayButtonClickSound();

                    MessageWindow.GetInstance().PurchaseDiamonds();
                }
                else
                {
                    UserManager.GetInstance().UseDiamonds(270);
                    GamePropsPanel.GetInstance().AddProp(3, 3);

                    MusicManager.GetInstance().PlaySE(19, 2, 1);

                    MessageWindow.GetInstance().ClosePurchaseBooster();

                    MusicManager.GetInstance().PlaySE(19, 100, 2);

                }
                break;
            case 4:
                // Same steps as case 1, with price 180 and prop 4.
                if (UserManager.GetInstance().Diamonds < 180)
                {
                    MusicManager.GetInstance().PlayButtonClickSound();

                    MessageWindow.GetInstance().PurchaseDiamonds();
                }
                else
                {
                    UserManager.GetInstance().UseDiamonds(180);
                    GamePropsPanel.GetInstance().AddProp(4, 3);

                    MusicManager.GetInstance().PlaySE(19, 2, 1);

                    MessageWindow.GetInstance().ClosePurchaseBooster();

                    MusicManager.GetInstance().PlaySE(19, 100, 2);
                }
                break;
            case 5:
                // Same steps as case 1, with price 360 and prop 5.
                if (UserManager.GetInstance().Diamonds < 360)
                {
                    MusicManager.GetInstance().PlayButtonClickSound();

                    MessageWindow.GetInstance().PurchaseDiamonds();
                }
                else
                {
                    UserManager.GetInstance().UseDiamonds(360);
                    GamePropsPanel.GetInstance().AddProp(5, 3);

                    MusicManager.GetInstance().PlaySE(19, 2, 1);

                    MessageWindow.GetInstance().ClosePurchaseBooster();

                    MusicManager.GetInstance().PlaySE(19, 100, 2);
                }
                break;
            // Any other index, including 0, does nothing, not even the click sound.
            default:
                break;
        }
    }
}
