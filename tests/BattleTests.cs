// Battle jobs (C1-C10) and the rules of victory and failure, driven through the host's scene.
// The battle clock runs on DateTime.Now: the first-wave test and C6's revive countdown wait in real time;
// elsewhere the clock is moved on (the waves come sooner), the enemies are fought with the player's swaps
// on the board (Play.PlayBattle), and the base falls to the enemies that reach it.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// A second launch with map stages up to stage-sub unlocked (and `setup`'s progress), then the map's own
	/// path into the battle: Play, the stage node, the sub-stage button and Play on the stage panel. Real
	/// stages from 3 on have no training window, so the battle runs at once.
	static void EnterBattle(int stage, int sub, Action setup = null)
	{
		Play.Launch();
		StageManager.GetInstance().DisableFirstLaunch();
		for (int r = 1; r <= (stage - 1) * 3 + sub; r++) StageManager.SetStageLocked(r, false, StageManager.STAGE_NORMAL);
		if (setup != null) setup();
		Play.Restart();
		UnityEngine.Random.InitState(1);	// the board and the battle's chances, so that runs repeat
		Play.Do("click PlayButton", "click Stage" + stage, "click btnButton" + sub, "click PlayGameButton");
		Play.Fast(30);
	}

	static T[] All<T>() where T : Component
	{
		return Scene.ActiveObjects().Select(g => g.GetComponent(typeof(T)) as T).Where(c => c != null).ToArray();
	}

	static BattleEngine Battle { get { return BattleEngine.GetInstance(); } }

	/// Lets the battle clock run one second a frame, so the waves come as they would in time.
	static void FastForward(int seconds)
	{
		for (int i = 0; i < seconds; i++)
		{
			GameEngine.GetInstance()._gameStartTime = GameEngine.GetInstance()._gameStartTime.AddSeconds(-1);
			Play.Fast(1);
		}
	}

	/// Waits for the stars and the Next button, then taps it.
	static void NextAfterTheStars()
	{
		for (int i = 0; i < 200 && Play.Find("NextButton") == null; i++) Play.Fast(1);
		Play.Do("click NextButton");
		Play.Fast(5);
	}

	/// With no match made, the waves come (the clock moves on while any is to come, a new enemy's card is
	/// closed) and the enemies strike the base until `until` holds: by default, until it falls and the
	/// revive window opens. Their strikes are timed by the wall clock.
	static void EnemiesStrike(Func<bool> until = null)
	{
		until = until ?? (() => Play.Find("ReviveWindow(Clone)") != null);
		for (int i = 0; i < 8000 && !until(); i++)
		{
			if (Play.Find("EnemyDescWindow(Clone)") != null) Play.Do("click EnemyDescWindow(Clone)/CloseButton");
			if (BattleStageManager.GetInstance().NoMoreEnemy()) Play.Fast(1);
			else FastForward(1);
		}
		Play.Fast(1);
	}

	// ---- jobs ----

	[Fact]
	public void C1_TheStagePanelsPlaySetsUpTheBattleForThatStage()
	{
		EnterBattle(2, 2);

		Assert.Equal(2, UIManager.GetInstance().CurrentView());
		Assert.Equal("BattleBgTheme1-2", Play.Sprite("_battleBgSprite"));
		Assert.Equal("N:2-2", Play.Label("StageLabel"));
		Assert.Equal("Wave:0/3", Play.Label("WaveLabel"));
		for (int i = 1; i <= 6; i++) Assert.Equal("20", Play.Label("_resourceLabel" + i));
		// Base HP from the player's level (1): 500, full.
		Assert.Equal(500, Battle.playerBase.HP);
		Assert.Equal(500, Battle.playerBase.CurrentHP);
		// The six heroes of the stage panel stand at their flags.
		CDPlayerHero[] heroes = All<CDPlayerHero>();
		Assert.Equal(6, heroes.Length);
		int r = BattleMapManager.GetInstance().GetHeroRandomRadis();
		for (int i = 1; i <= 6; i++)
		{
			Vector3 p = heroes[i - 1].transform.localPosition;
			Assert.True(Math.Abs(p.x - BattleMapManager.GetInstance().GetHeroFlagXByIndex(i)) <= r + 1, "hero " + i + " x " + p.x);
			Assert.True(Math.Abs(p.y - BattleMapManager.GetInstance().GetHeroFlagYByIndex(i)) <= r + 1, "hero " + i + " y " + p.y);
		}
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, heroes.Select(h => h.GetCubeType()).OrderBy(t => t).ToArray());
		Assert.NotNull(Play.Find("armyListPanel"));
		Assert.Empty(All<CDEnemyUnit>());
		Play.NoErrors();
	}

	[Fact]
	public void C2_TheFirstWaveComesTenSecondsAfterTheStart()
	{
		EnterBattle(1, 3);
		Assert.Empty(All<CDEnemyUnit>());
		Assert.Equal("Wave:0/3", Play.Label("WaveLabel"));

		// Real time: the clock of the battle is the wall clock.
		for (int i = 0; i < 40 && All<CDEnemyUnit>().Length == 0; i++) Play.Do("frames 10");

		Assert.Single(All<CDEnemyUnit>());
		Assert.Equal("Wave 1 is coming!", Play.Label("messageTipLabel"));
		Assert.Equal("Wave:1/3", Play.Label("WaveLabel"));
		Assert.StartsWith("00:1", Play.Label("timeLabel"));
		double seconds = (DateTime.Now - GameEngine.GetInstance()._gameStartTime).TotalSeconds;
		Assert.InRange(seconds, 10.0, 13.0);
		Play.NoErrors();
	}

	[Fact]
	public void C3_AMatchOfAHerosColourMakesItAttackAndEarnsExp()
	{
		EnterBattle(2, 2);
		FastForward(11);	// the first enemy
		Func<int> exp = () => ExpManager.GetInstance().GetCurrentExp();
		int exp0 = exp();

		// The first match of a colour winds its hero up; a second of that colour in a row lets the
		// shot go, for 4 exp.
		Play.PlayBattle(1);
		Assert.Equal(exp0, exp());
		for (int i = 0; i < 10 && exp() == exp0; i++) Play.PlayBattle(1);
		Assert.Equal(exp0 + 4, exp());

		for (int i = 0; i < 60 && All<CDEnemyUnit>().All(e => e.CurrentHP == e.HP); i++) Play.Fast(1);
		Assert.True(All<CDEnemyUnit>().Any(e => e.CurrentHP < e.HP), "no enemy was hit");
		Play.NoErrors();
	}

	[Fact]
	public void C4_ArmyUnitsCostResourcesAndLockedUnaffordableOrCoolingOnesIgnoreTaps()
	{
		// Real stage 5: units 1-4 unlocked (unlock level below 5), unit 5 not.
		EnterBattle(2, 2);
		Func<int> armies = () => All<CDPlayerArmyUnit>().Length;

		Play.Do("click ArmyUnit1");	// 10 wood
		Assert.Equal("10", Play.Label("_resourceLabel1"));
		Assert.Equal(1, armies());
		float fill = (Play.Find("ArmyUnit1/cdSprite").GetComponent(typeof(UISprite)) as UISprite).fillAmount;
		Assert.InRange(fill, 0.5f, 1f);

		Play.Do("click ArmyUnit1");	// cooling down: nothing, though 10 wood would pay
		Assert.Equal("10", Play.Label("_resourceLabel1"));
		Assert.Equal(1, armies());

		Play.Do("click ArmyUnit5");	// locked
		Assert.Equal(1, armies());
		Assert.Equal("20", Play.Label("_resourceLabel3"));

		Play.Do("click ArmyUnit2");	// 10 wood, 5 metal
		Assert.Equal("0", Play.Label("_resourceLabel1"));
		Assert.Equal("15", Play.Label("_resourceLabel2"));
		Assert.Equal(2, armies());

		Play.Do("click ArmyUnit4");	// 5 wood, 15 water: not affordable
		Assert.Equal("20", Play.Label("_resourceLabel3"));
		Assert.Equal(2, armies());

		// The new unit walks out.
		CDPlayerArmyUnit unit = All<CDPlayerArmyUnit>().First();
		Vector3 start = unit.transform.localPosition;
		Play.Fast(20);
		Assert.NotEqual(start, unit.transform.localPosition);
		Play.NoErrors();
	}

	[Fact]
	public void C5_EachKillIsCountedWithItsExp()
	{
		EnterBattle(2, 2);
		Assert.Equal("0", Play.Label("KillEnemyLabel"));

		for (int i = 0; i < 30 && Play.Label("KillEnemyLabel") == "0"; i++) Play.PlayBattle(1);
		for (int i = 0; i < 60 && All<CDPlayerHeroBullet>().Length > 0; i++) Play.Fast(1);	// the shots land
		Play.Fast(2);
		int kills = CDEnemyManager.GetInstance().CurrentStageKilledEnemy;
		Assert.True(kills > 0, "no enemy was killed");
		Assert.Equal(kills.ToString(), Play.Label("KillEnemyLabel"));
		Assert.Equal(kills, PlayerPrefs.GetInt(CDEnemyManager.KILL_ENEMY_NUM_RECORD, 0));
		// exp = hp / (16 + Stage/2) = 80 / 17, each
		Assert.Equal(kills * 4, CDEnemyManager.GetInstance().CurrentStageExp);
		Play.NoErrors();
	}

	[Fact]
	public void C6_ADestroyedBaseOffersARevive_TooFewDiamondsOpenTheShop_TimeOutFails()
	{
		// Real stage 45 (15-3): its enemies bring the base down in a few seconds.
		EnterBattle(15, 3, () => UserManager.GetInstance().AddDiamonds(1500));
		Assert.Equal(2500, UserManager.GetInstance().Diamonds);

		EnemiesStrike();
		Assert.True(GameEngine.GetInstance().IsGamePause());
		Assert.NotNull(Play.Find("ReviveWindow(Clone)"));
		Assert.Equal("5", Play.Label("ReviveWindow(Clone)/timeLabel"));
		Play.Fast(30);
		Play.Do("click ReviveButton");
		Play.Fast(2);
		Assert.Equal(500, UserManager.GetInstance().Diamonds);
		Assert.Null(Play.Find("ReviveWindow(Clone)"));
		Assert.False(GameEngine.GetInstance().IsGamePause());
		// Whole again, less what an enemy at its gate may have struck since.
		Assert.InRange(Battle.playerBase.CurrentHP, Battle.playerBase.HP * 3 / 4, Battle.playerBase.HP);

		// Again, with 500 diamonds: the diamond shop opens, the countdown runs on, the stage fails.
		EnemiesStrike();
		Play.Fast(30);
		Play.Do("click ReviveButton");
		Play.Fast(2);
		Assert.NotNull(Play.Find("DiamondShop(Clone)"));
		Assert.NotNull(Play.Find("ReviveWindow(Clone)"));
		Assert.Equal(500, UserManager.GetInstance().Diamonds);
		for (int i = 0; i < 40 && Play.Find("StageFailedWindow(Clone)") == null; i++) Play.Do("frames 10");
		Assert.NotNull(Play.Find("StageFailedWindow(Clone)"));
		Assert.Null(Play.Find("ReviveWindow(Clone)"));
		Play.NoErrors();
	}

	[Fact]
	public void C7_ClearingTheLastWaveWinsTheStageAndMovesOn()
	{
		EnterBattle(2, 2);
		int diamonds = UserManager.GetInstance().Diamonds;
		int exp = ExpManager.GetInstance().GetCurrentExp();

		FastForward(55);	// the 3 waves of real stage 5: 3 + 4 + 5 enemies, the last at 50 s
		Assert.Equal("All waves finished!", Play.Label("messageTipLabel"));
		exp = Play.PlayBattle();	// the exp before the victory: the heroes' shots earn some too

		Assert.True(GameEngine.GetInstance().IsGamePause());
		Assert.Equal("2 - 2", Play.Label("StageVictoryWindow(Clone)/levelLabel"));
		Assert.Equal("12", Play.Label("StageVictoryWindow(Clone)/killEnemyLabel"));
		Assert.Equal("48", Play.Label("StageVictoryWindow(Clone)/expLabel"));	// 12 x 80/17
		// 5 new stars of 5: the whole reward, (188 + 5 x 20) x 80/100 (of the stage played next).
		Assert.Equal("230", Play.Label("StageVictoryWindow(Clone)/rubyBonusLabel"));
		Assert.Equal(diamonds + 230, UserManager.GetInstance().Diamonds);
		Assert.Equal(exp + 48, ExpManager.GetInstance().GetCurrentExp());
		Assert.Equal(0, PlayerPrefs.GetInt("StageLockRecord16", 1));
		Assert.Equal(5, StageManager.StageStars(5, StageManager.STAGE_NORMAL));
		Assert.Equal(5, StageManager.HighestStage);
		Assert.Equal(3, UserManager.GetInstance().SubStage);

		// Next, tapped before the stars have shown, does nothing.
		Play.Do("click NextButton");
		Assert.NotNull(Play.Find("StageVictoryWindow(Clone)"));
		Assert.Equal(2, UIManager.GetInstance().CurrentView());

		NextAfterTheStars();
		Assert.Null(Play.Find("StageVictoryWindow(Clone)"));
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		Assert.Empty(All<CDPlayerHero>());
		Play.NoErrors();
	}

	[Theory]
	[InlineData("CloseButton")]
	[InlineData("HomeButton")]
	[InlineData("ReplayButton")]
	public void C8_TheStageFailedWindowLeadsBackToTheMap(string button)
	{
		EnterBattle(15, 3);
		EnemiesStrike();
		// The revive window's countdown runs on the wall clock from its start: five seconds on, it fails
		// the stage.
		object revive = Play.Find("ReviveWindow(Clone)").GetComponent(typeof(ReviveWindow));
		FieldInfo start = typeof(ReviveWindow).GetField("startTime", BindingFlags.NonPublic | BindingFlags.Instance);
		start.SetValue(revive, ((DateTime)start.GetValue(revive)).AddSeconds(-6));
		Play.Fast(40);
		Assert.Null(Play.Find("ReviveWindow(Clone)"));
		Assert.Equal("You Failed! Don't worry! You will not lose you life in the first one hour!", Play.Label("TrainingBanner(Clone)/message"));
		Assert.True(LifeManager.GetInstance().IsFirstFailedTrained());
		// The hint is timed: its countdown closes it.
		Play.Fast(MessageWindow.BANNER_FRAME_MAX + 1);
		Assert.Null(Play.Find("TrainingBanner(Clone)"));

		int reports = Umeng.GA.Calls.Count(c => c == "FailLevel Level 45");
		Play.Do("click StageFailedWindow(Clone)/" + button);
		Play.Fast(5);
		Assert.Null(Play.Find("StageFailedWindow(Clone)"));
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		Assert.Empty(All<CDPlayerHero>());
		// Replay reopens the stage panel and reports the failed level.
		Assert.Equal(button == "ReplayButton" ? 1 : 0, Umeng.GA.Calls.Count(c => c == "FailLevel Level 45") - reports);
		if (button == "ReplayButton") Assert.True(MainView.GetInstance().IsStageViewShow());
		Play.NoErrors();
	}

	[Fact]
	public void C9_ANewKindOfEnemyPausesTheGameWithItsCard()
	{
		EnterBattle(3, 2);	// real stage 8: its first wave brings the first Heffalumps
		for (int i = 0; i < 40 && Play.Find("EnemyDescWindow(Clone)") == null; i++) FastForward(1);
		Play.Fast(40);
		Assert.True(GameEngine.GetInstance().IsGamePause());
		Assert.Equal("New Enemy", Play.Label("EnemyDescWindow(Clone)/titleLabel"));
		Assert.Equal("Heffalump", Play.Label("EnemyDescWindow(Clone)/enemyNameLabel"));
		Assert.Equal(1, PlayerPrefs.GetInt("EnemyUnlockRecord2", 0));

		Play.Do("click EnemyDescWindow(Clone)/CloseButton");
		Play.Fast(2);
		Assert.Null(Play.Find("EnemyDescWindow(Clone)"));
		Assert.False(GameEngine.GetInstance().IsGamePause());
		Play.NoErrors();
	}

	/// Real stage 13 is won by its goal on the board too: here the goal is reached and the bonus moves
	/// are under way when the battle is won. The battle's victory window is the one end (no stage-pass
	/// panel, the battle's stars kept), and Next leaves the board's end behind.
	[Fact]
	public void C11_ABattleWonDuringTheBoardsBonusMovesIsTheStagesOneEnd()
	{
		EnterBattle(5, 1);
		for (int i = 0; i < 80; i++)
		{
			if (Play.Find("EnemyDescWindow(Clone)") != null) Play.Do("click EnemyDescWindow(Clone)/CloseButton");
			FastForward(1);
		}
		for (int k = 0; k < 60 && Play.Find("StageVictoryWindow(Clone)") == null; k++)
		{
			Play.PlayBattle(1);
			if (StageManager.GetInstance().StageMoves == 0) Play.Fast(30);
		}
		Assert.True(GameEngine.GetInstance().GamePendingEnd(), "the board's goal was not reached first");
		NextAfterTheStars();
		Play.Fast(60);
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		Assert.Equal(new Vector3(1136, -1136, 0), StagePassPanel.GetInstance().transform.localPosition);
		Assert.Equal(5, StageManager.StageStars(13, StageManager.STAGE_NORMAL));
		Assert.Null(Play.Find("OutMovesWindow(Clone)"));
		Play.NoErrors();
	}

	[Fact]
	public void C10_TheBattleReadOutsFollowTheGame()
	{
		EnterBattle(15, 3);
		Assert.Equal("N:15-3", Play.Label("StageLabel"));
		string t1 = Play.Label("timeLabel");
		Play.Do("frames 3");
		string t2 = Play.Label("timeLabel");
		Assert.Matches(@"^\d\d:\d\d:\d\d\d$", t2);
		Assert.NotEqual(t1, t2);

		FastForward(12);	// the first wave is announced at 10 s
		Assert.Equal("Wave:1/4", Play.Label("WaveLabel"));

		// The base's bar shrinks with its HP as the enemies strike it.
		Transform bar = Battle.playerBase.hpBarFg.transform;
		Assert.Equal(88f, bar.localScale.x);
		EnemiesStrike(() => Battle.playerBase.CurrentHP < Battle.playerBase.HP);
		Func<int> hpLen = () => Battle.playerBase.CurrentHP * 88 / Battle.playerBase.HP;
		// The bar is drawn each frame, and a strike may come after it in the frame.
		for (int i = 0; i < 10 && (int)bar.localScale.x != hpLen(); i++) Play.Fast(1);
		Assert.InRange(bar.localScale.x, 1f, 87f);
		Assert.Equal(hpLen(), (int)bar.localScale.x);
		Play.NoErrors();
	}

	/// After a minute in the pause menu (the battle's clock is the wall clock) every wave is due at once,
	/// and each wave's enemies are still born, one a frame, before the next wave comes.
	[Fact]
	public void EnemiesOfWavesDueAtOnceAreAllBorn()
	{
		EnterBattle(1, 3);
		Play.Do("click PauseButton");
		GameEngine.GetInstance()._gameStartTime = GameEngine.GetInstance()._gameStartTime.AddSeconds(-60);
		Play.Do("click ResumeButton");
		for (int i = 0; i < 200 && !BattleStageManager.GetInstance().NoMoreEnemy(); i++)
		{
			if (Play.Find("EnemyDescWindow(Clone)") != null) Play.Do("click EnemyDescWindow(Clone)/CloseButton");
			Play.Fast(1);
		}
		int[] born = (int[])typeof(BattleStageManager).GetField("waveEnemyNumber", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(BattleStageManager.GetInstance());
		Assert.Equal(born.Sum(), All<CDEnemyUnit>().Length);
		Play.NoErrors();
	}

	/// Hero 6's heal gives a wounded army unit the heal's amount each second (30 frames), not a point a frame.
	[Fact]
	public void AHealedArmyUnitRegainsTheHeroesHealPerSecond()
	{
		// Real stage 13: hero 6 is free after stage 8, and the first slot of the stage panel shows it (the
		// player's last choice there).
		EnterBattle(5, 1, () => { StageManager.HighestStage = 12; PlayerPrefs.SetInt(StageDescHeroItem.LAST_HERO_CHOOSE_INDEX_RECORD + 1, 2); });
		Play.Do("click ArmyUnit1");
		CDPlayerArmyUnit unit = All<CDPlayerArmyUnit>().Single();
		EnemiesStrike(() => unit.CurrentHP <= unit.HP / 2);
		FieldInfo healFlag = typeof(CDMovableUnit).GetField("healFlag", BindingFlags.NonPublic | BindingFlags.Instance);
		Func<bool> healing = () => (bool)healFlag.GetValue(unit);
		UnityEngine.Random.InitState(1);	// the board's new fruits, so that the swaps repeat
		for (int i = 0; i < 30 && !healing(); i++) Play.PlayBattle(1);
		Assert.True(healing(), "hero 6 did not heal the unit");
		int amount = (int)typeof(CDMovableUnit).GetField("healAmount", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(unit);

		// The frames in which it heals below its max, leaving out those in which an enemy strikes it.
		int gained = 0, frames = 0;
		for (int i = 0; i < 300 && healing(); i++)
		{
			int before = unit.CurrentHP;
			Play.Fast(1);
			if (unit.CurrentHP >= before && unit.CurrentHP < unit.HP) { gained += unit.CurrentHP - before; frames++; }
		}
		Assert.True(frames >= 30, "healed below its max for " + frames + " frames");
		Assert.InRange(gained * 30 / frames, amount - 3, amount + 1);
		Play.NoErrors();
	}

	// ---- rules: victory and failure ----

	/// The enemies reach the base before the battle is won (C7 wins with the base whole, for 5 stars).
	[Fact]
	public void StarsFollowTheBaseHPLeftAndTheRewardTheStarsGained()
	{
		// One star from an earlier win.
		EnterBattle(2, 2, () => StageManager.SetStageStars(5, 1, StageManager.STAGE_NORMAL));
		int diamonds = UserManager.GetInstance().Diamonds;
		EnemiesStrike(() => Battle.playerBase.CurrentHP < Battle.playerBase.HP);
		Play.PlayBattle();

		// A quarter of the base's HP for each star below 5.
		int left = Battle.playerBase.CurrentHP * 4 / Battle.playerBase.HP, stars = left + 1;
		Assert.InRange(left, 0, 3);
		Assert.Equal(stars, StageManager.StageStars(5, StageManager.STAGE_NORMAL));
		// max(15, (stars gained) x 230 / 5)
		int reward = Math.Max(15, (stars - 1) * 230 / 5);
		Assert.Equal(diamonds + reward, UserManager.GetInstance().Diamonds);
		Play.NoErrors();
	}

	[Fact]
	public void ClearingSubStage3MovesToTheNextStageAndUnlocksItsHardMode()
	{
		EnterBattle(2, 3);
		Play.PlayBattle();

		Assert.Equal(3, UserManager.GetInstance().Stage);
		Assert.Equal(1, UserManager.GetInstance().SubStage);
		Assert.False(StageManager.StageLocked(7, StageManager.STAGE_NORMAL));
		Assert.False(StageManager.StageLocked(4, StageManager.STAGE_HARD));
		Assert.True(StageManager.StageLocked(4, StageManager.STAGE_HELL));

		NextAfterTheStars();
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		Play.NoErrors();
		// The next stage's map node, locked when the battle began, is open at the next start.
		Play.Restart();
		Play.Do("click PlayButton");
		Assert.Equal("StageOn", Play.Sprite("Stage3/stageBg"));
		Play.NoErrors();
	}
}
