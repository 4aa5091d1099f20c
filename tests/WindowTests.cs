// Windows the program opens itself: the upgrade badges (D3), the level-up and new-hero windows
// back on the map (D4, D5) and the training window of a stage left early (A9, G4), reached through taps.
using UnityEngine;
using Xunit;

public class WindowTests
{
	static int Diamonds { get { return UserManager.GetInstance().Diamonds; } }

	[Fact]
	public void D3_TheBadgesAreCountedOnArrivalAndAfterAnUpgradeAtTheNewCost()
	{
		Play.ToMap();
		// Heroes 1, 3, 5, 7, 9 and 11 (100-150) and the Soldier (50) fit 1000 diamonds.
		Assert.Equal("6", Play.Label("heroUpgradeNumLabel"));
		Assert.Equal("1", Play.Label("armyUpgradeNumLabel"));

		// The Frost Archer for 120, 140, 160, 180 and 200: 200 left, short of its next 220.
		Play.Click("HeroRoomButton");
		Play.Fast(40);
		for (int i = 0; i < 5; i++) Play.Click("HeroRoomWindow(Clone)/UpgradeButton");
		Assert.Equal(200, Diamonds);
		Assert.Equal("5", Play.Label("heroUpgradeNumLabel"));
		Play.Click("HeroRoomWindow(Clone)/CloseButton");
		Play.Fast(40);

		// The Soldier for 50, 60 and 70: 20 left covers nothing, and a hidden badge hides its number.
		Play.Click("ArmyRoomButton");
		Play.Fast(40);
		for (int i = 0; i < 3; i++) Play.Click("ArmyRoomWindow(Clone)/UpgradeButton");
		Assert.Equal(20, Diamonds);
		Assert.Null(Play.Find("armyUpgradeNumLabel"));
		Assert.Null(Play.Find("heroUpgradeNumLabel"));
		Play.NoErrors();
	}

	[Fact]
	public void D4_D5_BackOnTheMapAfterAWinTheLevelUpAndTheNewHeroShowOnce()
	{
		// An earlier session's progress: 2-1 cleared (real stage 4), 10 exp short of level 2.
		Play.ToMap(() =>
		{
			for (int r = 1; r <= 5; r++) StageManager.SetStageLocked(r, false, StageManager.STAGE_NORMAL);
			StageManager.HighestStage = 4;
			ExpManager.GetInstance().AddExp(240);
		});
		Assert.Null(Play.Find("NewHeroWindow(Clone)"));
		Assert.Null(Play.Find("NewLevelWindow(Clone)"));

		// Winning 2-2 (real stage 5) by playing gives the exp over 250 and frees the Ice Mage; after the
		// victory window's stars, Next goes back to the map.
		Random.InitState(1);	// the board and the battle's chances, so that runs repeat
		Play.Do("click Stage2", "click btnButton2", "click PlayGameButton");
		Play.PlayBattle();
		Play.Fast(90);
		Play.Click("NextButton");
		Play.Fast(40);
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		Assert.Equal("Lv.2", Play.Label("_levelLabel"));
		Assert.Equal("Congratulations\nYou have upgrade to level 2!", Play.Label("NewLevelWindow(Clone)/_greetingLabel"));
		Assert.Equal("Reward 340 rubies!", Play.Label("NewLevelWindow(Clone)/_rewardRubyLabel"));
		Assert.Equal("Ice Mage", Play.Label("NewHeroWindow(Clone)/_heroNameLabel"));
		Assert.Equal("Congratulations\nYou have unlocked a new hero!", Play.Label("NewHeroWindow(Clone)/_messageLabel"));

		int diamonds = Diamonds;
		Play.Click("NewLevelWindow(Clone)/CloseButton");
		Assert.Equal(diamonds + 340, Diamonds);
		Play.Click("NewHeroWindow(Clone)/MoreButton");
		Play.Fast(40);
		Assert.Null(Play.Find("NewHeroWindow(Clone)"));
		Assert.Equal("Ice Mage", Play.Label("HeroRoomWindow(Clone)/_heroNameLebel"));
		Assert.Equal("UPGRADE", Play.Label("HeroRoomWindow(Clone)/_buttonTextLabel"));
		Play.Click("HeroRoomWindow(Clone)/CloseButton");

		// Once: the next return to the map, and the next start, show neither.
		Play.Do("click AboutButton", "click AboutBackButton");
		Play.Fast(40);
		Assert.Null(Play.Find("NewLevelWindow(Clone)"));
		Assert.Null(Play.Find("NewHeroWindow(Clone)"));
		Play.Restart();
		Play.OpenMap();
		Play.Fast(40);
		Assert.Null(Play.Find("NewLevelWindow(Clone)"));
		Assert.Null(Play.Find("NewHeroWindow(Clone)"));
		Play.NoErrors();
	}

	[Fact]
	public void A9_G4_LeavingStageOneBeforeGotItClosesItsTrainingWindow()
	{
		Play.Launch();
		Play.Do("click PlayButton");
		for (int i = 0; i < 200 && Play.Find("TrainingWindow1(Clone)") == null; i++) Play.Fast(1);

		// Restart: the new game opens its own window.
		Play.Do("key Escape", "click RestartButton");
		for (int i = 0; i < 200 && Play.Find("TrainingWindow1(Clone)") == null; i++) Play.Fast(1);
		Assert.NotNull(Play.Find("TrainingWindow1(Clone)"));

		// Back to the map: none is left over it.
		Play.Do("key Escape", "click BackButton");
		Play.Fast(5);
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		Assert.Null(Play.Find("TrainingWindow1(Clone)"));
		Play.NoErrors();
	}
}
