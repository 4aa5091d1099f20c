// Stands in for the Facebook Unity SDK (v5 era): FB, FBResult, FacebookDelegate and Facebook.HttpMethod, with
// the members the game calls. There is no network: it starts logged out, and FB.Login logs in as the user named
// by the environment variable FB_STANDIN_USER ("id:name"), whose friends are FB_STANDIN_FRIENDS
// ("id:name,id:name", may be empty). Without FB_STANDIN_USER the login fails (the callback gets an error and
// IsLoggedIn stays false). FB.API answers "/me" and "/me/friends" from these settings; app requests and invites
// are recorded in SentAppRequests and answered with a result text; nothing is sent. Callbacks are called at once.
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET }
}

public delegate void FacebookDelegate(FBResult result);

public static class FB
{
	static bool _isLoggedIn;
	static string _userId = "";
	static string _userName = "";
	static List<string[]> _friends = new List<string[]>();
	static int _requestCount;

	/// Every app request or invite asked for, as the JSON text of its message, to, filters, data and title.
	public static readonly List<string> SentAppRequests = new List<string>();

	public static bool IsLoggedIn { get { return _isLoggedIn; } }
	public static string UserId { get { return _userId; } }

	public static void Login(string scope, FacebookDelegate callback = null)
	{
		string user = Environment.GetEnvironmentVariable("FB_STANDIN_USER");
		if (string.IsNullOrEmpty(user) || user.IndexOf(':') <= 0)
		{
			Debug.Log("Facebook stand-in: login failed (FB_STANDIN_USER is not set as id:name)");
			if (callback != null) callback(new FBResult("", "Login failed: no Facebook user set up (FB_STANDIN_USER)"));
			return;
		}
		_userId = user.Substring(0, user.IndexOf(':'));
		_userName = user.Substring(user.IndexOf(':') + 1);
		_friends = new List<string[]>();
		string friends = Environment.GetEnvironmentVariable("FB_STANDIN_FRIENDS");
		if (!string.IsNullOrEmpty(friends))
		{
			foreach (string one in friends.Split(','))
			{
				int i = one.IndexOf(':');
				if (i > 0) _friends.Add(new string[] { one.Substring(0, i).Trim(), one.Substring(i + 1) });
			}
		}
		_isLoggedIn = true;
		Debug.Log("Facebook stand-in: logged in as " + _userId + " (" + _userName + ") with " + _friends.Count + " friends");
		Dictionary<string, object> answer = new Dictionary<string, object>();
		answer["user_id"] = _userId;
		answer["is_logged_in"] = true;
		if (callback != null) callback(new FBResult(Json.Serialize(answer), null));
	}

	public static void Logout()
	{
		_isLoggedIn = false;
		_userId = "";
		_userName = "";
		_friends = new List<string[]>();
		Debug.Log("Facebook stand-in: logged out");
	}

	/// Answers "/me" ({"id","name"}) and "/me/friends" ({"data":[{"id","name"}...]}).
	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null)
	{
		FBResult result;
		if (!_isLoggedIn)
		{
			result = new FBResult("", "Not logged in");
		}
		else if (query == "/me")
		{
			result = new FBResult(Json.Serialize(Person(_userId, _userName)), null);
		}
		else if (query == "/me/friends")
		{
			List<object> data = new List<object>();
			foreach (string[] f in _friends) data.Add(Person(f[0], f[1]));
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["data"] = data;
			result = new FBResult(Json.Serialize(answer), null);
		}
		else
		{
			result = new FBResult("", "Facebook stand-in: no answer for " + query);
		}
		Debug.Log("Facebook stand-in: API " + method + " " + query + (result.Error != null ? " -> error: " + result.Error : ""));
		if (callback != null) callback(result);
	}

	/// Records the request and answers {"request":"<id>","to":[...]}; with no `to` the friend selector is taken
	/// to pick every friend of the setting.
	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		if (!_isLoggedIn)
		{
			Debug.Log("Facebook stand-in: app request refused (not logged in)");
			if (callback != null) callback(new FBResult("", "Not logged in"));
			return;
		}
		List<object> recipients = new List<object>();
		if (to != null)
		{
			foreach (string id in to) recipients.Add(id);
		}
		else
		{
			foreach (string[] f in _friends) recipients.Add(f[0]);
		}
		Dictionary<string, object> record = new Dictionary<string, object>();
		record["message"] = message;
		record["to"] = recipients;
		record["filters"] = filters;
		record["data"] = data;
		record["title"] = title;
		SentAppRequests.Add(Json.Serialize(record));
		_requestCount++;
		Debug.Log("Facebook stand-in: app request \"" + title + "\" to " + recipients.Count + " friends, data=" + data + " (nothing sent)");
		Dictionary<string, object> answer = new Dictionary<string, object>();
		answer["request"] = "standin-request-" + _requestCount;
		answer["to"] = recipients;
		if (callback != null) callback(new FBResult(Json.Serialize(answer), null));
	}

	static Dictionary<string, object> Person(string id, string name)
	{
		Dictionary<string, object> p = new Dictionary<string, object>();
		p["id"] = id;
		p["name"] = name;
		return p;
	}
}
