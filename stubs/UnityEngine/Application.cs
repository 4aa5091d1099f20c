// Stand-in for the Unity engine's API: Application (no browser, no real quit here) and Screen (a 640x1136 portrait phone).
namespace UnityEngine
{
	public static class Application
	{
		/// Set by Quit().
		public static bool QuitRequested;

		public static void OpenURL(string url) { System.Console.WriteLine("OpenURL: " + url); }

		public static void Quit()
		{
			System.Console.WriteLine("Application.Quit");
			QuitRequested = true;
		}
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
	}
}
