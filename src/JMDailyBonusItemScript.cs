/*
 * Shows one day's tile in the daily bonus grid. Start reads the day number from the object name
 * and shows that day's amount and a "D" label from DailyBonusManager. UpdateStatus maps the
 * manager's status code to the "duihao" sprite and the tip text. Clicks hand the day and this
 * script to the manager.
 */
using UnityEngine;
public class JMDailyBonusItemScript : MonoBehaviour
{
	private int itemIndex = 1;

	private UILabel _amountLabel;

	private UISprite _bgSprite;

	private UISprite _okSprite;

	private UILabel _tipsLabel;

	private UILabel _dayLabel;

	private void Start()
	{
		this._amountLabel = (this.transform.FindChild("Amount-Label").GetComponent(typeof(UILabel)) as UILabel);
		this._bgSprite = (this.transform.FindChild("background").GetComponent(typeof(UISprite)) as UISprite);
		this._okSprite = (this.transform.FindChild("duihao").GetComponent(typeof(UISprite)) as UISprite);
		this._tipsLabel = (this.transform.FindChild("tipsLabel").GetComponent(typeof(UILabel)) as UILabel);
		this._dayLabel = (this.transform.FindChild("day-Label").GetComponent(typeof(UILabel)) as UILabel);
		// Takes everything after the first four characters of the object name; for example,
		// "Day_7" gives 7. A name shorter than four characters makes Substring throw, and a
		// non-numeric remainder makes int.Parse throw.
		this.itemIndex = int.Parse(base.name.Substring(4));
		this._amountLabel.text = DailyBonusManager.GetInstance().GetBonusAmount(this.itemIndex).ToString();
		this._dayLabel.text = "D" + this.itemIndex;
		this.UpdateStatus();
	}

	private void OnClick()
	{
		DailyBonusManager.GetInstance().NotifyBonusItemClicked(this.itemIndex, this);
	}

	public void UpdateStatus()
	{
		int bonusItemStatus = DailyBonusManager.GetInstance().GetBonusItemStatus(this.itemIndex);
		// Status 0 shows "Coming...", 1 shows "Claimed!" with the "duihao" sprite, and 2 shows
		// green "Tap to Claim". Any other value leaves the tile unchanged.
		switch (bonusItemStatus)
		{
		case 0:
			this._okSprite.alpha = 0f;
			this._tipsLabel.text = "Coming...";
			this._tipsLabel.color = new Color(1f, 1f, 1f, 1f);
			break;
		case 1:
			this._tipsLabel.text = "Claimed!";
			this._okSprite.alpha = 1f;
			this._tipsLabel.color = new Color(1f, 1f, 1f, 1f);
			break;
		case 2:
			this._okSprite.alpha = 0f;
			this._tipsLabel.text = "Tap to Claim";
			this._tipsLabel.color = new Color(0f, 1f, 0f, 1f);
			break;
		}
	}
}
