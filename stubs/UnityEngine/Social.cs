// Stand-in for the Unity engine's API: Social (the Game Center sign-in service) and UnityEngine.SocialPlatforms.
// There is no Game Center here: the local user is never signed in, and every report answers false.
using System;

namespace UnityEngine
{
	public static class Social
	{
		static readonly SocialPlatforms.ILocalUser user = new SocialPlatforms.Impl.LocalUser();

		public static SocialPlatforms.ILocalUser localUser { get { return user; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.WriteLine("Social.ReportProgress " + achievementID + " " + progress + ": not signed in");
			if (callback != null) callback(false);
		}

		public static void ShowAchievementsUI() { Console.WriteLine("Social.ShowAchievementsUI: not signed in"); }
		public static void ShowLeaderboardUI() { Console.WriteLine("Social.ShowLeaderboardUI: not signed in"); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IScore { }
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		public void Authenticate(Action<bool> callback)
		{
			Console.WriteLine("Social.localUser.Authenticate: not signed in");
			if (callback != null) callback(false);
		}

		public bool authenticated { get { return false; } }
	}

	public class Score : IScore
	{
		public string userID { get; set; }
		public long value { get; set; }
		public string formattedValue { get { return value.ToString(); } }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// Present so that `using UnityEngine.SocialPlatforms.GameCenter;` compiles; nothing of it is used.
	public static class GameCenterPlatform { }
}
