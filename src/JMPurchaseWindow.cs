/*
 * Tracks which of six diamond packages is selected and starts its in-app purchase. Items report
 * codes 2–7 through NotifyItemClicked, which highlights itemScripts[code − 2].
 * NotifyBuyButtonClicked then maps the stored code to a BuyDiamondPackage call in reverse order.
 */
using System.Linq;
using UnityEngine;

public class JMPurchaseWindow : MonoBehaviour
{
	public JMPurchaseCoinsItemScript[] itemScripts;
	/// <summary>
	/// 0 means nothing is selected; valid selections are 2 through 7.
	/// </summary>
	int selectedIndex = 0;

	// Use this for initialization
	void Start()
	{
	
	}

	public void NotifyItemClicked(int i)
	{
		switch (i)
		{
			case 2:
				// UnselectAllItems resets selectedIndex to 0, so it has to run before the new code
				// is stored.
				UnselectAllItems();
				itemScripts[0].Select();
				selectedIndex = 2;
				break;
			case 3:
				UnselectAllItems();
				itemScripts[1].Select();
				selectedIndex = 3;
				break;
			case 4:
				UnselectAllItems();
				itemScripts[2].Select();
				selectedIndex = 4;
				break;
			case 5:
				UnselectAllItems();
				itemScripts[3].Select();
				selectedIndex = 5;
				break;
			case 6:
				UnselectAllItems();
				itemScripts[4].Select();
				selectedIndex = 6;
				break;
			case 7:
				UnselectAllItems();
				itemScripts[5].Select();
				selectedIndex = 7;
				break;
		}
	}

	/// <summary>
	/// Expects itemScripts to hold at least six entries, indexed 0–5.
	/// </summary>
	void UnselectAllItems()
	{
		itemScripts[0].UnSelect();
		itemScripts[1].UnSelect();
		itemScripts[2].UnSelect();
		itemScripts[3].UnSelect();
		itemScripts[4].UnSelect();
		itemScripts[5].UnSelect();
		selectedIndex = 0;
	}

	public void NotifyBuyButtonClicked()
	{
		if (selectedIndex < 2 || selectedIndex > 7)
		{
			MessageWindow.GetInstance().ShowWarning("Select an item to buy!");
			return;
		}

		// Refuses a second request while IAPConnection still reports one in progress.
		if (IAPConnection.GetInstance().Purchasing)
		{
			MessageWindow.GetInstance().ShowWarning("Processing the last purchase request. Please wait.");
			return;
		}

		switch (selectedIndex)
		{
			// Code 2 (first item) buys package 6, down to code 7 buying package 1.
			case 2:
				IAPConnection.GetInstance().BuyDiamondPackage6();
				break;
			case 3:
				IAPConnection.GetInstance().BuyDiamondPackage5();
				break;
			case 4:
				IAPConnection.GetInstance().BuyDiamondPackage4();
				break;
			case 5:
				IAPConnection.GetInstance().BuyDiamondPackage3();
				break;
			case 6:
				IAPConnection.GetInstance().BuyDiamondPackage2();
				break;
			case 7:
				IAPConnection.GetInstance().BuyDiamondPackage1();
				break;
		}
	}
}
