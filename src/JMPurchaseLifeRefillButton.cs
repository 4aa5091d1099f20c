/*
 * Spends 2000 diamonds to refill lives from this button, or swaps the life popup for the diamond
 * store when the balance is short.
 */
using UnityEngine;

public class JMPurchaseLifeRefillButton : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{

	}

	void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();

		// At full lives the click only plays the sound; nothing is charged and no window is
		// closed.
		if (LifeManager.GetInstance().CurrentLives < LifeManager.GetInstance().MaxLives)
		{
			// cost of 2000
			if (UserManager.GetInstance().Diamonds < 2000)
			{
				// insufficient 
				MessageWindow.GetInstance().PurchaseLifeClose();
				MessageWindow.GetInstance().PurchaseDiamonds();
			}
			else
			{
				UserManager.GetInstance().UseDiamonds(2000);

				LifeManager.GetInstance().RefillLives();
				MessageWindow.GetInstance().PurchaseLifeClose();
				MessageWindow.GetInstance().ShowWarning("Life refilled. Have fun!");
			}
		}
	}
}
