// Jobs A1-A9: boot, entering the game, the stage map and its ambience, the stage panel (sub-stage,
// difficulty, heroes), starting a stage, and the back key. Then the rules of the panel: life cost and
// thumbnail by stage, and stage locks and stars by difficulty.
using System;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// The map with stage 1's panel open (the tweens run out).
	static void ToStagePanel(Action setup = null)
	{
		Play.ToMap(setup);
		Play.Do("click Stage1");
		Play.Fast(15);
		Assert.True(MainView.GetInstance().IsStageViewShow());
	}

	static Vector3 Position(string name) { return Play.Find(name).transform.localPosition; }

	static AudioSource Music()
	{
		return (AudioSource)typeof(SoundTool).GetField("_bgmSource", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
	}

	// A1: on a 640x960 phone the height ratio (1100/960) sets the camera size.
	[Fact]
	public void BootFitsTheCameraToTheScreenAndPlaysTheMenuMusic()
	{
		int height = Screen.height;
		Screen.height = 960;
		try
		{
			Play.Launch();
			Play.Fast(5);
		}
		finally { Screen.height = height; }
		Assert.Equal(1100f / 960, ((Camera)Play.Find("UIRoot/Camera").GetComponent(typeof(Camera))).orthographicSize, 4);
		Assert.Equal(2 * 0.95f / 960, Play.Find("GameEngine").transform.localScale.x, 6);
		AudioSource music = Music();
		Assert.True(music.isPlaying);
		Assert.Same(MusicManager.GetInstance().bgmClipmainmenu, music.clip);
		Assert.Equal(0.3f, music.volume, 3);
		Play.NoErrors();
	}

	// A2
	[Fact]
	public void PlayOnTheFirstLaunchEntersStageOneAndOnTheNextLaunchOpensTheMap()
	{
		Play.Launch();
		Play.Do("click PlayButton");
		Assert.Equal(2, UIManager.GetInstance().CurrentView());
		Assert.Equal(0, PlayerPrefs.GetInt("FirstLaunchRecordPrefix", 1));
		Play.Fast(5);
		Assert.Equal("N:1-1", Play.Label("StageLabel"));

		Play.Restart();
		Play.Do("click PlayButton");
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		Assert.NotNull(Play.Find("MapPanel"));
		Assert.Null(Play.Find("StageLabel"));
		Play.NoErrors();
	}

	// A3
	[Fact]
	public void TheMapCentresOnTheHighestStageShowsStarsByDifficultyAndIgnoresLockedTaps()
	{
		Play.ToMap(() =>
		{
			foreach (int real in new[] { 4, 7, 10, 13 }) StageManager.SetStageLocked(real, false, 1);
			StageManager.SetStageStars(6, 2, 1);	// node 2: normal
			StageManager.SetStageStars(9, 1, 2);	// node 3: hard
			StageManager.SetStageStars(12, 3, 3);	// node 4: hell
			StageManager.HighestStage = 9;
		});
		// HighestStage 9 -> node 9/3+1 = 4, at y 268.
		Assert.Equal(-268f, MapPanel.GetInstance().transform.localPosition.y, 2);
		Assert.Equal("StageOn", Play.Sprite("Stage1/stageBg"));
		Assert.Equal("StageStar1", Play.Sprite("Stage2/stageBg"));
		Assert.Equal("StageStar2", Play.Sprite("Stage3/stageBg"));
		Assert.Equal("StageStar3", Play.Sprite("Stage4/stageBg"));
		Assert.Equal("StageOn", Play.Sprite("Stage5/stageBg"));
		Assert.Equal("StageOff", Play.Sprite("Stage6/stageBg"));
		Assert.Equal("6/2700", Play.Label("TotalStars"));

		// A locked node ignores the tap.
		Play.Do("click Stage6");
		Play.Fast(15);
		Assert.False(MainView.GetInstance().IsStageViewShow());
		Assert.Equal(1, UserManager.GetInstance().Stage);

		Play.Do("click Stage5");
		Play.Fast(15);
		Assert.True(MainView.GetInstance().IsStageViewShow());
		Assert.Equal(5, UserManager.GetInstance().Stage);
		Assert.Equal("Stage 5", Play.Label("titleLabel"));
		Play.NoErrors();
	}

	// A4
	[Fact]
	public void TheMapAmbienceRunsAndATappedSheepLooksUp()
	{
		Play.ToMap();
		Play.Fast(30);
		Assert.NotNull(Play.Find("Crab(Clone)"));
		Assert.NotNull(Play.Find("Fish(Clone)"));
		Play.Do("click Sheep");
		Assert.Equal("sheep5", Play.Sprite("sheepSprite"));
		Play.Fast(30);
		Assert.Equal("sheep5", Play.Sprite("sheepSprite"));
		Play.NoErrors();
	}

	// A5
	[Fact]
	public void AStageNodeOpensItsPanelAndTheCloseButtonParksIt()
	{
		Play.ToMap();
		Assert.Equal(new Vector3(1136, -1136, 0), Position("StagePanel"));
		Play.Do("click Stage1");
		Play.Fast(15);
		Assert.Equal(new Vector3(0, 0, 0), Position("StagePanel"));
		Assert.Equal(1f, Play.Find("StagePanel").transform.localScale.x, 3);
		Assert.Equal("Stage 1", Play.Label("titleLabel"));
		Assert.Equal("1", Play.Label("lifeLabel"));
		Assert.Equal("BattleBgTheme1-1", Play.Sprite("mapSubnailSprite"));
		Assert.NotNull(Play.Find("FriendsBoard"));	// the friends' board opens after the panel's tween

		Play.Do("click StageCloseButton");
		Play.Fast(15);
		Assert.False(MainView.GetInstance().IsStageViewShow());
		Assert.Equal(new Vector3(1136, -1136, 0), Position("StagePanel"));
		Assert.Null(Play.Find("FriendsBoard"));
		Play.NoErrors();
	}

	// A6
	[Fact]
	public void ASubStageButtonRecordsTheChoiceAndShowsPlayButLockedOnesAndHardModeRefuse()
	{
		ToStagePanel(() => StageManager.SetStageLocked(2, false, 1));
		Assert.Null(Play.Find("PlayGameButton"));
		Play.Do("click btnButton3");	// real stage 3 is still locked
		Assert.Null(Play.Find("PlayGameButton"));
		Assert.Equal(1, UserManager.GetInstance().SubStage);

		Play.Do("click btnButton2");
		Assert.Equal(2, UserManager.GetInstance().SubStage);
		Assert.Equal(2, BitConverter.ToInt32(DataManager.loadRecord("UserRecord"), 10));
		Assert.NotNull(Play.Find("PlayGameButton"));

		// No stars on normal 1-3 yet: hard mode refuses with a warning.
		Play.Do("click hardButton2");
		Assert.Equal("Finish normal level 1-3 to unlock HARD mode!", Play.Label("Message-Label"));
		Assert.Equal(1, UserManager.GetInstance().StageMode);
		Play.NoErrors();
	}

	static Color Tint(string name) { return ((UISprite)Play.Find(name).GetComponent(typeof(UISprite))).color; }

	// A7
	[Fact]
	public void AHeroArrowSwapsTheSlotsHeroAndSavesTheChoice()
	{
		ToStagePanel(() => PlayerPrefs.SetInt("HeroUnlockRecord6", 1));
		Assert.Equal(1f, Tint("heroItem1/arrowScript1").a, 3);
		Assert.Equal(0.3f, Tint("heroItem1/arrowScript2").a, 3);

		Play.Do("click heroItem1/arrowScript1");
		Assert.Equal(2, PlayerPrefs.GetInt("LastHeroChooseIndexRecord1", 0));
		Play.Fast(15);
		int h1, h2, h3, h4, h5, h6;
		Assert.Equal(0, StageDescPanel.GetInstance().GetSelectedHeroIds(out h1, out h2, out h3, out h4, out h5, out h6));
		Assert.Equal(6, h1);
		Assert.Equal(3, h2);

		// Now the up arrow is the disabled one: a press does not tint it.
		Assert.Equal(0.3f, Tint("heroItem1/arrowScript1").a, 3);
		Play.Do("press heroItem1/arrowScript1");
		Assert.Equal(1f, Tint("heroItem1/arrowScript1").r, 3);
		Play.Do("press heroItem1/arrowScript2");
		Assert.Equal(0.4f, Tint("heroItem1/arrowScript2").r, 3);
		Play.NoErrors();
	}

	// A7, mistake: the second hero of slot 2 (hero 4) is locked on a new install.
	[Fact]
	public void ChoosingALockedHeroSwitchesBackToTheUnlockedOne()
	{
		ToStagePanel();
		Play.Do("click heroItem2/arrowScript1");
		Play.Fast(30);
		Assert.Equal(1, PlayerPrefs.GetInt("LastHeroChooseIndexRecord2", 0));
		int h1, h2, h3, h4, h5, h6;
		StageDescPanel.GetInstance().GetSelectedHeroIds(out h1, out h2, out h3, out h4, out h5, out h6);
		Assert.Equal(3, h2);
		Play.NoErrors();
	}

	// A8
	[Fact]
	public void PlaySpendsTheStagesLivesAndOpensTheGameView()
	{
		ToStagePanel();
		Assert.Equal(5, LifeManager.GetInstance().CurrentLives);
		Play.Do("click btnButton1", "click PlayGameButton");
		Assert.Equal(4, LifeManager.GetInstance().CurrentLives);
		Assert.Equal(4, PlayerPrefs.GetInt("CurrentLivesRecord", 0));
		Assert.Equal(2, UIManager.GetInstance().CurrentView());
		Play.Fast(30);
		Assert.Equal("N:1-1", Play.Label("StageLabel"));
		Play.NoErrors();
	}

	// A8, mistake
	[Fact]
	public void PlayWithTooFewLivesOpensTheLifeWindowAndSpendsNothing()
	{
		ToStagePanel(() => LifeManager.GetInstance().UseLife(5));
		Play.Do("click btnButton1", "click PlayGameButton");
		Play.Fast(15);
		Assert.NotNull(Play.Find("LifeWindow(Clone)"));
		Assert.Equal(0, LifeManager.GetInstance().CurrentLives);
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		Play.NoErrors();
	}

	// A9: on the map the back key first closes the stage panel, then asks to quit; NO keeps the game.
	// (OK on this dialog quits and kills the process, so the test never clicks it.)
	[Fact]
	public void OnTheMapTheBackKeyClosesThePanelThenAsksToQuitAndNoKeepsPlaying()
	{
		ToStagePanel();
		Play.Do("key Escape");
		Play.Fast(15);
		Assert.False(MainView.GetInstance().IsStageViewShow());
		Assert.Equal(new Vector3(1136, -1136, 0), Position("StagePanel"));
		Assert.False(MessageWindow.GetInstance().IsMessageWindowOn());

		Play.Do("key Escape");
		Assert.Equal("Are your sure to quit game?", Play.Label("MessageBox(Clone)/Message-Label"));
		Assert.Equal(MessageWindow.MESSAGE_WINDOW_QUIT_GAME, MessageWindow.GetInstance().Type);

		Play.Do("click MessageBox(Clone)/NOButton");
		Assert.Null(Play.Find("MessageBox(Clone)"));
		Assert.False(Application.QuitRequested);
		Assert.Equal(1, UIManager.GetInstance().CurrentView());

		// With the dialog open, the back key only closes it.
		Play.Do("key Escape", "key Escape");
		Assert.Null(Play.Find("MessageBox(Clone)"));
		Assert.False(Application.QuitRequested);
		Play.NoErrors();
	}

	// A9: in the other views the back key returns to the map, or pauses a stage.
	[Fact]
	public void TheBackKeyLeavesTheAboutViewAndPausesAStage()
	{
		Play.ToMap(() => StageManager.SetStageLocked(3, false, 1));
		Play.Do("click AboutButton");
		Assert.Equal(4, UIManager.GetInstance().CurrentView());
		Play.Do("key Escape");
		Assert.Equal(1, UIManager.GetInstance().CurrentView());

		// Stage 1-3 has no training window, so play runs until the key.
		Play.Do("click Stage1", "frames 1", "click btnButton3", "click PlayGameButton");
		Play.Fast(30);
		Assert.False(GameEngine.GetInstance().IsGamePause());
		Play.Do("key Escape");
		Play.Fast(15);
		Assert.NotNull(Play.Find("PauseMenu(Clone)"));
		Assert.True(GameEngine.GetInstance().IsGamePause());
		Assert.Equal(2, UIManager.GetInstance().CurrentView());
		Play.NoErrors();
	}

	// Rule: life cost steps every 15 stages; the thumbnail theme changes every 15 (a multiple of 15 is
	// "-15"), and stages above 30 take the second atlas.
	[Theory]
	[InlineData(1, "1", "BattleBgTheme1-1", false)]
	[InlineData(15, "1", "BattleBgTheme1-15", false)]
	[InlineData(31, "3", "BattleBgTheme3-1", true)]
	public void LifeCostAndThumbnailFollowTheStage(int stage, string cost, string thumbnail, bool secondAtlas)
	{
		// The stage reached: the map opens centred on its node.
		Play.ToMap(() =>
		{
			StageManager.SetStageLocked((stage - 1) * 3 + 1, false, StageManager.STAGE_NORMAL);
			StageManager.HighestStage = (stage - 1) * 3;
		});
		Play.Click("Stage" + stage);
		Play.Fast(15);
		Assert.Equal("Stage " + stage, Play.Label("titleLabel"));
		Assert.Equal(cost, Play.Label("lifeLabel"));
		Assert.Equal(int.Parse(cost), StageDescPanel.GetInstance().LifeCost);
		Assert.Equal(thumbnail, Play.Sprite("mapSubnailSprite"));
		UISprite thumb = StageDescPanel.GetInstance().mapSubnailSprite;
		Assert.Same(secondAtlas ? BattleEngine.GetInstance().battleMapAtlas2 : BattleEngine.GetInstance().battleMapAtlas1, thumb.atlas);
	}

	static float StarLit(string button, int star)
	{
		return ((UISprite)Play.Find(button + "/starsObj/star" + star).GetComponent(typeof(UISprite))).color.r;
	}

	// Rule: hard needs stars on normal S-3, hell needs stars on hard S-3; each difficulty has its own
	// locks and stars; the panel reopens on normal.
	[Fact]
	public void HardNeedsNormalStarsHellNeedsHardStarsAndEachDifficultyHasItsOwnLocksAndStars()
	{
		ToStagePanel(() =>
		{
			StageManager.SetStageLocked(2, false, 1);
			StageManager.SetStageStars(1, 2, 1);
		});
		// Normal: 2 stars on 1-1, 1-2 open.
		Assert.Equal(1f, StarLit("btnButton1", 2));
		Assert.Equal(0f, StarLit("btnButton1", 3));

		Play.Do("click hardButton3");
		Assert.Equal("Finish hard level 1-3 to unlock HELL mode!", Play.Label("Message-Label"));
		Assert.Equal(1, UserManager.GetInstance().StageMode);

		StageManager.SetStageStars(3, 3, 1);
		Play.Do("click hardButton2");
		Assert.Equal(2, UserManager.GetInstance().StageMode);
		Assert.Equal(1.1f, Play.Find("Hard2").transform.localScale.x, 3);
		Assert.Equal(1f, Play.Find("Hard1").transform.localScale.x, 3);
		// Hard: 1-1 open (stage 1 never locks) with no stars yet; 1-2 still locked in hard.
		Assert.Equal(0f, StarLit("btnButton1", 1));
		Play.Do("click btnButton2");
		Assert.Null(Play.Find("PlayGameButton"));
		Play.Do("click btnButton1");
		Assert.NotNull(Play.Find("PlayGameButton"));

		Play.Do("click hardButton3");
		Assert.Equal("Finish hard level 1-3 to unlock HELL mode!", Play.Label("Message-Label"));
		Assert.Equal(2, UserManager.GetInstance().StageMode);

		StageManager.SetStageStars(3, 1, 2);
		Play.Do("click hardButton3");
		Assert.Equal(3, UserManager.GetInstance().StageMode);
		Assert.Null(Play.Find("PlayGameButton"));	// a new difficulty asks for the sub-stage again

		// Reopening the panel starts on normal again.
		Play.Do("click StageCloseButton");
		Play.Fast(15);
		Play.Do("click Stage1");
		Assert.Equal(1, UserManager.GetInstance().StageMode);
		Assert.Equal(1.1f, Play.Find("Hard1").transform.localScale.x, 3);
		Play.NoErrors();
	}
}
