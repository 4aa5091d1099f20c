// The friends' board kept for the next launch (F4), and failed profile-picture downloads (F5).
using System.Diagnostics;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

public class FriendBoardTests
{
	// Bob, Carol and 98 more friends (a full board, whose text takes its time to be made) have rows on the server.
	static readonly string Friends = "2002:Bob,2003:Carol," + string.Join(",", Enumerable.Range(1, 98).Select(i => (5000 + i) + ":Player" + i));

	/// Alice logs in with Play as Facebook, which reads her friends' scores in the background while
	/// ParseConnection's Update, frame after frame, picks up what the read leaves.
	static void LogInAndLoadTheBoard()
	{
		Play.Launch();
		ParseStore.Clear();
		SocialTests.SaveFriendRow("2002", "Bob", 80);
		SocialTests.SaveFriendRow("2003", "Carol", 95);
		for (int i = 1; i <= 98; i++) SocialTests.SaveFriendRow("" + (5000 + i), "Player" + i, 0);
		// The host's tap without its paced frame: Update runs on at once, as the read goes on.
		Play.Find("PlayAsFacebookButton").SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		Stopwatch clock = Stopwatch.StartNew();
		while (PlayerPrefs.GetString("ParseLastRetrieveDatetimeRecord", "") == "" && clock.ElapsedMilliseconds < 5000) PlayerLoop.Frame();
		Play.Fast(5);
	}

	[Fact]
	public void F4_TheFriendsBoardIsKeptForTheNextLaunch()
	{
		SocialTests.AsFacebookUser("1001:Alice", Friends, () =>
		{
			LogInAndLoadTheBoard();
			// A new launch within ten minutes reads no scores from the server: the stage panel shows the kept board,
			// with the player's own best score.
			FB.Logout();
			StageManager.SetStageScore(1, 90);
			Play.Restart();
			Play.Click("PlayAsFacebookButton");
			Play.Click("PlayAsFacebookButton");
			Play.Click("Stage1");
			Play.Fast(20);
			string[] names = Play.Find("FriendsBoard/grid").transform.Cast<Transform>()
				.Select(row => ((UILabel)row.Find("Name-Label").GetComponent(typeof(UILabel))).text).ToArray();
			Assert.Equal(new[] { "Carol", "Alice", "Bob" }, names.Take(3));
			Play.NoErrors();
		});
		ParseStore.Clear();
	}

	[Fact]
	public void F5_AFailedPictureDownloadStoresNoPicture()
	{
		SocialTests.AsFacebookUser("1001:Alice", Friends, () =>
		{
			string log = Play.Output(LogInAndLoadTheBoard);
			Assert.Contains("www error == no network: graph.facebook.com", log);
			Assert.Equal("", PlayerPrefs.GetString("UserProfileImageRecordPre-me", ""));
			Assert.Equal("", PlayerPrefs.GetString("UserProfileImageRecordPre-2002", ""));
			Play.NoErrors();
		});
		ParseStore.Clear();
	}
}
