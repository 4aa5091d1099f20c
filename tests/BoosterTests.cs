// The booster bar, the hammer and the boss's attack on the board (B7, B8), and the boosters bought on
// the stage panel and in the stage (E5, E6), all from taps.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public partial class BoardTests
{
	static void BuyProp(int i) { BoosterPurchaseTests.BuyProp(i); }

	[Fact]
	public void B7_ABarBoosterPickedByATapFiresAtTheNextTappedCubeAndOneWithNoneLeftDoesNothing()
	{
		EnterStage(14);
		BuyProp(3);
		Assert.Equal("3", Play.Label("_boost3NumLabel"));
		PaintBoard(SpareMove);
		List<GameObject> fives = new List<GameObject>();
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 8; y++)
				if (Cube(x, y).GetCubeType() == 5) fives.Add(CubeObj(x, y));
		// Booster 4, none held: the tap picks nothing and the cube's tap fires nothing.
		Play.Click("_boost4NumLabel");
		Play.Click("Cube_0_2");
		Assert.Equal(0, E.FlyingPropsNum);
		Play.Click("_boost3NumLabel");
		Play.Click("Cube_0_2");		// a 5
		Assert.Equal(fives.Count, E.FlyingPropsNum);
		Assert.Equal("2", Play.Label("_boost3NumLabel"));
		Settle();
		foreach (GameObject go in fives) Assert.True(go == null, "a cube of the booster's type survived");
		AssertBoardFullAndConsistent();
		// The booster is spent: the next tap on a cube is a plain tap; a second pick fires again.
		Play.Click("Cube_0_0");
		Assert.Equal(0, E.FlyingPropsNum);
		Play.Click("_boost3NumLabel");
		Play.Click("Cube_0_0");
		Assert.NotEqual(0, E.FlyingPropsNum);
		Assert.Equal("1", Play.Label("_boost3NumLabel"));
		Play.NoErrors();
	}

	[Fact]
	public void B7_TheHammerIgnoresAWallTileMarksAPlainTileAndBreaksItOnTheSecondTap()
	{
		EnterStage(5);		// stage 2-2: the mushroom stage; mushroom tiles are walls
		BuyProp(1);
		Play.Click("_boost1NumLabel");
		Assert.True(E.ChuiMode);
		Vector3 marker = ChuiScript.GetInstance().transform.localPosition;
		Play.Do("press " + TileName(0, 2), "release " + TileName(0, 2));
		Assert.Equal(marker, ChuiScript.GetInstance().transform.localPosition);
		Assert.True(StageManager.GetInstance().BackgroundBlockMushroom(0, 2));
		GameObject target = CubeObj(3, 3);
		string tile = TileName(3, 3);
		Play.Do("press " + tile, "release " + tile);
		Assert.Equal(new Vector3(3 * 80f + 40f, 3 * 80f + 40f, -2f), ChuiScript.GetInstance().transform.localPosition);
		Assert.True(target != null, "the first tap broke the cube");
		Play.Do("press " + tile, "release " + tile);
		Assert.True(target == null, "the second tap left the cube");
		Assert.False(E.ChuiMode);
		Assert.Equal("2", Play.Label("_boost1NumLabel"));
		Settle();
		AssertBoardFullAndConsistent();
		Play.NoErrors();
	}

	[Fact]
	public void B8_TheBossAttacksAfterAMoveTurningFruitsAndSwapsWaitWhileItsBulletsFly()
	{
		EnterStage(13);
		PaintBoard(SpareMove);
		UnityEngine.Random.InitState(3);		// the refill and the bullets' targets and types
		Play.Do("drag Cube_6_7 0 70");
		for (int i = 0; i < 300 && !E.BossAtttacking; i++) Play.Fast(1);
		Assert.Equal(3, E.FlyingBossBullet);
		int[,] before = new int[8, 8];
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 8; y++) before[x, y] = Cube(x, y).GetCubeType();
		GameObject a = CubeObj(0, 0);
		Play.Do("drag Cube_0_0 0 70");		// ignored during the attack
		Assert.False(a.GetComponent<GameCube>().IsMoving());
		Assert.Equal("29", Moves());
		Play.Fast(20);
		Assert.False(E.BossAtttacking);
		Assert.Null(Play.Find("BossBullet(Clone)"));
		int changed = 0;
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 8; y++)
				if (Cube(x, y).GetCubeType() != before[x, y]) changed++;
		Assert.True(changed >= 1, "no fruit took a bullet's type");
		Play.Do("drag Cube_0_0 0 70");
		Assert.True(a.GetComponent<GameCube>().IsMoving());
		Play.NoErrors();
	}
}

public class BoosterPurchaseTests
{
	static int Diamonds { get { return UserManager.GetInstance().Diamonds; } }

	static void OpenSubStage(int stage, int sub)
	{
		Play.Click("Stage" + stage);
		Play.Fast(15);
		Play.Click("btnButton" + sub);
	}

	static void Buy(string booster)
	{
		Play.Click(booster);
		Play.Fast(15);
		Play.Click("BuyBoosterWindow(Clone)/BuyButton");
		Play.Fast(1);
	}

	static void PlayAndLeave(string moves, string nets)
	{
		Play.Click("PlayGameButton");
		Play.Fast(400);
		Assert.Equal(moves, Play.Label("TopBanner/_movesLabel"));
		Assert.Equal(nets, Play.Label("_boost1NumLabel"));
		Play.Click("PauseButton");
		Play.Fast(15);
		Play.Click("PauseMenu(Clone)/BackButton");
	}

	[Fact]
	public void E5_StagePanelBoostersUnlockByStageAndWhatWasBoughtAppliesToTheNextStageOnly()
	{
		Play.ToMap(() => { StageManager.GetInstance().SetToStage(3); UserManager.GetInstance().UseDiamonds(992); });
		OpenSubStage(1, 3);		// RealStage 3: booster 1 open, 2-4 locked
		Assert.Equal("propsBoost1", Play.Sprite("booster1Script/background"));
		Assert.Equal("propsLock", Play.Sprite("booster2Script/background"));
		Play.Click("booster2Script");
		Play.Fast(2);
		Assert.Null(Play.Find("BuyBoosterWindow(Clone)"));
		Buy("booster1Script");		// +5 moves for the last 8 diamonds
		Assert.Equal(0, Diamonds);
		UISprite tick = Play.Find("booster1Script/duihao").GetComponent(typeof(UISprite)) as UISprite;
		Assert.Equal(1f, tick.alpha);
		Play.Click("booster1Script");		// enabled: ignored
		Play.Fast(2);
		Assert.Null(Play.Find("BuyBoosterWindow(Clone)"));
		PlayAndLeave("35", "0");
		OpenSubStage(2, 1);		// RealStage 4: booster 2, three fishing nets, opens; the +5 tick is gone
		Assert.Equal(0f, tick.alpha);
		Buy("booster1Script");		// no diamonds left: the shop opens over the buy window
		Assert.NotNull(Play.Find("DiamondShop(Clone)"));
		Play.Click("DiamondShop(Clone)/CloseButton");
		Play.Click("BuyBoosterWindow(Clone)/CloseButton");
		Play.Fast(15);
		Assert.Equal(0f, tick.alpha);
		Assert.Equal("propsBoost2", Play.Sprite("booster2Script/background"));
		Buy("booster2Script");
		PlayAndLeave("30", "3");
		Play.NoErrors();
	}

	[Fact]
	public void E6_APropBoughtInTheStageCostsItsPriceAndAddsThreeToTheBarAndTooFewDiamondsOpenTheShop()
	{
		Play.Launch();
		Play.Click("PlayButton");
		Play.Fast(30);
		Play.Click("Prop1");
		Play.Fast(15);
		Assert.Equal("Buy For 150", Play.Label("PurchaseBoosterWindow(Clone)/ButtonTextLabel"));
		Play.Click("PurchaseBoosterWindow(Clone)/BuyButton");
		Play.Fast(1);
		Assert.Null(Play.Find("PurchaseBoosterWindow(Clone)"));
		Assert.Equal(850, Diamonds);
		Assert.Equal("3", Play.Label("_boost1NumLabel"));
		BuyProp(5);
		BuyProp(5);
		Assert.Equal(130, Diamonds);
		Assert.Equal("6", Play.Label("_boost5NumLabel"));
		BuyProp(1);		// 150 > 130
		Assert.NotNull(Play.Find("DiamondShop(Clone)"));
		Assert.Equal(130, Diamonds);
		Assert.Equal("3", Play.Label("_boost1NumLabel"));
		Play.NoErrors();
	}

	/// Three of a prop, bought in the stage with diamonds (the props panel's purchase window).
	internal static void BuyProp(int i)
	{
		Play.Click("Prop" + i);
		Play.Fast(15);
		Play.Click("PurchaseBoosterWindow(Clone)/BuyButton");
		Play.Fast(15);
	}
}
