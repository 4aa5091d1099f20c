// Jobs B1-B11 (the match-3 board) and the board's rules, driven through the host's scene and commands.
// Boards are made deterministic by writing cube types through the game's own methods
// (GameCube.SetCubeType + GameEngine.NotifyCubeTypeChangedNoCheck) on a settled board; GameEngine's
// private fields are only read.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public partial class BoardTests
{
	// ---- helpers ----

	static GameEngine E { get { return GameEngine.GetInstance(); } }

	static T Read<T>(string field)
	{
		return (T)typeof(GameEngine).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(E);
	}

	/// A second launch with stages up to `real` unlocked; the stage is picked on the map and its panel.
	static void EnterStage(int real)
	{
		Play.Launch();
		StageManager.GetInstance().SetToStage(real);
		Play.Restart();
		int stage = (real - 1) / 3 + 1, sub = (real - 1) % 3 + 1;
		Play.Do("click PlayButton", "click Stage" + stage, "click btnButton" + sub, "click PlayGameButton");
		Settle();
	}

	/// Frames (not paced) until no cube moves, falls, flies or is being destroyed.
	static void Settle()
	{
		Play.Fast(10);
		for (int i = 0; i < 600; i++)
		{
			if (!E.HaveMovingCubes() && E.FishPower5BulletNum == 0 && !E.FishPowerDisplaying && E.FlyingPropsNum == 0) break;
			Play.Fast(1);
		}
		Play.Fast(5);
	}

	static GameObject CubeObj(int x, int y)
	{
		return Read<GameObject[,]>("_cubeData")[x, y];
	}

	static GameCube Cube(int x, int y)
	{
		return CubeObj(x, y).GetComponent(typeof(GameCube)) as GameCube;
	}

	/// A pattern with no two equal neighbours, so no match and no possible swap: types step by 1 along
	/// the rows' index and by 2 along the columns' index.
	static int Base(int x, int y)
	{
		return (x + 2 * y) % 6 + 1;
	}

	static void Paint(int x, int y, int type)
	{
		Cube(x, y).SetCubeType(type, false);
		E.NotifyCubeTypeChangedNoCheck(x, y, type);
	}

	/// Paints every plain cube of the 8x8 window with Base, then the given (x, y, type) triples, and
	/// checks that the board holds no run of three.
	static void PaintBoard(params int[] cells)
	{
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 8; y++)
			{
				GameObject go = CubeObj(x, y);
				if (go == null) continue;
				GameCube c = go.GetComponent(typeof(GameCube)) as GameCube;
				if (c.GetCubeType() >= 1 && c.GetCubeType() <= 6 && !c.IsPowerCube()) Paint(x, y, Base(x, y));
			}
		for (int i = 0; i < cells.Length; i += 3) Paint(cells[i], cells[i + 1], cells[i + 2]);
		Assert.False(HasRun(), "the painted board already holds a run of three");
	}

	/// A spare move in the top right corner, away from the cells the tests clear: (6,7) <-> (7,7)
	/// makes 1,1,1 at row 7, columns 5..7.
	static readonly int[] SpareMove = { 7, 5, 1, 7, 6, 1, 6, 7, 1 };

	static int[] With(params int[][] parts)
	{
		List<int> all = new List<int>();
		foreach (int[] p in parts) all.AddRange(p);
		return all.ToArray();
	}

	static bool HasRun()
	{
		int[,] d = Read<int[,]>("_data");
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 8; y++)
			{
				int t = d[x, y];
				if (t < 1 || t > 6) continue;
				if (x + 2 < 8 && d[x + 1, y] == t && d[x + 2, y] == t) return true;
				if (y + 2 < 8 && d[x, y + 1] == t && d[x, y + 2] == t) return true;
			}
		return false;
	}

	/// Every cell of the 8x8 window holds a resting cube that knows its own cell, _data agrees with
	/// the cube's type, and no other cube is left on the board.
	static void AssertBoardFullAndConsistent()
	{
		int[,] d = Read<int[,]>("_data");
		GameObject[,] cubes = Read<GameObject[,]>("_cubeData");
		int count = 0;
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 8; y++)
			{
				if (StageManager.GetInstance().BackgroundBlockWall(x, y)) continue;
				Assert.True(cubes[x, y] != null, "no cube at " + x + "," + y);
				GameCube c = cubes[x, y].GetComponent(typeof(GameCube)) as GameCube;
				Assert.Equal(x + "," + y, c.GetCOX() + "," + c.GetCOY());
				Assert.Equal("Cube_" + x + "_" + y, cubes[x, y].name);
				Assert.Equal(c.GetCubeType(), d[x, y]);
				Assert.False(c.IsMoving() || c.IsDestroying() || c.IsFalling(), "cube at " + x + "," + y + " is not at rest");
				count++;
			}
		int onPanel = 0;
		foreach (Transform t in E._gamePanel.transform)
			if (t.GetComponent(typeof(GameCube)) != null) onPanel++;
		Assert.Equal(count, onPanel);
	}

	static string Moves()
	{
		return Play.Label("TopBanner/_movesLabel");
	}

	// ---- B1. Build the stage board and intro ----

	[Fact]
	public void B1_FirstPlayBuildsTheBoardRowByRowThenOpensTheTrainingWindow()
	{
		Play.Launch();
		Play.Do("click PlayButton");		// a first launch goes straight into stage 1-1; the click runs one frame
		Assert.NotNull(Play.Find("Cube_0_7"));
		Assert.Null(Play.Find("Cube_1_0"));
		Play.Fast(1);
		Assert.NotNull(Play.Find("Cube_1_7"));
		Assert.Null(Play.Find("Cube_2_0"));
		Play.Fast(8);
		Assert.NotNull(Play.Find("Cube_7_7"));
		Assert.Equal("30", Moves());
		Assert.Equal("N:1-1", Play.Label("StageLabel"));
		Assert.True(E.IsGamePause());
		Assert.NotNull(Play.Find("TrainingWindow1(Clone)"));
		Assert.Equal("10", Play.Label("TrainingWindow1(Clone)/Label"));
		// Before the countdown ends "Got it" is not offered and the click does nothing.
		Play.Do("click TrainingWindow1(Clone)/CloseButton", "frames 5");
		Assert.NotNull(Play.Find("TrainingWindow1(Clone)"));
		Assert.True(E.IsGamePause());
		Play.NoErrors();
	}

	// ---- B2. Swap two cubes; matches clear and cascades refill ----

	[Fact]
	public void B2_ASwapThatMakesThreeClearsThemCostsOneMoveAndRefills()
	{
		EnterStage(14);
		// Column 2, rows 0..1 hold 4; dragging (2,3) left brings a 4 into (2,2).
		PaintBoard(With(new[] { 0, 2, 4, 1, 2, 4, 2, 3, 4 }, SpareMove));
		GameObject[] run = { CubeObj(0, 2), CubeObj(1, 2), CubeObj(2, 3) };
		Assert.Equal("30", Moves());
		Play.Do("drag Cube_2_3 -70 0");
		Settle();
		Assert.Equal("29", Moves());
		Assert.Equal(29, StageManager.GetInstance().StageMoves);
		foreach (GameObject go in run) Assert.True(go == null, "a matched cube is still on the board");
		AssertBoardFullAndConsistent();
		Play.NoErrors();
	}

	[Fact]
	public void B2_ASwapThatMakesNoMatchIsUndoneAndCostsNoMove()
	{
		EnterStage(14);
		PaintBoard(SpareMove);
		GameObject a = CubeObj(3, 3), b = CubeObj(3, 4);
		Play.Do("drag Cube_3_3 70 0");
		Assert.Equal("Cube_3_4", a.name);		// the swap started
		Assert.Equal("Cube_3_3", b.name);
		Settle();
		Assert.True(CubeObj(3, 3) == a && CubeObj(3, 4) == b, "the cubes did not go back");
		Assert.Equal("Cube_3_3", a.name);
		Assert.Equal(Base(3, 3), Read<int[,]>("_data")[3, 3]);
		Assert.Equal(Base(3, 4), Read<int[,]>("_data")[3, 4]);
		Assert.Equal("30", Moves());
		AssertBoardFullAndConsistent();
		Play.NoErrors();
	}

	// ---- B3. Power cubes, special gems and combos ----

	[Fact]
	public void B3_APowerCubeInAMatchClearsTheThreeByThreeAroundIt()
	{
		EnterStage(14);
		PaintBoard(With(new[] { 0, 2, 4, 1, 2, 4, 2, 3, 4 }, SpareMove));
		Cube(1, 2).ChangeToPowerCube(1);		// type 1: a bomb that clears the 3x3 block
		Assert.Equal("Fruit4_Power1", Play.Sprite("Cube_1_2"));
		GameObject[] around = { CubeObj(0, 1), CubeObj(1, 1), CubeObj(2, 1), CubeObj(0, 3), CubeObj(1, 3), CubeObj(2, 2) };
		GameObject outside = CubeObj(1, 5);
		Play.Do("drag Cube_2_3 -70 0");
		Settle();
		foreach (GameObject go in around) Assert.True(go == null, "a cube of the 3x3 block survived the bomb");
		Assert.True(outside != null, "the bomb reached past its 3x3 block");
		Assert.Equal("29", Moves());
		AssertBoardFullAndConsistent();
		Play.NoErrors();
	}

	// ---- B4. Stage goals and obstacles ----

	[Fact]
	public void B4_AMatchOnMudWearsEachCellOneLayerAndCountsTheClearedMud()
	{
		EnterStage(15);		// stage 5-3: the mud stage (mode 2)
		Assert.Equal(2, StageManager.GetInstance().StageMode);
		int target = StageManager.GetInstance().GetTargetMud();
		Assert.Equal("0/" + target, Play.Label("TopBanner/_targetLabel"));
		// Column 3: row 0 is one-layer mud (drawn FruitBgMud1), rows 1 and 2 two-layer mud (FruitBgMud2).
		GameObject[] ground = { Ground(0, 3), Ground(1, 3), Ground(2, 3) };
		Assert.Equal("FruitBgMud1", (ground[0].GetComponent(typeof(UISprite)) as UISprite).spriteName);
		Assert.Equal("FruitBgMud2", (ground[1].GetComponent(typeof(UISprite)) as UISprite).spriteName);
		Assert.Equal("FruitBgMud2", (ground[2].GetComponent(typeof(UISprite)) as UISprite).spriteName);
		PaintBoard(With(new[] { 0, 3, 2, 1, 3, 2, 2, 4, 2 }, SpareMove));
		Play.Do("drag Cube_2_4 -70 0");
		Settle();
		Assert.True(ground[0] == null, "the one-layer mud is still there");
		Assert.Equal("FruitBgMud1", (ground[1].GetComponent(typeof(UISprite)) as UISprite).spriteName);
		Assert.Equal("FruitBgMud1", (ground[2].GetComponent(typeof(UISprite)) as UISprite).spriteName);
		Assert.Equal("1/" + target, Play.Label("TopBanner/_targetLabel"));
		Play.NoErrors();
	}

	/// A run beside the last-level mushrooms of stage 2-2 splits them, each split drawn over its cell.
	[Fact]
	public void B4_AMatchBesideALastLevelMushroomSplitsItOverItsCell()
	{
		EnterStage(5);
		Transform mushroom = Ground(0, 2).transform;
		float px = mushroom.parent.lossyScale.x;		// a board pixel, in world units
		Vector3 centre = mushroom.position + new Vector3(40f * px, 40f * px, 0f);
		PaintBoard(With(new[] { 0, 1, 2, 1, 1, 2, 2, 2, 2 }, SpareMove));
		Play.Do("drag Cube_2_2 -70 0");
		Settle();
		Assert.False(StageManager.GetInstance().BackgroundBlockMushroom(0, 2));
		float off = float.MaxValue;		// the nearest split's distance from the cell's centre
		foreach (GameObject g in Scene.ActiveObjects())
			if (g.name == "WallEffect(Clone)") off = Math.Min(off, Math.Max(Math.Abs(g.transform.position.x - centre.x), Math.Abs(g.transform.position.y - centre.y)));
		Assert.True(off < 8f * px, "the split is drawn off its cell");
		Play.NoErrors();
	}

	[Fact]
	public void B4_TheMonsterCountReadsNoneClearedOnTheFilledBoardAndOneAfterAMatchClearsOne()
	{
		UnityEngine.Random.InitState(6);		// the board, so that the swap below clears a monster
		EnterStage(7);		// stage 3-1: the monster stage (mode 7), four monsters in the top row
		Assert.Equal("0/4", Play.Label("TopBanner/_targetLabel"));
		Play.Do("drag Cube_6_3 -80 0");		// a run of three in row 6 under the monster at (7,1)
		Settle();
		Assert.Equal("1/4", Play.Label("TopBanner/_targetLabel"));
		Play.NoErrors();
	}

	// ---- B5. Reshuffle when no move is possible ----

	[Fact]
	public void B5_ABoardWithNoMoveSaysNoPossibleMoveAndShufflesTheCubes()
	{
		EnterStage(14);
		PaintBoard();		// no possible move anywhere
		GameObject first = CubeObj(0, 0);
		GameObject[,] before = (GameObject[,])Read<GameObject[,]>("_cubeData").Clone();
		E.NotifyGamePlayOn();		// the painted board is checked for a move, as the end of a fill asks
		Play.Fast(31);
		Assert.True(E.IsGameReiniting());
		Play.Fast(1);
		GameObject text = Play.Find("FloatingText");
		Assert.NotNull(text);
		Assert.Equal("No Possible Move!", (text.GetComponent(typeof(UILabel)) as UILabel).text);
		Play.Fast(30);
		Assert.True(first.GetComponent<GameCube>().IsReinitFlying() || CubeObj(0, 0) != first, "the cubes did not fly");
		for (int i = 0; i < 20 && E.IsGameReiniting(); i++) Settle();
		Assert.False(E.IsGameReiniting());
		AssertBoardFullAndConsistent();
		int moved = 0;
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 8; y++)
				if (CubeObj(x, y) != before[x, y]) moved++;
		Assert.True(moved >= 32, "only " + moved + " cells got another cube");
		Play.NoErrors();
	}

	// ---- B6. Idle hint ----

	[Fact]
	public void B6_AfterAnIdleMomentTheHintedPairJumps()
	{
		EnterStage(14);
		PaintBoard(SpareMove);
		E.NotifyGamePlayOn();
		Play.Fast(35);		// the delayed check stores the hint: the spare move
		GameCube a = Cube(6, 7), b = Cube(7, 7);
		float ay = a.transform.localPosition.y, by = b.transform.localPosition.y;
		bool aJumped = false, bJumped = false;
		for (int i = 0; i < 60 && !(aJumped && bJumped); i++)
		{
			Play.Do("frames 1");		// the hint waits 1.4 s of real time
			aJumped |= a.transform.localPosition.y > ay + 1;
			bJumped |= b.transform.localPosition.y > by + 1;
		}
		Assert.True(aJumped && bJumped, "the hinted pair did not jump");
		Play.NoErrors();
	}

	// ---- B7. In-stage boosters and the hammer (tests in BoosterTests.cs) ----

	/// The ground sprite of the cell (x, y) in the background panel (mud, mushroom ...).
	static GameObject Ground(int x, int y)
	{
		foreach (Transform t in E._backgroundPanel.transform)
			if (t.name == "Tile(Clone)" && t.localPosition.x == y * 80f && t.localPosition.y == x * 80f) return t.gameObject;
		return null;
	}

	/// The host name of the checkered ground tile at (x, y).
	static string TileName(int x, int y)
	{
		int k = 0;
		foreach (GameObject g in Scene.ActiveObjects())
		{
			if (g.name != "Tile(Clone)") continue;
			k++;
			if (g.transform.parent == E._backgroundTilePanel.transform && g.transform.localPosition.x == y * 80f && g.transform.localPosition.y == x * 80f)
				return "Tile(Clone)#" + k;
		}
		throw new InvalidOperationException("no tile at " + x + "," + y);
	}

	// ---- B8. Boss stage on the board ----

	[Fact]
	public void B8_TheBossStageStartsAtFullLifeAndABossColourMatchWoundsTheBoss()
	{
		EnterStage(13);		// stage 5-1, the boss stage
		Assert.Equal(13, StageManager.GetInstance().StageMode);
		Assert.Equal("100%", Play.Label("TopBanner/_targetLabel"));
		// A run of three of boss colour 3 hits the boss (60 hits to go) 3 to 6 times, as the cubes'
		// outputs grow while the run clears.
		PaintBoard(With(new[] { 0, 2, 3, 1, 2, 3, 2, 3, 3 }, SpareMove));
		StageManager.GetInstance().StageMoves = 1;		// the last move (thirty moves' cascades would kill the boss)
		GameObject[] run = { CubeObj(0, 2), CubeObj(1, 2), CubeObj(2, 3) };
		Play.Do("drag Cube_2_3 -70 0");
		for (int i = 0; i < 60 && (run[0] != null || run[1] != null || run[2] != null); i++) Play.Fast(1);
		int life = StageManager.GetInstance().GetBossLifePercent();		// before any cascade of the refill
		Assert.InRange(life, 90, 95);
		Settle();
		Play.Fast(70);		// no moves left: the rows jump, then the out-of-moves window
		Assert.Equal(StageManager.GetInstance().GetBossLifePercent() + "%", Play.Label("OutMovesWindow(Clone)/_bossLifeLabel"));
		Assert.NotEqual("100%", Play.Label("OutMovesWindow(Clone)/_bossLifeLabel"));
		Play.NoErrors();
	}

	// ---- B11. Pause, resume, restart or leave a stage ----

	[Fact]
	public void B11_PauseHidesTheArmyPanelAndResumeBringsItBack()
	{
		EnterStage(14);
		Assert.NotNull(Play.Find("armyListPanel"));
		Play.Do("click PauseButton");
		Assert.True(E.IsGamePause());
		Assert.Null(Play.Find("armyListPanel"));
		Play.Fast(30);
		Assert.NotNull(Play.Find("PauseMenu(Clone)"));
		Play.Do("click ResumeButton");
		Play.Fast(30);
		Assert.Null(Play.Find("PauseMenu(Clone)"));
		Assert.False(E.IsGamePause());
		Assert.NotNull(Play.Find("armyListPanel"));
		Play.NoErrors();
	}

	[Fact]
	public void B11_RestartCostsALifeAndRebuildsTheStage()
	{
		EnterStage(14);
		Assert.Equal(4, LifeManager.GetInstance().CurrentLives);
		PaintBoard(SpareMove);
		Play.Do("drag Cube_6_7 0 70");
		Settle();
		Assert.Equal("29", Moves());
		GameObject old = CubeObj(0, 0);
		Play.Do("click PauseButton");
		Play.Fast(30);
		Play.Do("click RestartButton");
		Assert.Equal(3, LifeManager.GetInstance().CurrentLives);
		Settle();
		Assert.Equal("30", Moves());
		Assert.True(old == null, "the old board was kept");
		Assert.Null(Play.Find("PauseMenu(Clone)"));
		Assert.False(E.IsGamePause());
		Assert.Equal(2, UIManager.GetInstance().CurrentView());
		AssertBoardFullAndConsistent();
		Play.NoErrors();
	}

	[Fact]
	public void B11_RestartWithTooFewLivesOpensTheLifeWindow()
	{
		EnterStage(14);
		LifeManager.GetInstance().UseLife(LifeManager.GetInstance().CurrentLives);
		GameObject old = CubeObj(0, 0);
		Play.Do("click PauseButton");
		Play.Fast(30);
		Play.Do("click RestartButton");
		Play.Fast(30);
		Assert.NotNull(Play.Find("LifeWindow(Clone)"));
		Assert.Equal(0, LifeManager.GetInstance().CurrentLives);
		Assert.True(old != null, "the board was torn down");
		Assert.True(E.IsGamePause());
		Play.NoErrors();
	}

	[Fact]
	public void B11_EscapeOpensThePauseMenuAndBackLeavesToTheMap()
	{
		EnterStage(14);
		Play.Do("key Escape");
		Assert.True(E.IsGamePause());
		Play.Fast(30);
		Assert.NotNull(Play.Find("PauseMenu(Clone)"));
		Play.Do("click BackButton");
		Play.Fast(30);
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		Assert.Null(Play.Find("PauseMenu(Clone)"));
		int cubes = 0;
		foreach (Transform t in E._gamePanel.transform)
			if (t.GetComponent(typeof(GameCube)) != null) cubes++;
		Assert.Equal(0, cubes);
		Play.NoErrors();
	}

	[Fact]
	public void B11_AStageLeftDuringItsBoardFillFillsNoMore()
	{
		Play.Launch();
		Play.Do("click PlayButton", "key Escape", "click BackButton");		// the first rows are still falling in
		Play.Fast(20);
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		Play.NoErrors();
	}

	// ---- rules ----

	/// Runs through one cell: 4 (a fish power, four bursts) clears them; 5 (five
	/// bursts, then bullets) clears every cube of the colour (but those that have fallen into the
	/// five cells meanwhile); a cross of two runs of 3 (one burst at the centre) clears all five.
	[Theory]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(0)]
	public void Rule_RunsOfThreeFourFiveAndCrossesClearAsTheirBranchSays(int kind)
	{
		EnterStage(14);
		const int A = 5;
		List<int> cells = new List<int> { 0, 2, A, 1, 2, A, 2, 3, A };		// (2,3) moves into (2,2)
		if (kind == 4 || kind == 5) cells.AddRange(new[] { 3, 2, A });
		if (kind == 5) cells.AddRange(new[] { 4, 2, A });
		if (kind == 0) cells.AddRange(new[] { 2, 0, A, 2, 1, A });
		PaintBoard(With(cells.ToArray(), SpareMove));
		List<GameObject> cleared = new List<GameObject> { CubeObj(0, 2), CubeObj(1, 2), CubeObj(2, 3) };
		if (kind == 4 || kind == 5) cleared.Add(CubeObj(3, 2));
		if (kind == 5) cleared.Add(CubeObj(4, 2));
		if (kind == 0) { cleared.Add(CubeObj(2, 0)); cleared.Add(CubeObj(2, 1)); }
		if (kind == 5)
			for (int x = 0; x < 8; x++)
				for (int y = 0; y < 8; y++)
					if (y != 2 && Cube(x, y).GetCubeType() == A && !cleared.Contains(CubeObj(x, y))) cleared.Add(CubeObj(x, y));
		GameObject kept = CubeObj(2, 2);		// moves to (2,3): in no run
		Play.Do("drag Cube_2_3 -70 0");
		for (int i = 0; i < 30 && !cleared[0].GetComponent<GameCube>().IsDestroying(); i++) Play.Fast(1);
		int bursts = 0;
		foreach (Transform t in E._powerPanel.transform)
			if (t.name == "fishPowerPrefab_4_1(Clone)") bursts++;
		Assert.Equal(kind == 0 ? 1 : kind, bursts);
		Settle();
		foreach (GameObject go in cleared) Assert.True(go == null, "a cube of the run survived");
		Assert.True(kept != null && kept.GetComponent<GameCube>().GetCubeType() != A, "the swapped-away cube was cleared");
		Assert.Equal("29", Moves());
		AssertBoardFullAndConsistent();
		Play.NoErrors();
	}

	/// A clear lets the cubes above fall into a new run, which clears by itself (a cascade) at no
	/// move's cost; the refilled board stays full and every cube knows its cell.
	[Fact]
	public void Rule_FallingCubesCascadeIntoANewMatchAndTheRefilledBoardStaysConsistent()
	{
		EnterStage(14);
		// Row 0: 6 6 [4] 4; row 1: . 4 [6] . ; dragging (1,2) down makes 6 6 6 at row 0, whose clear
		// drops 4 4 next to the 4 at (0,3).
		PaintBoard(With(new[] { 0, 0, 6, 0, 1, 6, 1, 2, 6, 0, 2, 4, 1, 1, 4, 0, 3, 4 }, SpareMove));
		GameObject[] second = { CubeObj(1, 1), CubeObj(0, 2), CubeObj(0, 3) };
		Play.Do("drag Cube_1_2 0 -70");
		Settle();
		foreach (GameObject go in second) Assert.True(go == null, "the cascade did not clear");
		Assert.True(E.GetMagicFactor() >= 2, "no cascade was counted");
		Assert.Equal("29", Moves());
		Assert.False(HasRun());
		AssertBoardFullAndConsistent();
		Play.NoErrors();
	}

	/// The reshuffle moves only plain fruits (a power cube and a chained cube keep their cells) and
	/// leaves a board with no run and at least one possible swap.
	[Fact]
	public void Rule_TheReshuffleKeepsSpecialCubesAndEndsWithAPossibleMove()
	{
		EnterStage(14);
		PaintBoard();
		Cube(3, 3).ChangeToPowerCube(2);
		Cube(5, 1).EnableChain1();
		GameObject power = CubeObj(3, 3), chained = CubeObj(5, 1);
		E.NotifyGamePlayOn();
		Play.Fast(31 + 31);		// the delayed check, then the 30 frames before the cubes fly
		Assert.False(power.GetComponent<GameCube>().IsReinitFlying());
		Assert.False(chained.GetComponent<GameCube>().IsReinitFlying());
		int flying = 0;
		foreach (Transform t in E._gamePanel.transform)
		{
			GameCube c = t.GetComponent(typeof(GameCube)) as GameCube;
			if (c != null && c.IsReinitFlying()) flying++;
		}
		Assert.True(flying >= 60, "only " + flying + " cubes flew");
		for (int i = 0; i < 20 && E.IsGameReiniting(); i++) Settle();
		Assert.True(CubeObj(3, 3) == power, "the power cube left its cell");
		Assert.True(CubeObj(5, 1) == chained, "the chained cube left its cell");
		Assert.False(HasRun());
		Assert.True(HasMove(), "the reshuffled board has no move");
		AssertBoardFullAndConsistent();
		Play.NoErrors();
	}

	/// Whether some swap of two neighbours in the 8x8 window would make a run of three.
	static bool HasMove()
	{
		int[,] d = (int[,])Read<int[,]>("_data").Clone();
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 8; y++)
				for (int k = 0; k < 2; k++)
				{
					int x2 = x + (k == 0 ? 1 : 0), y2 = y + (k == 1 ? 1 : 0);
					if (x2 >= 8 || y2 >= 8) continue;
					if (Cube(x, y).IsChained() || Cube(x2, y2).IsChained()) continue;
					int t = d[x, y]; d[x, y] = d[x2, y2]; d[x2, y2] = t;
					bool run = RunAt(d, x, y) || RunAt(d, x2, y2);
					d[x2, y2] = d[x, y]; d[x, y] = t;
					if (run) return true;
				}
		return false;
	}

	static bool RunAt(int[,] d, int x, int y)
	{
		int t = d[x, y];
		if (t < 1 || t > 6) return false;
		int a = 1, b = 1;
		for (int i = x - 1; i >= 0 && d[i, y] == t; i--) a++;
		for (int i = x + 1; i < 8 && d[i, y] == t; i++) a++;
		for (int j = y - 1; j >= 0 && d[x, j] == t; j--) b++;
		for (int j = y + 1; j < 8 && d[x, j] == t; j++) b++;
		return a >= 3 || b >= 3;
	}
}
