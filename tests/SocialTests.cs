// Jobs F1-F8 (Facebook, friend requests, the friends' board over Parse, profile pictures, Game Center,
// cross-promotion and store links), driven through the host's scene and commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Parse;
using UnityEngine;
using Xunit;

public class SocialTests
{
	// ---- helpers ----

	/// Runs the body with the Facebook stand-in's user (and friends) set, starting logged out; clears both after.
	internal static void AsFacebookUser(string user, string friends, Action body)
	{
		// Logging out first means each body starts logged out, whatever login a previous test left
		// behind.
		FB.Logout();
		// The user value is an "id:name" pair and friends is a comma-separated list of such pairs:
		// "1001:Alice" gives the id shown in settings and the name stored as MyName, and the
		// friends list becomes the "to" ids of a request. A null user makes the login fail, as in
		// the splash test below.
		Environment.SetEnvironmentVariable("FB_STANDIN_USER", user);
		Environment.SetEnvironmentVariable("FB_STANDIN_FRIENDS", friends);
		try { body(); }
		finally
		{
			// The reset sits in finally, so a failing assertion in the body cannot leak its user
			// or friends into later tests.
			Environment.SetEnvironmentVariable("FB_STANDIN_USER", null);
			Environment.SetEnvironmentVariable("FB_STANDIN_FRIENDS", null);
			FB.Logout();
		}
	}

	/// Parse continuations run on the thread pool and only raise ParseConnection's flags: run frames until done.
	static void FramesUntil(Func<bool> done)
	{
		// Polling is capped at five seconds. Each pass sleeps 5 ms so that thread-pool
		// continuations can run, then advances one frame so that main-thread code can react to the
		// flags they raised.
		Stopwatch clock = Stopwatch.StartNew();
		while (!done() && clock.ElapsedMilliseconds < 5000)
		{
			Thread.Sleep(5);
			Play.Fast(1);
		}
		// This checks done() once more after the loop, so a timeout fails the test here instead of
		// letting it go on with stale state.
		Assert.True(done(), "timed out waiting for ParseConnection");
	}

	static string LastRequest()
	{
		// The NotEmpty guard turns an empty list into a test failure rather than an index
		// exception. The result is the most recently sent request, which callers search for JSON
		// fragments.
		Assert.NotEmpty(FB.SentAppRequests);
		return FB.SentAppRequests[FB.SentAppRequests.Count - 1];
	}

	/// <summary>
	/// Rows are read in the grid's child order, which is its display order, as [name, score] pairs.
	/// Passing a null scoreChild gives a null second entry, and every row must have a nameChild
	/// child.
	/// </summary>
	static List<string[]> Rows(string gridPath, string nameChild, string scoreChild)
	{
		List<string[]> rows = new List<string[]>();
		foreach (Transform row in Play.Find(gridPath).transform)
		{
			UILabel name = row.Find(nameChild).GetComponent(typeof(UILabel)) as UILabel;
			UILabel score = scoreChild == null ? null : row.Find(scoreChild).GetComponent(typeof(UILabel)) as UILabel;
			rows.Add(new[] { name.text, score == null ? null : score.text });
		}
		return rows;
	}

	// ---- F1. Facebook login / logout ----

	[Fact]
	public void F1_TheSettingsConnectButtonLogsInAndOutAndTheNameLabelFollows()
	{
		// While logged out, the name label reads "Guest" and the button reads "Connect". Each
		// click on the button toggles the login, and both labels follow after one frame, with the
		// label showing the id rather than the name.
		Play.Launch();
		Play.OpenMap();
		AsFacebookUser("1001:Alice", "", () =>
		{
			Play.Click("SettingsButton");
			Play.Fast(15);
			Assert.Equal("Guest", Play.Label("SettingWindow(Clone)/FacebookName"));
			Assert.Equal("Connect", Play.Label("FacebookButton/_textLabel"));
			Play.Click("SettingWindow(Clone)/FacebookButton");
			Play.Fast(1);
			Assert.True(FB.IsLoggedIn);
			Assert.Equal("Facebook ID: \n1001", Play.Label("SettingWindow(Clone)/FacebookName"));
			Assert.Equal("Disconnect", Play.Label("FacebookButton/_textLabel"));
			Play.Click("SettingWindow(Clone)/FacebookButton");
			Play.Fast(1);
			Assert.False(FB.IsLoggedIn);
			Assert.Equal("Guest", Play.Label("SettingWindow(Clone)/FacebookName"));
			Assert.Equal("Connect", Play.Label("FacebookButton/_textLabel"));
			Play.NoErrors();
		});
	}

	/// <summary>
	/// With a null user the login fails and the view stays at 0, the splash. With a user, the first
	/// click only logs in and the view is still 0; only the second click opens the map (view 1).
	/// </summary>
	[Fact]
	public void F1_PlayAsFacebookLogsInFirstAndThenOpensTheMapAndAFailedLoginStaysOnTheSplash()
	{
		Play.Launch();
		AsFacebookUser(null, null, () =>
		{
			Play.Click("PlayAsFacebookButton");
			Assert.False(FB.IsLoggedIn);
			Assert.Equal(0, UIManager.GetInstance().CurrentView());
		});
		AsFacebookUser("1001:Alice", "2002:Bob", () =>
		{
			Play.Click("PlayAsFacebookButton");
			Assert.True(FB.IsLoggedIn);
			Assert.Equal("Alice", FacebookLeaderboardPannel.GetInstance().MyName);
			Assert.Equal(0, UIManager.GetInstance().CurrentView());
			Play.Click("PlayAsFacebookButton");
			Assert.Equal(1, UIManager.GetInstance().CurrentView());
			Play.Fast(10);
			Play.NoErrors();
		});
	}

	// ---- F2. Invite friends ----

	[Fact]
	public void F2_InviteLogsInWhenLoggedOutThenSendsTheInvite()
	{
		// While logged out, the invite button shows the reward sprite and its first click only
		// logs in, so the sent count is unchanged. One frame later the sprite has switched, and
		// the second click sends one request titled "Invite friends" and filtered to
		// app_non_users.
		Play.Launch();
		Play.OpenMap();
		AsFacebookUser("1001:Alice", "2002:Bob", () =>
		{
			Play.Fast(1);
			Assert.Equal("FacebookConnectRewardButton", Play.Sprite("InviteButton"));
			int sent = FB.SentAppRequests.Count;
			Play.Click("InviteButton");
			Assert.True(FB.IsLoggedIn);
			Assert.Equal(sent, FB.SentAppRequests.Count);
			Play.Fast(1);
			Assert.Equal("FacebookConnectInviteButton", Play.Sprite("InviteButton"));
			Play.Click("InviteButton");
			Assert.Equal(sent + 1, FB.SentAppRequests.Count);
			Assert.Contains("\"title\":\"Invite friends\"", LastRequest());
			Assert.Contains("app_non_users", LastRequest());
			Play.NoErrors();
		});
	}

	// ---- F3. Ask friends for lives / friend requests ----

	[Fact]
	public void F3_AskingFriendsForALifeSendsALifeRequestToThem()
	{
		// The two splash clicks log in and then open the map. The ask button sends a single
		// request to every friend at once, and its data carries the sender's id 1001.
		Play.Launch();
		AsFacebookUser("1001:Alice", "2002:Bob,2003:Carol", () =>
		{
			Play.Click("PlayAsFacebookButton");
			Play.Click("PlayAsFacebookButton");
			Play.Click("LifeButton");
			Play.Fast(15);
			Play.Click("LifeWindow(Clone)/AskFriendButton");
			string request = LastRequest();
			Assert.Contains("\"data\":\"ConfirmFriendLifeRequest:1001\"", request);
			Assert.Contains("\"to\":[\"2002\",\"2003\"]", request);
			Play.NoErrors();
		});
	}

	[Fact]
	public void F3_AFriendsLifeRequestShowsTheRequestWindowAndConfirmingSendsALife()
	{
		// The request window shows the friend's name and message. Confirming sends a life back to
		// that one friend, tagged with the sender's id, and closing removes the window; the
		// message window then opens and closes the same way.
		Play.Launch();
		AsFacebookUser("1001:Alice", "100000000000002:Demo Friend", () =>
		{
			Play.Click("PlayAsFacebookButton");
			Play.Click("PlayAsFacebookButton");
			Play.Click("FacebookRequestButton");
			Play.Fast(15);
			Assert.Equal("Demo Friend", Play.Label("FriendRequestWindow(Clone)/FriendName-Label"));
			Assert.Equal("Have fun and play with me!", Play.Label("FriendRequestWindow(Clone)/Message-Label"));
			Play.Click("FriendRequestWindow(Clone)/ConfirmButton");
			string gift = LastRequest();
			Assert.Contains("\"to\":[\"100000000000002\"]", gift);
			Assert.Contains("\"data\":\"GiveFriendLife:1001\"", gift);
			Play.Click("FriendRequestWindow(Clone)/CloseButton");
			Play.Fast(1);
			Assert.Null(Play.Find("FriendRequestWindow(Clone)"));

			Play.Click("MessageButton");
			Play.Fast(15);
			Assert.NotNull(Play.Find("FacebookMessageWindow(Clone)"));
			Play.Click("FacebookMessageWindow(Clone)/CloseButton");
			Play.Fast(1);
			Assert.Null(Play.Find("FacebookMessageWindow(Clone)"));
			Play.NoErrors();
		});
	}

	// ---- F4. Friends' board and score sync through Parse ----

	/// The score table's name, read from ParseConnection's own (private) constant.
	static readonly string ScoreTable = (string)typeof(ParseConnection).GetField("PARSE_SCORE_TABLE_NAME", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

	/// <summary>
	/// The row's level1 is the stage-1 percent that the friends' board shows. level2 is set to 0,
	/// and Wait blocks until the save finishes, so the row exists before the login queries the
	/// table.
	/// </summary>
	internal static void SaveFriendRow(string id, string name, int level1)
	{
		ParseObject row = new ParseObject(ScoreTable);
		row["facebookId"] = id;
		row["fName"] = name;
		row["level1"] = level1;
		row["level2"] = 0;
		row.SaveAsync().Wait();
	}

	/// <summary>
	/// Stranger (2009) has the best score but is not in Alice's friends, so the board must drop
	/// that row and list only Carol 95, Bob 80 and Alice's own 60. The local score of 60 is set
	/// before login, so the login's upload carries it.
	/// </summary>
	[Fact]
	public void F4_LoginUploadsMyScoresAndTheStagePanelListsFriendsBestFirst()
	{
		Play.Launch();
		ParseStore.Clear();
		SaveFriendRow("2002", "Bob", 80);
		SaveFriendRow("2003", "Carol", 95);
		SaveFriendRow("2009", "Stranger", 99);
		StageManager.SetStageScore(1, 60);
		AsFacebookUser("1001:Alice", "2002:Bob,2003:Carol", () =>
		{
			Play.Click("PlayAsFacebookButton");
			// Both PlayerPrefs records are written once the upload has finished, so waiting for
			// them orders the server query after it.
			FramesUntil(() => PlayerPrefs.GetString("ParseObjectIdRecord", "") != ""
				&& PlayerPrefs.GetString("LocalScoresRecord", "") != "");
			Play.Fast(1);

			// My row was created on the server with my name and scores.
			ParseObject mine = ParseObject.GetQuery(ScoreTable).WhereEqualTo("facebookId", "1001").FirstAsync().Result;
			// The stored object id must be the id of the row the server holds for 1001.
			Assert.Equal(PlayerPrefs.GetString("ParseObjectIdRecord", ""), mine.ObjectId);
			Assert.Equal("Alice", mine.Get<string>("fName"));
			Assert.Equal(60, mine.Get<int>("level1"));
			// The upload time is recorded in PlayerPrefs, and the one-minute bound shows it was
			// stamped by this login.
			DateTime uploaded = DateTime.Parse(PlayerPrefs.GetString("ParseLastUpdateDatetimeRecord", ""));
			Assert.True((DateTime.Now - uploaded).TotalMinutes < 1);

			Play.Click("PlayAsFacebookButton");
			Play.Click("Stage1");
			Play.Fast(20);
			List<string[]> rows = Rows("FriendsBoard/grid", "Name-Label", "Score-Label");
			Assert.Equal(3, rows.Count);
			Assert.Equal(new[] { "Carol", "95%" }, rows[0]);
			Assert.Equal(new[] { "Bob", "80%" }, rows[1]);
			Assert.Equal(new[] { "Alice", "60%" }, rows[2]);

			// A better score shows at once; the upload waits out its ten minutes.
			string log = Play.Output(() => StageManager.SetStageScore(1, 90));
			// Play.Output captures the log written during the call. The new 90 moves Alice above
			// Bob on the board at once, while the server row still holds 60.
			Assert.Contains("UpdateLocalScoreToServer   declined by time control", log);
			Play.Fast(1);
			rows = Rows("FriendsBoard/grid", "Name-Label", "Score-Label");
			Assert.Equal(new[] { "Carol", "95%" }, rows[0]);
			Assert.Equal(new[] { "Alice", "90%" }, rows[1]);
			Assert.Equal(60, ParseObject.GetQuery(ScoreTable).WhereEqualTo("facebookId", "1001").FirstAsync().Result.Get<int>("level1"));
			Play.NoErrors();
		});
		// The store is cleared again so later tests do not see these rows.
		ParseStore.Clear();
	}

	// ---- F5. Friend profile pictures: FriendBoardTests ----

	// ---- F6. Game Center ----

	[Fact]
	public void F6_TheGameCenterButtonSignsInFirstAndShowsNoBoardWhileNotSignedIn()
	{
		// The launch log shows the authentication handler running. The click asks to authenticate
		// instead of showing the leaderboard, and the view stays on the map.
		string start = Play.Output(() => Play.Launch());
		Assert.Contains("*** HandleAuthenticated", start);
		Play.OpenMap();
		string click = Play.Output(() => Play.Click("GameCenterButton"));
		Assert.Contains("Social.localUser.Authenticate", click);
		Assert.DoesNotContain("ShowLeaderboardUI", click);
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		Play.NoErrors();
	}

	// ---- F7. "Global leaderboard" (cross-promotion) ----

	[Fact]
	public void F7_TheGlobalBoardListsSevenRowsAndAnAppRowOpensItsStorePage()
	{
		// The button opens view 9, whose grid holds seven rows. Row 2 opens a store page, and row
		// 1 opens no URL.
		Play.Launch();
		Play.OpenMap();
		Play.Click("GlobalScoresButton");
		Assert.Equal(9, UIManager.GetInstance().CurrentView());
		Assert.Equal(7, Rows("GlobalBoard/grid", "Name-Label", "Price-Label").Count);

		string open = Play.Output(() => Play.Click("AppRow(Clone)#2"));
		Assert.Contains("viewSoftware?id=HEX_MAZE_APP_ID", open);
		// The loading row has no app.
		Assert.DoesNotContain("OpenURL", Play.Output(() => Play.Click("AppRow(Clone)#1")));

		Play.Click("BoardBackButton");
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		Play.Click("GlobalScoresButton");
		Play.Fast(1);
		// Reopening the board still gives seven rows, so showing it again does not add rows. A
		// null score child reads the names only.
		Assert.Equal(7, Rows("GlobalBoard/grid", "Name-Label", null).Count);
		Play.NoErrors();
	}

	// ---- F8. More apps and rating ----

	[Fact]
	public void F8_MoreAppsAndRateOpenTheirStoreLinksAndAnEmptyAppIdIsIgnored()
	{
		Play.Launch();
		Play.OpenMap();
		Play.Click("MoreAppButton");
		Assert.Equal(10, UIManager.GetInstance().CurrentView());
		Assert.Contains("viewSoftware?id=100000001", Play.Output(() => Play.Click("App")));
		Assert.DoesNotContain("OpenURL", Play.Output(() => Play.Click("EmptyApp")));
		Play.Click("AppsBackButton");
		Assert.Equal(1, UIManager.GetInstance().CurrentView());

		Assert.Contains("OpenURL: market://", Play.Output(() => Play.Click("RateButton")));
		Play.NoErrors();
	}
}
