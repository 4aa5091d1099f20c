/*
 * Single-choice shop for coin packs. Item clicks record selectedIndex and tint only that entry,
 * and the buy button spends the selected pack's diamond price. selectedIndex is 0 until an item is
 * clicked, which makes the buy button show a warning. Prices fall with the index, from 500
 * diamonds for pack 1 down to 10 for pack 6.
 */
using UnityEngine;
public class JMPurchaseCoinsWindow : MonoBehaviour
{
	/// <summary>
	/// Must hold at least six entries in display order, because indexes 0 to 5 are read directly.
	/// Fewer entries throw IndexOutOfRangeException on the first click.
	/// </summary>
	public JMPurchaseCItemScript[] itemScripts;

	private int selectedIndex;

	private void Start()
	{
	}

	/// <summary>
	/// Pack i maps to itemScripts[i - 1]. An i outside 1 to 6 leaves the current selection
	/// unchanged.
	/// </summary>
	public void NotifyItemClicked(int i)
	{
		switch (i)
		{
		case 1:
			this.UnselectAllItems();
			this.itemScripts[0].Select();
			this.selectedIndex = 1;
			break;
		case 2:
			this.UnselectAllItems();
			this.itemScripts[1].Select();
			this.selectedIndex = 2;
			break;
		case 3:
			this.UnselectAllItems();
			this.itemScripts[2].Select();
			this.selectedIndex = 3;
			break;
		case 4:
			this.UnselectAllItems();
			this.itemScripts[3].Select();
			this.selectedIndex = 4;
			break;
		case 5:
			this.UnselectAllItems();
			this.itemScripts[4].Select();
			this.selectedIndex = 5;
			break;
		case 6:
			this.UnselectAllItems();
			this.itemScripts[5].Select();
			this.selectedIndex = 6;
			break;
		}
	}

	/// <summary>
	/// Also resets selectedIndex to 0, so each caller must set the new index after calling it.
	/// </summary>
	private void UnselectAllItems()
	{
		this.itemScripts[0].UnSelect();
		this.itemScripts[1].UnSelect();
		this.itemScripts[2].UnSelect();
		this.itemScripts[3].UnSelect();
		this.itemScripts[4].UnSelect();
		this.itemScripts[5].UnSelect();
		this.selectedIndex = 0;
	}

	public void NotifyBuyButtonClicked()
	{
		if (this.selectedIndex < 1 || this.selectedIndex > 6)
		{
			MessageWindow.GetInstance().ShowWarning("Select an item to buy!");
			return;
		}
		// Each pack checks the balance first. With 40 diamonds, pack 5 (25) succeeds and leaves
		// 15, while pack 4 (50) opens the diamond purchase window instead. The selection stays set
		// after a purchase, so another buy click charges again.
		switch (this.selectedIndex)
		{
		case 1:
			if (UserManager.GetInstance().Diamonds < 500)
			{
				MessageWindow.GetInstance().PurchaseDiamonds();
				return;
			}
			UserManager.GetInstance().UseDiamonds(500);
			MessageWindow.GetInstance().ShowWarning("Buy coins succeed. Have fun!!");
			break;
		case 2:
			if (UserManager.GetInstance().Diamonds < 300)
			{
				MessageWindow.GetInstance().PurchaseDiamonds();
				return;
			}
			UserManager.GetInstance().UseDiamonds(300);
			MessageWindow.GetInstance().ShowWarning("Buy coins succeed. Have fun!!");
			break;
		case 3:
			if (UserManager.GetInstance().Diamonds < 100)
			{
				MessageWindow.GetInstance().PurchaseDiamonds();
				return;
			}
			UserManager.GetInstance().UseDiamonds(100);
			MessageWindow.GetInstance().ShowWarning("Buy coins succeed. Have fun!!");
			break;
		case 4:
			if (UserManager.GetInstance().Diamonds < 50)
			{
				MessageWindow.GetInstance().PurchaseDiamonds();
				return;
			}
			UserManager.GetInstance().UseDiamonds(50);
			MessageWindow.GetInstance().ShowWarning("Buy coins succeed. Have fun!!");
			break;
		case 5:
			if (UserManager.GetInstance().Diamonds < 25)
			{
				MessageWindow.GetInstance().PurchaseDiamonds();
				return;
			}
			UserManager.GetInstance().UseDiamonds(25);
			MessageWindow.GetInstance().ShowWarning("Buy coins succeed. Have fun!!");
			break;
		case 6:
			if (UserManager.GetInstance().Diamonds < 10)
			{
				MessageWindow.GetInstance().PurchaseDiamonds();
				return;
			}
			UserManager.GetInstance().UseDiamonds(10);
			MessageWindow.GetInstance().ShowWarning("Buy coins succeed. Have fun!!");
			break;
		}
	}
}
