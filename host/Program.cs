// The start: plays the engine's part for the game's scripts. It builds the scene (Scene.Build), runs the
// first frame (every Start), then reads typed commands from standard input and turns them into the
// messages NGUI would send. With no more input it exits 0. Frames take their 1/30 s of real time, as on a
// device, since many scripts time themselves by the clock (DateTime.Now) rather than by frames.
using System;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		Scene.Build();
		Frames(1);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (!Run(line)) break;
		}
		return 0;
	}

	/// Runs n frames, each taking at least its 1/30 s of real time.
	public static void Frames(int n)
	{
		Stopwatch clock = Stopwatch.StartNew();
		for (int i = 1; i <= n; i++)
		{
			PlayerLoop.Frame();
			long due = i * 1000L / 30;
			if (clock.ElapsedMilliseconds < due) Thread.Sleep((int)(due - clock.ElapsedMilliseconds));
		}
	}

	/// Runs one typed command; false for quit. Tests call it too.
	public static bool Run(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string cmd = w[0];
		string arg = w.Length > 1 ? w[1] : null;
		switch (cmd)
		{
			case "quit":
				return false;
			case "show":
				Console.Write(Scene.Show());
				return true;
			case "frames":
				int n;
				if (arg == null || !int.TryParse(arg, out n)) { Console.WriteLine("frames: give a number"); return true; }
				Frames(n);
				return true;
			case "key":
				KeyCode key;
				if (arg == null || !Enum.TryParse(arg, out key)) { Console.WriteLine("key: unknown key " + arg); return true; }
				Input.PressKey(key);
				Frames(2);	// the frame that sees the key down, then the one that sees it up
				return true;
			case "click":
			case "press":
			case "release":
			case "drag":
				GameObject go = arg == null ? null : Scene.FindObject(arg);
				if (go == null) { Console.WriteLine(cmd + ": no active object " + arg); return true; }
				if (cmd == "click") go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
				if (cmd == "press" || cmd == "drag") go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				if (cmd == "drag")
				{
					float dx, dy;
					if (w.Length < 4 || !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
						|| !float.TryParse(w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
					{ Console.WriteLine("drag: give NAME DX DY"); return true; }
					go.SendMessage("OnDrag", new Vector2(dx, dy), SendMessageOptions.DontRequireReceiver);
				}
				if (cmd == "release" || cmd == "drag") go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				Frames(1);
				return true;
			default:
				Console.WriteLine("unknown command: " + cmd + " (click, press, release, drag, key, frames, show, quit)");
				return true;
		}
	}
}
