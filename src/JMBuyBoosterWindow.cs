/*
 * Purchase dialog for one booster. Start fills the description, icon, amount and price for the
 * current bIndex, and NotifyBuyButtonClicked charges the player and enables that booster on the
 * booster panel. The labels are filled only in Start, so SetBoosterIndex must be called before
 * Start runs for the display to match the booster that is later charged.
 */
using UnityEngine;
public class JMBuyBoosterWindow : MonoBehaviour
{
	public UILabel _descLabel;

	public UISprite _boosterIconSprite;

	public UILabel _amountLabel;

	public UILabel _priceLabel;

	public UISprite _priceIcon;

	/// <summary>
	/// Defaults to booster 1. An index outside 1 to 4 leaves the labels as authored and makes the
	/// buy button do nothing.
	/// </summary>
	private int bIndex = 1;

	private void Start()
	{
		switch (this.bIndex)
		{
		case 1:
			this._descLabel.text = "Add extra 5 moves for the current stage.";
			this._boosterIconSprite.spriteName = "propsBoost1";
			this._amountLabel.alpha = 0f;
			this._priceLabel.text = "8";
			this._priceIcon.spriteName = "PopWindowDiamond";
			break;
		case 2:
			this._descLabel.text = "Buy 3 Fishing Nets for 500 coins.";
			this._boosterIconSprite.spriteName = "propsBoost2";
			this._amountLabel.alpha = 1f;
			this._amountLabel.text = "+3";
			this._priceLabel.text = "500";
			this._priceIcon.spriteName = "PopWindowCoins";
			break;
		case 3:
			this._descLabel.text = "Twice the output when matching puddings.";
			this._boosterIconSprite.spriteName = "propsBoost3";
			this._amountLabel.alpha = 0f;
			this._priceLabel.text = "15";
			this._priceIcon.spriteName = "PopWindowDiamond";
			break;
		case 4:
			this._descLabel.text = "Add 3 .";
			this._boosterIconSprite.spriteName = "propsBoost2";
			this._amountLabel.alpha = 0f;
			this._priceLabel.text = "15";
			this._priceIcon.spriteName = "PopWindowCoins";
			break;
		}
	}

	public void SetBoosterIndex(int b)
	{
		this.bIndex = b;
	}

	public void NotifyBuyButtonClicked()
	{
		switch (this.bIndex)
		{
		case 1:
			// Too few diamonds opens the diamond purchase window and keeps this window open. With
			// a balance of 10, the 8-diamond cost closes the window, leaves 2 diamonds and enables
			// slot 1.
			if (UserManager.GetInstance().Diamonds < 8)
			{
				MessageWindow.GetInstance().PurchaseDiamonds();
				return;
			}
			MessageWindow.GetInstance().CloseBuyBoosterWindow();
			UserManager.GetInstance().UseDiamonds(8);
			JMBoosterPanel.GetInstance().SetBoostEnable(1);
			break;
		case 2:
			MessageWindow.GetInstance().CloseBuyBoosterWindow();
			// Calls AddBoostByNumberEx(1, 3), matching the "+3" shown in Start, before enabling
			// slot 2.
			GameBottomBannerView.GetInstance().AddBoostByNumberEx(1, 3);
			JMBoosterPanel.GetInstance().SetBoostEnable(2);
			break;
		case 3:
			// Same flow as booster 1, at a cost of 15 diamonds.
			if (UserManager.GetInstance().Diamonds < 15)
			{
				MessageWindow.GetInstance().PurchaseDiamonds();
				return;
			}
			MessageWindow.GetInstance().CloseBuyBoosterWindow();
			UserManager.GetInstance().UseDiamonds(15);
			JMBoosterPanel.GetInstance().SetBoostEnable(3);
			break;
		case 4:
			break;
		}
	}
}
