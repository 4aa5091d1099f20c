// Rooms and upgrades (D1, D2; D3-D5 in WindowTests), and the rules of upgrade costs and unlocks, driven
// through the host's scene from the main view.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from an empty PlayerPrefs folder with 1000 diamonds, opens a room window from
/// the main view, and checks its labels, the diamond count and the records written to PlayerPrefs.
/// </summary>
public class RoomTests
{
	/// <summary>
	/// Child paths under the instantiated window, whose name carries the "(Clone)" suffix, so
	/// Play.Find reaches labels and buttons inside that window and not in another.
	/// </summary>
	const string Hero = "HeroRoomWindow(Clone)/";
	const string Army = "ArmyRoomWindow(Clone)/";

	/// A second launch: Play opens the main view with the stage map.
	static void ToMainView()
	{
		// DisableFirstLaunch must come before the PlayButton click; otherwise the click goes down
		// the first-launch path and not to the main view.
		Play.Launch();
		StageManager.GetInstance().DisableFirstLaunch();
		Play.Do("click PlayButton");
		Play.Fast(5);
	}

	/// Opens a popup by its button and lets it slide in.
	static void Open(string button)
	{
		Play.Do("click " + button);
		// Forty frames without real-time pacing give the popup time to slide in before its labels
		// are read.
		Play.Fast(40);
	}

	/// <summary>
	/// Read through GetInstance each time, because Play.Restart clears the singletons and a held
	/// reference would go stale.
	/// </summary>
	static int Diamonds { get { return UserManager.GetInstance().Diamonds; } }

	// ---- jobs ----

	[Fact]
	public void D1_TheHeroRoomUpgradesDowngradesAndUnlocksHeroesForDiamonds()
	{
		ToMainView();
		Open("HeroRoomButton");
		Assert.Equal("Frost Archer", Play.Label(Hero + "_heroNameLebel"));
		Assert.Equal("1/30", Play.Label(Hero + "_lvLabel"));
		Assert.Equal("UPGRADE", Play.Label(Hero + "_buttonTextLabel"));
		Assert.Equal("120", Play.Label(Hero + "_buttonRubyNumLabel"));

		// From 1000 diamonds, the level-1 upgrade costs 120, leaving 880; level 2 then quotes 140.
		Play.Do("click " + Hero + "UpgradeButton");
		Assert.Equal(880, Diamonds);
		Assert.Equal("2/30", Play.Label(Hero + "_lvLabel"));
		Assert.Equal("140", Play.Label(Hero + "_buttonRubyNumLabel"));
		Assert.Equal(2, PlayerPrefs.GetInt("HeroLevelRecord3", 1));

		Play.Do("click " + Hero + "DowngradeButton");
		Assert.Equal("1/30", Play.Label(Hero + "_lvLabel"));
		// The downgrade lowers the level but returns none of the 120 spent.
		Assert.Equal(880, Diamonds);	// no refund

		// A locked hero: the same button unlocks it for its price.
		Play.Do("click Hero2/Icon");
		Assert.Equal("Flame Mage", Play.Label(Hero + "_heroNameLebel"));
		Assert.Equal("UNLOCK NOW", Play.Label(Hero + "_buttonTextLabel"));
		Assert.Equal("500", Play.Label(Hero + "_buttonRubyNumLabel"));
		Assert.Equal("Unlock after stage 1-2 or", Play.Label(Hero + "_heroUnlockLabel"));
		Assert.Null(Play.Find("Hero2/upgradeWarningObj"));
		// The unlock costs 500: 880 - 500 = 380. The button then switches to an upgrade priced at
		// 150.
		Play.Do("click " + Hero + "UpgradeButton");
		Assert.Equal(380, Diamonds);
		Assert.Equal(1, PlayerPrefs.GetInt("HeroUnlockRecord2", 0));
		Assert.Equal("UPGRADE", Play.Label(Hero + "_buttonTextLabel"));
		Assert.Equal("150", Play.Label(Hero + "_buttonRubyNumLabel"));
		Assert.NotNull(Play.Find("Hero2/upgradeWarningObj"));

		// Too few diamonds for the Holy Lancer (2000): the diamond shop opens, nothing is spent.
		Play.Do("click Hero8/Icon");
		// 380 is below the 2000 price, so the click opens the diamond shop instead of spending.
		Play.Do("click " + Hero + "UpgradeButton");
		Play.Fast(40);
		Assert.NotNull(Play.Find("DiamondShop(Clone)"));
		Assert.Equal(380, Diamonds);
		Assert.False(CDPlayerHeroManager.GetInstance().IsHeroUnlocked(8));

		// The shop and the room are closed in that order, and then forty frames let the room leave
		// before it is checked as gone.
		Play.Do("click DiamondShop(Clone)/CloseButton", "click " + Hero + "CloseButton");
		Play.Fast(40);
		Assert.Null(Play.Find("HeroRoomWindow(Clone)"));
		Play.NoErrors();
	}

	[Fact]
	public void D2_TheArmyRoomUpgradesAndDowngradesUnitsForDiamonds()
	{
		ToMainView();
		Open("ArmyRoomButton");
		Assert.Equal("Soldier", Play.Label(Army + "_armyNameLabel"));
		Assert.Equal("1/60", Play.Label(Army + "_armyLevelLabel"));
		Assert.Equal("50", Play.Label(Army + "_buttonRubyNumLabel"));
		Assert.Equal("10", Play.Label("resourceObj/Resource1"));

		// 1000 - 50 = 950. Level 2 quotes 60, and the hit points rise to 126.
		Play.Do("click " + Army + "UpgradeButton");
		Assert.Equal(950, Diamonds);
		Assert.Equal("2/60", Play.Label(Army + "_armyLevelLabel"));
		Assert.Equal("60", Play.Label(Army + "_buttonRubyNumLabel"));
		Assert.Equal("126", Play.Label(Army + "_hpLabel"));
		Assert.Equal(2, PlayerPrefs.GetInt("ArmyLevelRecord1", 1));

		Play.Do("click " + Army + "DowngradeButton");
		Assert.Equal("1/60", Play.Label(Army + "_armyLevelLabel"));
		Assert.Equal(950, Diamonds);

		// A locked unit hides the button.
		Play.Do("click Army2/Icon");
		Assert.Equal("Rifleman", Play.Label(Army + "_armyNameLabel"));
		Assert.Null(Play.Find(Army + "UpgradeButton"));
		Assert.Equal("$0.99", Play.Label(Army + "_buttonRubyNumLabel"));
		Assert.Equal("Unlock after 1-1", Play.Label(Army + "_unlockLabel"));

		// Too few diamonds: the diamond shop opens, nothing is spent.
		UserManager.GetInstance().Diamonds = 30;
		Play.Do("click Army1/Icon", "click " + Army + "UpgradeButton");
		Play.Fast(40);
		Assert.NotNull(Play.Find("DiamondShop(Clone)"));
		Assert.Equal(30, Diamonds);
		Assert.Equal(1, CDArmyUpgradeManager.GetInstance().GetArmyLevel(1));

		Play.Do("click DiamondShop(Clone)/CloseButton", "click " + Army + "CloseButton");
		Play.Fast(40);
		Assert.Null(Play.Find("ArmyRoomWindow(Clone)"));
		Play.NoErrors();
	}

	// ---- rules: upgrade costs and unlocks ----

	[Fact]
	public void AHeroIsFreeOnceItsStageIsCleared_CostsRiseWithTheLevel_AFullHeroTakesNoUpgrade()
	{
		ToMainView();
		// With the highest stage at 4, the Ice Mage still needs buying for 800; raising it to 5
		// and clicking again turns the button into an upgrade.
		StageManager.HighestStage = 4;	// the Ice Mage comes with 2-3 (real stage 5)
		// The levels are written straight into PlayerPrefs before the room opens, so the window
		// shows them without paying for each step.
		PlayerPrefs.SetInt("HeroLevelRecord1", 10);
		PlayerPrefs.SetInt("HeroLevelRecord3", 30);
		Open("HeroRoomButton");

		Play.Do("click Hero4/Icon");
		Assert.Equal("UNLOCK NOW", Play.Label(Hero + "_buttonTextLabel"));
		Assert.Equal("800", Play.Label(Hero + "_buttonRubyNumLabel"));
		StageManager.HighestStage = 5;
		Play.Do("click Hero4/Icon");
		Assert.Equal("UPGRADE", Play.Label(Hero + "_buttonTextLabel"));
		Assert.Equal("150", Play.Label(Hero + "_buttonRubyNumLabel"));

		Play.Do("click Hero1/Icon");
		Assert.Equal("280", Play.Label(Hero + "_buttonRubyNumLabel"));	// 100 + 20 x 9

		Play.Do("click Hero3/Icon");
		Assert.Equal("30/30", Play.Label(Hero + "_lvLabel"));
		// At the top level the next-attack preview is hidden by zero alpha rather than removed.
		Assert.Equal(0f, (Play.Find(Hero + "_heroNextAttackLabel").GetComponent(typeof(UILabel)) as UILabel).alpha);
		// An upgrade click at 30/30 changes nothing: the diamonds stay at 1000 and the level stays
		// at 30.
		Play.Do("click " + Hero + "UpgradeButton");
		Assert.Equal(1000, Diamonds);
		Assert.Equal(30, CDPlayerHeroManager.GetInstance().GetHeroLevel(3));
		Play.NoErrors();
	}

	[Fact]
	public void AnArmyUnitComesWithItsStage_AFullUnitTakesNoUpgrade()
	{
		ToMainView();
		StageManager.HighestStage = 1;	// 1-1 cleared: the Rifleman, not yet the Armored Soldier
		// Level 60 is the Rifleman's maximum, so an upgrade click spends nothing.
		PlayerPrefs.SetInt("ArmyLevelRecord2", 60);
		Open("ArmyRoomButton");

		Play.Do("click Army3/Icon");
		// The Armored Soldier is still locked at this highest stage, so its window has no upgrade
		// button.
		Assert.Null(Play.Find(Army + "UpgradeButton"));
		Play.Do("click Army2/Icon");
		Assert.NotNull(Play.Find(Army + "UpgradeButton"));
		Assert.Equal("60/60", Play.Label(Army + "_armyLevelLabel"));
		Play.Do("click " + Army + "UpgradeButton");
		Assert.Equal(1000, Diamonds);
		Assert.Equal(60, CDArmyUpgradeManager.GetInstance().GetArmyLevel(2));
		Play.NoErrors();
	}
}
