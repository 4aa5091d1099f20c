using System;
using UnityEngine;

// Summary: The daily bonus list (items "Item1".."ItemN" of the window): day i gives
// BONUS_AMOUNT_FACTOR*i diamonds, claimed in order, one day per calendar day.
// The claimed count and the date of the last claim are kept in PlayerPrefs.
public class DailyBonusManager
{
	public const int BONUS_AMOUNT_FACTOR = 10;
	
	// Values of GetBonusItemStatus, as JMDailyBonusItemScript shows them.
	public const int BONUS_STATUS_COMING = 0;
	public const int BONUS_STATUS_CLAIMED = 1;
	public const int BONUS_STATUS_CLAIMABLE = 2;
	
	private const string CLAIMED_DAYS_RECORD = "DailyBonusClaimedDaysRecord";
	private const string LAST_CLAIM_DATE_RECORD = "DailyBonusLastClaimDateRecord";
	
	private static DailyBonusManager _instance;
	
	private DailyBonusManager()
	{
	}
	
	public static DailyBonusManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new DailyBonusManager();
		}
		return _instance;
	}
	
	private string Today()
	{
		return DateTime.Now.ToString("yyyy/MM/dd");
	}
	
	// The first day not claimed yet, 1-based.
	public int GetNextUnCheckedItem()
	{
		return PlayerPrefs.GetInt(CLAIMED_DAYS_RECORD, 0) + 1;
	}
	
	public int GetBonusItemStatus(int index)
	{
		if(index < GetNextUnCheckedItem())
		{
			return BONUS_STATUS_CLAIMED;
		}
		// Only the next day is claimable, and not on the day of the last claim.
		if(index == GetNextUnCheckedItem() && !PlayerPrefs.GetString(LAST_CLAIM_DATE_RECORD, "").Equals(Today()))
		{
			return BONUS_STATUS_CLAIMABLE;
		}
		return BONUS_STATUS_COMING;
	}
	
	public int GetBonusAmount(int index)
	{
		return index * BONUS_AMOUNT_FACTOR;
	}
	
	public void NotifyBonusItemClicked(int index, JMDailyBonusItemScript item)
	{
		if(GetBonusItemStatus(index) != BONUS_STATUS_CLAIMABLE)
		{
			return;
		}
		PlayerPrefs.SetInt(CLAIMED_DAYS_RECORD, index);
		PlayerPrefs.SetString(LAST_CLAIM_DATE_RECORD, Today());
		PlayerPrefs.Save();
		
		UserManager.GetInstance().AddDiamonds(GetBonusAmount(index));
		item.UpdateStatus();
		MessageWindow.GetInstance().ShowBonusFlashWindow(MessageWindow.BONUS_TYPE_DIAMOND, GetBonusAmount(index));
	}
}
