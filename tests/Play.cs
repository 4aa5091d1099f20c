// Drives the program as the host joins it: a fresh PlayerPrefs folder, the scene that host/Scene.cs builds,
// and the host's own typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// A first launch: new PlayerPrefs folder, then the start.
	public static void Launch()
	{
		string dir = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", dir);
		Restart();
	}

	/// A new start of the program on the same PlayerPrefs folder: the game's statics are as a new process has them.
	public static void Restart()
	{
		PlayerPrefs.Reload();
		foreach (Type t in typeof(GameEngine).Assembly.GetTypes())
		{
			FieldInfo f = t.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
			if (f != null && !t.IsGenericTypeDefinition) f.SetValue(null, null);
		}
		Scene.Build();
		Program.Frames(1);
	}

	/// Runs the host's typed commands, e.g. "click PlayButton", "frames 30".
	public static void Do(params string[] lines)
	{
		foreach (string line in lines) Program.Run(line);
	}

	/// Frames without the host's real-time pacing, for waits that only count frames.
	public static void Fast(int frames)
	{
		for (int i = 0; i < frames; i++) PlayerLoop.Frame();
	}

	/// A later launch, on the map (view 1): the first launch is over, then `setup` writes progress with
	/// the game's own methods, and a restart reads it as a new start would.
	public static void ToMap(Action setup = null)
	{
		Launch();
		StageManager.GetInstance().DisableFirstLaunch();
		if (setup != null) setup();
		Restart();
		OpenMap();
	}

	/// A returning player's Play: the splash opens the map (view 1).
	public static void OpenMap()
	{
		StageManager.GetInstance().DisableFirstLaunch();
		Click("PlayButton");
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
	}

	/// Plays the battle of the stage in play as the player does, until the victory window opens (or, given
	/// `swaps`, until that many swaps are made and the board has settled): the clock moves on a second a
	/// frame while waves are to come (the battle's clock is the wall clock), a new enemy's card is closed by
	/// its button, and while an enemy stands on the field the player swaps, on a settled board, two fruits
	/// into a run (see Swap). Returns the player's exp in the frame before the last one.
	public static int PlayBattle(int swaps = 99)
	{
		GameEngine e = GameEngine.GetInstance();
		int exp = 0;
		for (int k = 0; k < 3000 && Find("StageVictoryWindow(Clone)") == null; k++)
		{
			if (Find("EnemyDescWindow(Clone)") != null) Do("click EnemyDescWindow(Clone)/CloseButton");
			if (!BattleStageManager.GetInstance().NoMoreEnemy()) e._gameStartTime = e._gameStartTime.AddSeconds(-1);
			if (!e.HaveMovingCubes() && e.FlyingPropsNum == 0 && !e.FishPowerDisplaying && e.FishPower5BulletNum == 0)
			{
				if (swaps <= 0) break;
				if (BattleEngine.GetInstance().GetFirstEnemy() != null && Swap()) swaps--;
			}
			exp = ExpManager.GetInstance().GetCurrentExp();
			Fast(1);
		}
		Fast(1);	// the window's Start
		return exp;
	}

	/// A hero attacks at the second match of its colour in a row; a match of another colour winds it back,
	/// and a match while it winds back is lost. So the player drags a fruit onto its neighbour where the
	/// swap makes a run: of a hero wound up to shoot, where the board left after the run's fall (the new
	/// fruits unknown) holds another run of its colour, and of the heroes that strike hardest (by colour,
	/// for the stage panel's six: 3 and 5 hit every enemy hardest, 4 takes a share of its HP, 6 falls on the
	/// path). Returns whether a swap was made.
	static bool Swap()
	{
		int[,] d = (int[,])typeof(GameEngine).GetField("_data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameEngine.GetInstance());
		int[] w = { 0, 3, 3, 4, 1, 4, 2 }, state = new int[7];
		foreach (GameObject g in Scene.ActiveObjects())
		{
			CDPlayerHero h = g.GetComponent(typeof(CDPlayerHero)) as CDPlayerHero;
			if (h != null) state[h.GetCubeType()] = (int)typeof(CDMovableUnit).GetField("actionState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(h);
		}
		string drag = null;
		int score = 0;
		foreach (int[] m in Swaps(d))
		{
			int[,] b = (int[,])d.Clone();
			int c = Apply(b, m);
			if (state[c] == CDPlayerHero.ACTION_STATE_FIRE_IDLE) continue;
			bool armed = state[c] == CDPlayerHero.ACTION_STATE_ATTACK_IDLE || state[c] == CDPlayerHero.ACTION_STATE_ATTACK_FLYING;
			int s = w[c] + (armed && w[c] > 1 ? 20 : 0) + (Swaps(b).Any(n => Apply((int[,])b.Clone(), n) == c) ? 10 : 0);
			if (s <= score) continue;
			score = s;
			drag = "drag Cube_" + m[0] + "_" + m[1] + " " + 80 * (m[3] - m[1]) + " " + 80 * (m[2] - m[0]);
		}
		if (drag != null) Do(drag);
		return drag != null;
	}

	/// The swaps of two neighbours that make a run, as {x, y, x2, y2}.
	static IEnumerable<int[]> Swaps(int[,] d)
	{
		for (int x = 0; x < 8; x++)
			for (int y = 0; y < 8; y++)
				for (int k = 0; k < 2; k++)
				{
					int x2 = x + k, y2 = y + 1 - k;
					if (x2 >= 8 || y2 >= 8 || d[x, y] < 1 || d[x, y] > 6 || d[x2, y2] < 1 || d[x2, y2] > 6) continue;
					int t = d[x, y]; d[x, y] = d[x2, y2]; d[x2, y2] = t;
					bool run = Run(d, x, y) || Run(d, x2, y2);
					d[x2, y2] = d[x, y]; d[x, y] = t;
					if (run) yield return new[] { x, y, x2, y2 };
				}
	}

	/// Makes the swap on `d`, clears the runs through its two cells and lets the columns fall (row 0 at the
	/// bottom, 0 where a new fruit comes); returns the colour of the run.
	static int Apply(int[,] d, int[] m)
	{
		int t = d[m[0], m[1]]; d[m[0], m[1]] = d[m[2], m[3]]; d[m[2], m[3]] = t;
		int colour = Run(d, m[0], m[1]) ? d[m[0], m[1]] : d[m[2], m[3]];
		bool[,] gone = new bool[8, 8];
		for (int i = 0; i < 4; i += 2)
		{
			int x = m[i], y = m[i + 1], c = d[x, y], x0 = x, x1 = x, y0 = y, y1 = y;
			if (!Run(d, x, y)) continue;
			while (x0 > 0 && d[x0 - 1, y] == c) x0--;
			while (x1 < 7 && d[x1 + 1, y] == c) x1++;
			while (y0 > 0 && d[x, y0 - 1] == c) y0--;
			while (y1 < 7 && d[x, y1 + 1] == c) y1++;
			for (int j = x0; x1 - x0 >= 2 && j <= x1; j++) gone[j, y] = true;
			for (int j = y0; y1 - y0 >= 2 && j <= y1; j++) gone[x, j] = true;
		}
		for (int y = 0; y < 8; y++)
		{
			int to = 0;
			for (int x = 0; x < 8; x++) if (!gone[x, y]) d[to++, y] = d[x, y];
			while (to < 8) d[to++, y] = 0;
		}
		return colour;
	}

	static bool Run(int[,] d, int x, int y)
	{
		int t = d[x, y], a = 1, b = 1;
		for (int i = x - 1; i >= 0 && d[i, y] == t; i--) a++;
		for (int i = x + 1; i < 8 && d[i, y] == t; i++) a++;
		for (int j = y - 1; j >= 0 && d[x, j] == t; j--) b++;
		for (int j = y + 1; j < 8 && d[x, j] == t; j++) b++;
		return t >= 1 && t <= 6 && (a >= 3 || b >= 3);
	}

	/// The host's click, on an object that must be there.
	public static void Click(string name)
	{
		Assert.True(Find(name) != null, "no active object " + name);
		Do("click " + name);
	}

	/// What the program prints while `action` runs (OpenURL, the stand-ins' lines, the game's logs).
	public static string Output(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(TextWriter.Synchronized(sw));
		try { action(); }
		finally { Console.SetOut(old); }
		return sw.ToString();
	}

	public static GameObject Find(string name)
	{
		return Scene.FindObject(name);
	}

	public static string Label(string name)
	{
		GameObject go = Find(name);
		Assert.True(go != null, "no active object " + name);
		return (go.GetComponent(typeof(UILabel)) as UILabel).text;
	}

	public static string Sprite(string name)
	{
		GameObject go = Find(name);
		Assert.True(go != null, "no active object " + name);
		return (go.GetComponent(typeof(UISprite)) as UISprite).spriteName;
	}

	public static void NoErrors()
	{
		Assert.True(PlayerLoop.Errors.Count == 0, string.Join("\n", PlayerLoop.Errors));
	}
}
