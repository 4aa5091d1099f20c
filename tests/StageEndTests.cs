// The board's score, resources and goals, and the end of a stage (win, loss, play on, the
// stage-pass panel), reached by playing moves on painted boards (BoardTests' helpers).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public partial class BoardTests
{
	/// A later launch with real stages 1..real open (the next one locked) and `setup` saved, into stage
	/// `real` from the map.
	static void EnterOpenStage(int real, Action setup = null)
	{
		Play.ToMap(() =>
		{
			for (int r = 2; r <= real; r++) StageManager.SetStageLocked(r, false, StageManager.STAGE_NORMAL);
			if (setup != null) setup();
		});
		Play.Do("click Stage" + ((real - 1) / 3 + 1), "click btnButton" + ((real - 1) % 3 + 1), "click PlayGameButton");
		Settle();
	}

	/// One move: a painted run of three of `type` at rows 0..2 of column c (0, or 1 where the ground
	/// pattern already holds `type` at (2,0)), the third cube dragged in from (2,c+1). Returns the run.
	static GameObject[] MatchThree(int type)
	{
		if (Play.Find("EnemyDescWindow(Clone)/CloseButton") != null) Play.Do("click EnemyDescWindow(Clone)/CloseButton");
		int c = Base(2, 0) == type ? 1 : 0;
		PaintBoard(With(new[] { 0, c, type, 1, c, type, 2, c + 1, type }, SpareMove));
		GameObject[] run = { CubeObj(0, c), CubeObj(1, c), CubeObj(2, c + 1) };
		Play.Do("drag Cube_2_" + (c + 1) + " -70 0");
		return run;
	}

	static void Cleared(GameObject[] run)
	{
		for (int i = 0; i < 60 && run.Any(g => g != null); i++) Play.Fast(1);
		Play.Fast(1);
	}

	static int Armies()
	{
		return Scene.ActiveObjects().Count(g => g.GetComponent(typeof(CDPlayerArmyUnit)) != null);
	}

	static int Number(string label)
	{
		return int.Parse(Play.Label(label));
	}

	// ---- items 1 and 2: score and resources ----

	[Fact]
	public void B12_AClearedFruitAddsItsPointsToTheScoreAndItsOutputToItsResourceWhichBuysUnits()
	{
		EnterStage(14);		// 5-2: a score stage, 3000 to reach
		Play.Do("click ArmyUnit1", "click ArmyUnit2");		// 10 wood each
		Assert.Equal("0", Play.Label("_resourceLabel1"));
		int armies = Armies();
		Play.Do("click ArmyUnit4");		// 5 wood, 15 water: too little wood
		Assert.Equal(armies, Armies());

		GameObject[] run = MatchThree(1);		// three wood fruits
		for (int i = 0; i < 30 && !run.All(g => g.GetComponent<GameCube>().IsDestroying()); i++) Play.Fast(1);
		int points = run.Sum(g => g.GetComponent<GameCube>().FruitScore);
		Assert.True(points > 300, "the fruits carry " + points + " points");
		Cleared(run);
		Assert.Equal(points.ToString(), Play.Label("_scoreLabel"));
		Assert.Equal(points + "/3000", Play.Label("TopBanner/_targetLabel"));
		Assert.InRange(Number("_resourceLabel1"), 3, 9);		// each fruit's output, one or more
		Assert.Equal("20", Play.Label("_resourceLabel3"));
		Settle();
		int score = Number("_scoreLabel");
		Cleared(MatchThree(1));
		Assert.True(Number("_scoreLabel") >= score + points, "the second match did not add to the score");
		Assert.Equal(Number("_scoreLabel") + "/3000", Play.Label("TopBanner/_targetLabel"));
		Settle();
		int wood = Number("_resourceLabel1");
		Play.Do("click ArmyUnit4");
		Assert.Equal(armies + 1, Armies());
		Play.Fast(1);
		Assert.Equal((wood - 5).ToString(), Play.Label("_resourceLabel1"));
		Play.NoErrors();
	}

	// ---- item 3: goals counted ----

	/// A magic bean brought down to the bottom row is gathered (and the next can be born); a caged fruit
	/// in a run of four is freed and counted.
	[Fact]
	public void B4_ABeanAtTheBottomIsGatheredAndACagedFruitInARunOfFourIsRescued()
	{
		EnterStage(4);		// 2-1: the diamond stage, three beans
		Assert.Equal("0/3", Play.Label("TopBanner/_targetLabel"));
		int b = Enumerable.Range(0, 8).First(y => Cube(7, y).IsDiamondCube()), side = b <= 5 ? 1 : -1;
		GameObject bean = CubeObj(7, b);
		int[] spare = b <= 4 ? SpareMove : new[] { 7, 0, 1, 7, 1, 1, 6, 2, 1 };
		for (int move = 0; move < 6 && bean != null; move++)
		{
			if (bean.GetComponent<GameCube>().GetCOX() >= 3)		// a run at rows 0..2 under the bean
			{
				PaintBoard(With(new[] { 0, b, 4, 1, b, 4, 2, b + side, 4 }, spare));
				Play.Do("drag Cube_2_" + (b + side) + " " + (-70 * side) + " 0");
			}
			else		// a run at row 0 through its column
			{
				PaintBoard(With(new[] { 0, b, 4, 0, b + side, 4, 1, b + 2 * side, 4 }, spare));
				Play.Do("drag Cube_1_" + (b + 2 * side) + " 0 -70");
			}
			Settle();
		}
		Assert.True(bean == null, "the bean was not gathered");
		Assert.Equal("1/3", Play.Label("TopBanner/_targetLabel"));
		Assert.Equal("33", Play.Label("_scoreLabel"));

		EnterStage(6);		// 2-3: the rescue stage, two caged fruits at (3,2) and (3,5)
		Assert.Equal("0/2", Play.Label("TopBanner/_targetLabel"));
		int t = Cube(3, 2).GetCubeType(), t2 = Cube(3, 5).GetCubeType();
		// Column 2, rows 2..5 (or 0..3 where the ground pattern holds t): the cage and three fruits of
		// its type, the last one dragged in from column 3.
		int r = Base(4, 2) == t || Base(1, 2) == t ? 0 : 2, gap = r == 0 ? 2 : 4;
		int[] run = Enumerable.Range(r, 4).Where(x => x != 3 && x != gap).SelectMany(x => new[] { x, 2, t }).ToArray();
		PaintBoard(With(run, new[] { 3, 2, t, 3, 5, t2, gap, 3, t }, SpareMove));
		Play.Do("drag Cube_" + gap + "_3 -70 0");
		Settle();
		Assert.Equal("1/2", Play.Label("TopBanner/_targetLabel"));
		Assert.False(Play.Sprite("Cube_3_2").EndsWith("_Trapped"));
		Play.NoErrors();
	}

	// ---- items 4, 6 and 7: the goal reached, splash time, the stage-pass panel, home ----

	[Fact]
	public void B9_TheScoreReachedWinsSplashesTheMovesLeftAndBringsInTheStagePassPanelWhoseHomeOpensTheMap()
	{
		EnterOpenStage(14);		// 5-2 open, 5-3 locked
		for (int i = 0; i < 20 && !E.GamePendingEnd(); i++)
		{
			MatchThree(4);
			Settle();
		}
		Assert.True(E.GamePendingEnd(), "3000 was not reached");
		int score = Number("_scoreLabel");
		Assert.True(score >= 3000);
		string moves = Moves();
		// The end cannot be paused nor left, and swaps are refused until the next stage starts.
		Play.Do("click PauseButton", "key Escape", "drag Cube_6_7 0 70");
		Assert.Null(Play.Find("PauseMenu(Clone)"));
		Assert.False(Cube(6, 7).IsMoving());
		bool banner = false, power = false, countdown = false;
		Transform panel = StagePassPanel.GetInstance().transform;
		for (int i = 0; i < 900 && panel.localPosition != Vector3.zero; i++)
		{
			Play.Fast(1);
			banner |= Play.Find("SplashTimeBanner(Clone)") != null;
			countdown |= Play.Find("TopBanner/_movesLabel") != null && Moves() != moves;
			foreach (Transform c in E._gamePanel.transform)
				power |= c.GetComponent(typeof(GameCube)) != null && ((GameCube)c.GetComponent(typeof(GameCube))).IsPowerCube();
		}
		Assert.True(banner && countdown && power, "splash time: banner " + banner + ", moves counted down " + countdown + ", power fruits " + power);
		Assert.Equal(Vector3.zero, panel.localPosition);
		score = Number("_scoreLabel");		// the bonus fruits scored too
		Assert.Equal(score + "%", Play.Label("StagePass/_stageScoreLabel"));
		Assert.Equal(score + "%", Play.Label("StagePass/_highScoreLabel"));		// saved for the friends' board
		Assert.Null(Play.Find("Cube_0_0"));		// the board is closed
		Play.Fast(120);
		Assert.Equal("star", Play.Sprite("StagePass/_star3"));
		Assert.Equal("350", Play.Label("StagePass/_rewardLabel"));		// 5 + 10 + 20 coins of 10

		Play.Click("StagePass/HomeButton");
		Play.Fast(30);
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		Play.Do("click Stage5");
		Play.Fast(20);
		Assert.Equal(1f, ((UISprite)Play.Find("btnButton2/starsObj/star3").GetComponent(typeof(UISprite))).color.r);
		Play.Do("click btnButton3");		// 5-3 is open now
		Assert.NotNull(Play.Find("PlayGameButton"));
		Play.Do("click PlayGameButton");
		Settle();
		Assert.Equal(new Vector3(1136, -1136, 0), panel.localPosition);
		Assert.Equal("30", Moves());
		Play.NoErrors();
	}

	/// A replay wins only the stars an earlier play has earned already: they pay no coins again.
	[Fact]
	public void B9_AReplayThatEarnsNoNewStarPaysNoCoins()
	{
		EnterOpenStage(14, () => StageManager.SetStageStars(14, 3, StageManager.STAGE_NORMAL));
		for (int i = 0; i < 20 && !E.GamePendingEnd(); i++)
		{
			MatchThree(4);
			Settle();
		}
		Transform panel = StagePassPanel.GetInstance().transform;
		for (int i = 0; i < 900 && panel.localPosition != Vector3.zero; i++) Play.Fast(1);
		Play.Fast(120);
		Assert.Equal("star", Play.Sprite("StagePass/_star3"));
		Assert.Equal("0", Play.Label("StagePass/_rewardLabel"));
		Play.NoErrors();
	}

	// ---- items 4 and 5: no moves left, the out-of-moves window, play on ----

	/// A mud stage's 30 moves run out (its goal percent never rises): swaps are refused, the rows jump,
	/// the out-of-moves window opens and holds the battle; play on gives five moves for ten diamonds, and with fewer than ten
	/// opens the diamond shop and spends nothing.
	[Fact]
	public void B10_TheLastMoveSpentOpensTheOutOfMovesWindowWherePlayOnBuysFiveMoves()
	{
		EnterOpenStage(15, () => UserManager.GetInstance().UseDiamonds(985));		// 5-3, the mud stage; 15 diamonds
		for (int i = 29; i >= 0; i--)
		{
			MatchThree(4);
			Settle();
			Assert.Equal(i.ToString(), Moves());
		}
		GameObject a = CubeObj(6, 7);
		Play.Do("drag Cube_6_7 0 70");		// the spare move, refused
		Assert.False(a.GetComponent<GameCube>().IsMoving());
		Assert.Null(Play.Find("OutMovesWindow(Clone)"));		// the rows jump first
		Play.Fast(70);
		Assert.NotNull(Play.Find("OutMovesWindow(Clone)"));
		// The battle waits for the answer: a minute on its clock brings no wave until play goes on.
		string wave = Play.Label("WaveLabel");
		E._gameStartTime = E._gameStartTime.AddSeconds(-60);
		Play.Fast(5);
		Assert.Equal(wave, Play.Label("WaveLabel"));
		Play.Do("click PlayOnButton");
		Assert.Equal(5, UserManager.GetInstance().Diamonds);
		Assert.Equal("5", Moves());
		Play.Fast(1);
		Assert.Null(Play.Find("OutMovesWindow(Clone)"));
		Assert.NotEqual(wave, Play.Label("WaveLabel"));

		for (int i = 4; i >= 0; i--)
		{
			MatchThree(4);
			Settle();
			Assert.Equal(i.ToString(), Moves());
		}
		Play.Fast(70);
		Play.Do("click PlayOnButton");
		Play.Fast(30);
		Assert.NotNull(Play.Find("DiamondShop(Clone)"));
		Assert.Equal(5, UserManager.GetInstance().Diamonds);
		Assert.Equal("0", Moves());
		Play.NoErrors();
	}
}
