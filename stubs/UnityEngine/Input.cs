// Stand-in for the Unity engine's API: Input and KeyCode. Keys come from the host: Input.PressKey(k) makes
// GetKeyDown(k) true during the next frame and GetKeyUp(k) the frame after.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static void PressKey(KeyCode key) { pressed.Add(key); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		internal static void NextFrame()
		{
			up = down;
			down = pressed;
			pressed = new HashSet<KeyCode>();
		}

		internal static void Clear() { pressed.Clear(); down.Clear(); up.Clear(); }
	}
}
