// Stand-in for the Unity engine's API: Time (a fixed frame clock, advanced by PlayerLoop.Frame) and Debug (stdout).
namespace UnityEngine
{
	public static class Time
	{
		/// Fixed at 1/30 s, so runs repeat.
		public static float deltaTime { get { return 1f / 30f; } }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message); }
	}
}
