// Jobs G1-G6: music/sound/effects settings, support e-mail, the encyclopedia, the training window,
// the about view and the language strings.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	// SoundTool's channels (the game's audio back end).
	static AudioSource Music() { return (AudioSource)SoundField("_bgmSource"); }
	static AudioSource Effects() { return ((AudioSource[])SoundField("_seSources"))[0]; }
	static object SoundField(string name)
	{
		return typeof(SoundTool).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}

	static string Printed(params string[] commands)
	{
		return Play.Output(() => Play.Do(commands));
	}

	// G1: the music button, remembered by the next start.
	[Fact]
	public void TheMusicButtonMutesTheMusicAndTheNextStartRemembersIt()
	{
		Play.ToMap();
		Assert.Equal("MuteBGMOn", Play.Sprite("MusicButton"));
		Play.Do("click MusicButton");
		Assert.Equal("MuteBGMOff", Play.Sprite("MusicButton"));
		Assert.False(SettingManager.GetInstance().IsBGMEnable());
		Assert.Equal(0f, Music().volume);

		Play.Restart();

		Play.OpenMap();
		Assert.Equal("MuteBGMOff", Play.Sprite("MusicButton"));
		Assert.True(Music().isPlaying);
		Assert.Equal(0f, Music().volume);	// the menu music starts silent

		Play.Do("click MusicButton");
		Assert.Equal("MuteBGMOn", Play.Sprite("MusicButton"));
		Assert.True(SettingManager.GetInstance().IsBGMEnable());
		Assert.Equal(0.4f, Music().volume, 3);
		Play.NoErrors();
	}

	// G1: the sound button; a click sound is skipped while effects are off.
	[Fact]
	public void TheSoundButtonSilencesTheClickSounds()
	{
		Play.ToMap();
		Assert.Equal("MuteSEOn", Play.Sprite("SoundButton"));
		Play.Do("click SoundButton");
		Assert.Equal("MuteSEOff", Play.Sprite("SoundButton"));
		Assert.False(SettingManager.GetInstance().IsSEEnable());
		Assert.Equal(0f, Effects().volume);

		SoundTool.StopSE();
		Play.Do("click SoundButton");	// its click sound comes while effects are still off
		Assert.False(Effects().isPlaying);
		Assert.Equal("MuteSEOn", Play.Sprite("SoundButton"));
		Assert.Equal(0.36f, Effects().volume, 3);

		Play.Do("click Stage1");
		Assert.True(Effects().isPlaying);
		Assert.Same(MusicManager.GetInstance().seButton, Effects().clip);
		Play.NoErrors();
	}

	// G1: the checkboxes of the settings window, opened by the map's settings button.
	[Fact]
	public void TheSettingsCheckboxesStoreTheirChoiceForTheNextStart()
	{
		Play.ToMap();
		Play.Click("SettingsButton");
		Play.Fast(15);
		Play.Do("click MagicEffectCheckbox", "click SECheckbox");
		Assert.False(SettingManager.GetInstance().IsMagicEffectEnable());
		Assert.False(SettingManager.GetInstance().IsSEEnable());
		Assert.True(SettingManager.GetInstance().IsBGMEnable());

		Play.Restart();

		Play.OpenMap();
		Assert.False(SettingManager.GetInstance().IsMagicEffectEnable());
		Assert.Equal("MuteSEOff", Play.Sprite("SoundButton"));
		Play.Click("SettingsButton");
		Play.Fast(15);
		Assert.False(((UICheckbox)Play.Find("MagicEffectCheckbox").GetComponent(typeof(UICheckbox))).isChecked);
		Assert.True(((UICheckbox)Play.Find("BGMCheckbox").GetComponent(typeof(UICheckbox))).isChecked);
		Play.Do("click MagicEffectCheckbox");
		Assert.True(SettingManager.GetInstance().IsMagicEffectEnable());
		Play.NoErrors();
	}

	// G2
	[Fact]
	public void TheEmailButtonsOpenMailWithTheirSubject()
	{
		Play.ToMap();
		Play.Click("SettingsButton");
		Play.Fast(15);
		Play.Do("click EmailButton");
		Assert.Null(Play.Find("SettingWindow(Clone)"));
		Assert.NotNull(Play.Find("EmailWindow(Clone)"));
		Play.Fast(15);

		Assert.Matches("OpenURL: mailto:.*subject=.*Purchase%20Issue", Printed("click PurchaseIssueButton"));
		Assert.Matches("OpenURL: mailto:.*subject=.*Bug%20Report", Printed("click ReportBugButton"));
		Assert.Matches("OpenURL: mailto:.*subject=.*Suggestion", Printed("click SuggestionButton"));

		Play.Do("click EmailWindow(Clone)/CloseButton");
		Assert.Null(Play.Find("EmailWindow(Clone)"));
		Play.NoErrors();
	}

	// The settings window's close button closes it, and the map's button opens it again.
	[Fact]
	public void TheSettingsWindowClosesByItsButton()
	{
		Play.ToMap();
		Play.Click("SettingsButton");
		Play.Fast(15);
		Play.Do("click SettingWindow(Clone)/CloseButton");
		Assert.Null(Play.Find("SettingWindow(Clone)"));
		Play.Click("SettingsButton");
		Assert.NotNull(Play.Find("SettingWindow(Clone)"));
		Play.NoErrors();
	}

	static float Scale(string name) { return Play.Find(name).transform.localScale.x; }

	// G3, with the locked-enemy tap ignored.
	[Fact]
	public void TheEncyclopediaSwitchesTabsAndDescribesAnUnlockedEnemy()
	{
		Play.ToMap(() => CDEnemyManager.GetInstance().UnlockEnemy(0));	// enemy 1 (types 0-19)
		Play.Do("click EncyclopediaButton");
		Play.Fast(15);
		Assert.Equal(1.2f, Scale("tapButton1"), 3);
		Assert.Equal(1f, Scale("enemyListobj"));
		Assert.Equal(0f, Scale("armyListObj"));

		Play.Do("click tapButton3");
		Assert.Equal(1.2f, Scale("tapButton3"), 3);
		Assert.Equal(1f, Scale("tapButton1"), 3);
		Assert.Equal(1f, Scale("damageObj"));
		Assert.Equal(0f, Scale("enemyListobj"));
		Play.Do("click tapButton1");
		Assert.Equal(1f, Scale("enemyListobj"));

		Assert.Equal("Enemy1Icon", Play.Sprite("enemyListobj/EnemyItem1/icon"));
		Assert.Equal("EnemyLock", Play.Sprite("enemyListobj/EnemyItem2/icon"));
		Play.Do("click enemyListobj/EnemyItem2");
		Assert.Null(Play.Find("EnemyDescWindow(Clone)"));

		Play.Do("click enemyListobj/EnemyItem1");
		Play.Fast(15);
		Assert.Equal("Lizard", Play.Label("EnemyDescWindow(Clone)/enemyNameLabel"));
		Assert.Equal("Enemy", Play.Label("EnemyDescWindow(Clone)/titleLabel"));
		Play.Do("click EnemyDescWindow(Clone)/CloseButton");
		Assert.Null(Play.Find("EnemyDescWindow(Clone)"));

		Play.Do("click EncyclopediaWindow(Clone)/CloseButton");
		Assert.Null(Play.Find("EncyclopediaWindow(Clone)"));
		Play.NoErrors();
	}

	// G4: the first launch's training window counts down 10 s (real time), ignores taps until "Got it",
	// then closing it resumes the paused stage.
	[Fact]
	public void TheTrainingWindowCountsDownThenGotItStartsPlay()
	{
		Play.Launch();
		Play.Do("click PlayButton");
		for (int i = 0; i < 200 && Play.Find("TrainingWindow1(Clone)") == null; i++) Play.Fast(1);
		Play.Do("frames 1");
		Assert.Equal("10", Play.Label("TrainingWindow1(Clone)/Label"));
		Assert.True(GameEngine.GetInstance().IsGamePause());

		Play.Do("click TrainingWindow1(Clone)/CloseButton");	// too early: ignored
		Play.Fast(2);
		Assert.NotNull(Play.Find("TrainingWindow1(Clone)"));
		Assert.True(GameEngine.GetInstance().IsGamePause());

		for (int i = 0; i < 400 && Play.Label("TrainingWindow1(Clone)/Label") != "Got it"; i++) Play.Do("frames 1");
		Assert.Equal("Got it", Play.Label("TrainingWindow1(Clone)/Label"));
		Play.Do("click TrainingWindow1(Clone)/CloseButton");
		Assert.Null(Play.Find("TrainingWindow1(Clone)"));
		Assert.False(GameEngine.GetInstance().IsGamePause());
		Play.Fast(30);
		Play.NoErrors();
	}

	// G5: opening the view starts the credits from the start.
	[Fact]
	public void TheAboutViewScrollsItsCreditsUpToTheEndAndGoesBack()
	{
		Play.ToMap();
		Play.Do("click AboutButton");
		Assert.Equal(4, UIManager.GetInstance().CurrentView());
		Transform panel = Play.Find("CreditsPanel").transform;
		float start = panel.localPosition.y;
		Play.Fast(30);	// one second at 20 units/s
		Assert.Equal(start + 20f, panel.localPosition.y, 1);

		panel.localPosition = new Vector3(panel.localPosition.x, 2620f, panel.localPosition.z);
		Play.Fast(12);
		Assert.Equal(2624f, panel.localPosition.y, 3);
		Play.Fast(5);
		Assert.Equal(2624f, panel.localPosition.y, 3);

		Play.Do("click AboutBackButton");
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		Play.NoErrors();
	}

	// G6: whatever language is stored, the game loads the English tables and title.
	[Fact]
	public void TheGameLoadsTheEnglishStringsAndTitle()
	{
		Play.Launch();
		PlayerPrefs.SetString("YourLanguageKey", "zh-Hans");
		Play.Restart();
		Assert.Equal("Title-en", Play.Sprite("Title"));
		Assert.False(LangManager.GetInstance().IsChinese());
		Play.NoErrors();
	}
}
