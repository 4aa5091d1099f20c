// Drives the program as the host joins it: a fresh PlayerPrefs folder, the scene that host/Scene.cs builds,
// and the host's own typed commands.
using System;
using System.IO;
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
