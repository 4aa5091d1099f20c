using UnityEngine ; 

public class ReviveButton : MonoBehaviour
{
	/// Use this for initialization
	void Start ()
	{
	} 

	/// Update is called once per frame 
	void Update ()
	{
	}

	void OnClick () { 
		MusicManager.GetInstance().PlayButtonClickSound();
		
		// Reviving costs 2000 rubies; with fewer, the purchase screen opens and nothing is spent.
		if( UserManager.GetInstance().Diamonds < 2000 ) {
			MessageWindow.GetInstance().PurchaseDiamonds();
		} else {
			// Rubies are taken before the window closes and the battle is told to revive.
			UserManager.GetInstance().UseDiamonds(2000);
			
			MessageWindow.GetInstance().CloseReviveWindow();
			
			BattleEngine.GetInstance().NotifyRevive();
		}
	} 
}
