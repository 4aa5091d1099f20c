/*
 * Tracks a lock flag and an enable flag for each of four booster slots and pushes both to the
 * slots' item scripts. Lock flags come from comparing the player's RealStage with the unlock-level
 * constants. Enable flags are set by SetBoostEnable and read back through IsBoostEnable. The panel
 * stores itself as the static instance in Start, so GetInstance returns null before then. Item
 * clicks come back through NotifyBoosterItemClicked, which opens the buy window only for slots
 * that are unlocked and not yet enabled.
 */
using UnityEngine;
public class JMBoosterPanel : MonoBehaviour
{
	public JMBoosterItemScript booster1Script;

	public JMBoosterItemScript booster2Script;

	public JMBoosterItemScript booster3Script;

	public JMBoosterItemScript booster4Script;

	/// <summary>
	/// Enable flags start false, and lock flags start true, so every slot counts as locked until
	/// UpdateAllBoosterStatus runs.
	/// </summary>
	private bool boost1EnableFlag;

	private bool boost2EnableFlag;

	private bool boost3EnableFlag;

	private bool boost4EnableFlag;

	private bool boost1LockFlag = true;

	private bool boost2LockFlag = true;

	private bool boost3LockFlag = true;

	private bool boost4LockFlag = true;

	/// <summary>
	/// A slot unlocks once RealStage is at least its level. For example, RealStage 4 unlocks slots
	/// 1 and 2 but not slot 3, which needs 16.
	/// </summary>
	public const int BOOSTER_1_UNLOCK_LEVEL = 3;

	public const int BOOSTER_2_UNLOCK_LEVEL = 4;

	public const int BOOSTER_3_UNLOCK_LEVEL = 16;

	public const int BOOSTER_4_UNLOCK_LEVEL = 500;

	private static JMBoosterPanel _instance;

	public static JMBoosterPanel GetInstance()
	{
		return JMBoosterPanel._instance;
	}

	private void Start()
	{
		JMBoosterPanel._instance = this;
	}

	private void Update()
	{
	}

	public void UpdateAllBoosterStatus()
	{
		if (UserManager.GetInstance().RealStage >= BOOSTER_1_UNLOCK_LEVEL)
		{
			this.boost1LockFlag = false;
		}
		else
		{
			this.boost1LockFlag = true;
		}
		if (UserManager.GetInstance().RealStage >= BOOSTER_2_UNLOCK_LEVEL)
		{
			this.boost2LockFlag = false;
		}
		else
		{
			this.boost2LockFlag = true;
		}
		if (UserManager.GetInstance().RealStage >= BOOSTER_3_UNLOCK_LEVEL)
		{
			this.boost3LockFlag = false;
		}
		else
		{
			this.boost3LockFlag = true;
		}
		if (UserManager.GetInstance().RealStage >= BOOSTER_4_UNLOCK_LEVEL)
		{
			this.boost4LockFlag = false;
		}
		else
		{
			this.boost4LockFlag = true;
		}
		// Booster 2's enable flag is recomputed here on every call from Boost1Num, so it ends up
		// true exactly when that count is above zero.
		if (GameBottomBannerView.GetInstance().Boost1Num > 0)
		{
			this.boost2EnableFlag = true;
		}
		else
		{
			this.boost2EnableFlag = false;
		}
		// The four scripts must be assigned in the inspector, because each is used here without a
		// null check.
		this.booster1Script.SetLocked(this.boost1LockFlag, this.boost1EnableFlag);
		this.booster2Script.SetLocked(this.boost2LockFlag, this.boost2EnableFlag);
		this.booster3Script.SetLocked(this.boost3LockFlag, this.boost3EnableFlag);
		this.booster4Script.SetLocked(this.boost4LockFlag, this.boost4EnableFlag);
	}

	/// <summary>
	/// Clears all four flags, derives booster 2's flag from Boost1Num, then refreshes every slot.
	/// </summary>
	public void ResetEnableFlags()
	{
		this.boost1EnableFlag = false;
		this.boost2EnableFlag = false;
		this.boost3EnableFlag = false;
		this.boost4EnableFlag = false;
		if (GameBottomBannerView.GetInstance().Boost1Num > 0)
		{
			this.boost2EnableFlag = true;
		}
		else
		{
			this.boost2EnableFlag = false;
		}
		this.UpdateAllBoosterStatus();
	}

	/// <summary>
	/// Indexes outside 1 to 4 return false.
	/// </summary>
	public bool IsBoostEnable(int bIndex)
	{
		switch (bIndex)
		{
		case 1:
			return this.boost1EnableFlag;
		case 2:
			return this.boost2EnableFlag;
		case 3:
			return this.boost3EnableFlag;
		case 4:
			return this.boost4EnableFlag;
		default:
			return false;
		}
	}

	/// <summary>
	/// Sets one flag and redraws that slot, then refreshes all slots. Booster 2's flag is then
	/// replaced by the Boost1Num rule, and an index outside 1 to 4 changes no flag but still
	/// refreshes.
	/// </summary>
	public void SetBoostEnable(int bIndex)
	{
		Debug.Log("SetBoostEnable  enter  bIndex=" + bIndex);
		switch (bIndex)
		{
		case 1:
			this.boost1EnableFlag = true;
			this.booster1Script.SetLocked(this.boost1LockFlag, this.boost1EnableFlag);
			break;
		case 2:
			this.boost2EnableFlag = true;
			this.booster2Script.SetLocked(this.boost2LockFlag, this.boost2EnableFlag);
			break;
		case 3:
			this.boost3EnableFlag = true;
			this.booster3Script.SetLocked(this.boost3LockFlag, this.boost3EnableFlag);
			break;
		case 4:
			this.boost4EnableFlag = true;
			this.booster4Script.SetLocked(this.boost4LockFlag, this.boost4EnableFlag);
			break;
		}
		this.UpdateAllBoosterStatus();
	}

	public void NotifyBoosterItemClicked(int bIndex)
	{
		Debug.Log("JMBoosterPanel  NotifyBoosterItemClicked   enter  bIndex=" + bIndex);
		switch (bIndex)
		{
		case 1:
			// A locked or already enabled slot ignores the click.
			if (this.boost1LockFlag)
			{
				return;
			}
			if (this.boost1EnableFlag)
			{
				return;
			}
			MessageWindow.GetInstance().ShowBuyBoosterWindow(1);
			break;
		case 2:
			if (this.boost2LockFlag)
			{
				return;
			}
			if (this.boost2EnableFlag)
			{
				return;
			}
			MessageWindow.GetInstance().ShowBuyBoosterWindow(2);
			break;
		case 3:
			if (this.boost3LockFlag)
			{
				return;
			}
			if (this.boost3EnableFlag)
			{
				return;
			}
			MessageWindow.GetInstance().ShowBuyBoosterWindow(3);
			break;
		case 4:
			if (this.boost4LockFlag)
			{
				return;
			}
			if (this.boost4EnableFlag)
			{
				return;
			}
			break;
		}
	}
}
