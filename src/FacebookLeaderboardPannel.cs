using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Facebook login, the friend list, app requests (invites, asking and giving lives), and the friends'
/// leaderboard of a stage on the stage panel, built from the scores ParseConnection caches.
/// A row of the board is an itemPrefab clone with the children "Name-Label" and "Score-Label" (UILabel);
/// rows go under grid. The window is this object, shown and hidden.
/// </summary>
public class FacebookLeaderboardPannel : MonoBehaviour {

	private const string LOGIN_SCOPE = "public_profile,user_friends";
	private const string PROFILE_URL_PREFIX = "https://graph.facebook.com/";
	private const string LIFE_REQUEST_DATA = "ConfirmFriendLifeRequest";
	private const string LIFE_GIFT_DATA = "GiveFriendLife";

	private static FacebookLeaderboardPannel _instance;

	public UIGrid grid;
	public GameObject itemPrefab;

	private string _myName = string.Empty;
	private bool _gotFacebookNameFlag = false;
	// Friends from Facebook and from Parse rows, id -> name. Parse rows arrive on its task thread.
	private Dictionary<string,string> _friendsNames = new Dictionary<string,string>();
	private List<string> _friendsIds = new List<string>();
	private object _friendsLock = new object();

	private bool _windowShow = false;
	private int _stage = 1;

	// Use this for initialization
	void Start () {
		_instance = this;
		gameObject.active = false;
	}

	public static FacebookLeaderboardPannel GetInstance(){
		return _instance;
	}

	public string MyName{
		get{
			return _myName;
		}
	}

	public bool GotFacebookNameFlag{
		get{
			return _gotFacebookNameFlag;
		}
	}

	/// <summary>
	/// Names of the Facebook friends: ParseConnection finds their rows by name.
	/// </summary>
	public IEnumerable<string> GetFriendsNames(){
		List<string> names = new List<string>();
		lock(_friendsLock){
			foreach(string fid in _friendsIds){
				names.Add(_friendsNames[fid]);
			}
		}
		return names;
	}

	public string GetFriendNameByFacebookId(string fid){
		if(fid.Equals(FB.UserId)){
			return _myName;
		}
		lock(_friendsLock){
			if(_friendsNames.ContainsKey(fid)){
				return _friendsNames[fid];
			}
		}
		return string.Empty;
	}

	/********login***********/
	public void NotifyLoginButtonClicked(){
		Debug.Log("FacebookLeaderboardPannel  NotifyLoginButtonClicked");
		FB.Login(LOGIN_SCOPE, LoginCallback);
	}

	void LoginCallback(FBResult result){
		if(result.Error != null || !FB.IsLoggedIn){
			Debug.Log("FacebookLeaderboardPannel  login failed  error=" + result.Error);
			return;
		}
		Debug.Log("FacebookLeaderboardPannel  login success  id=" + FB.UserId);
		FB.API("/me", Facebook.HttpMethod.GET, MeCallback);
		FB.API("/me/friends", Facebook.HttpMethod.GET, FriendsCallback);
	}

	// Once the name is known the score upload may run: the id check lets ParseConnection create or update the row.
	void MeCallback(FBResult result){
		if(result.Error != null){
			Debug.Log("FacebookLeaderboardPannel  MeCallback  error=" + result.Error);
			return;
		}
		Dictionary<string,object> me = Json.Deserialize(result.Text) as Dictionary<string,object>;
		_myName = me["name"].ToString();
		_gotFacebookNameFlag = true;
		Debug.Log("FacebookLeaderboardPannel  MeCallback  name=" + _myName);
		UserProfileImageManager.GetInstance().RequestProfileByMyID(FB.UserId);
		ParseConnection.GetInstance().CheckIfFBIDExistAtParseCloud();
	}

	// With the friends' names known, their scores can be fetched.
	void FriendsCallback(FBResult result){
		if(result.Error != null){
			Debug.Log("FacebookLeaderboardPannel  FriendsCallback  error=" + result.Error);
			return;
		}
		Dictionary<string,object> answer = Json.Deserialize(result.Text) as Dictionary<string,object>;
		List<object> data = answer["data"] as List<object>;
		lock(_friendsLock){
			_friendsNames.Clear();
			_friendsIds.Clear();
			foreach(object one in data){
				Dictionary<string,object> friend = one as Dictionary<string,object>;
				_friendsIds.Add(friend["id"].ToString());
				_friendsNames[friend["id"].ToString()] = friend["name"].ToString();
			}
		}
		Debug.Log("FacebookLeaderboardPannel  FriendsCallback  friends=" + data.Count);
		ParseConnection.GetInstance().RetrieveScoresFromServer();
	}

	/********leaderboard***********/
	/// <summary>
	/// Shows the friends' board of a stage (0: the stage chosen on the map). retrieve asks
	/// ParseConnection for fresh scores; otherwise the cached ones are shown. Its only caller
	/// passes byProgress false, so the board always lists stage scores.
	/// </summary>
	public void ShowWindow(bool byProgress, bool retrieve, int stage){
		_windowShow = true;
		gameObject.active = true;
		ConstructScoresLeaderBoard(stage > 0 ? stage : UserManager.GetInstance().Stage);
		if(retrieve){
			ParseConnection.GetInstance().RetrieveScoresFromServer();
		}
	}

	public void HideWindow(){
		_windowShow = false;
		gameObject.active = false;
	}

	/// <summary>
	/// One row per cached score line, your own merged in from the local scores, best first: the
	/// friend's name and the score.
	/// Nothing is listed while logged out.
	/// </summary>
	public void ConstructScoresLeaderBoard(int stage){
		_stage = stage;

		// Destroy everything
		int count = grid.transform.childCount;
		for (int i = 0; i < count; i++) {
			Destroy(grid.transform.GetChild(i).gameObject);
		}
		grid.transform.DetachChildren();

		ParseConnection pc = ParseConnection.GetInstance();
		if(FB.IsLoggedIn){
			pc.UpdateMyScoresToLocal();
			pc.SortByStageScore(stage);
			int rows = pc.GetFacebookFriendsScoreCount();
			for(int i = 0; i < rows; i++){
				string fid = pc.GetFacebookIdByIndex(i);
				GameObject obj = Instantiate(itemPrefab) as GameObject;
				UILabel nameLabel = (obj.transform.FindChild("Name-Label").GetComponent(typeof(UILabel))) as UILabel;
				UILabel scoreLabel = (obj.transform.FindChild("Score-Label").GetComponent(typeof(UILabel))) as UILabel;
				obj.transform.parent = grid.transform;
				obj.transform.localScale = new Vector3(1, 1, 1);
				obj.transform.localPosition = new Vector3(0, 0, 0);

				nameLabel.text = GetFriendNameByFacebookId(fid);
				scoreLabel.text = pc.GetStageScore(fid, stage).ToString() + "%";
			}
		}
		grid.Reposition();
	}

	/// <summary>
	/// Called by ParseConnection from its Update (true) or from a failed or declined fetch (false).
	/// The friends' pictures are fetched for the friend request window (MessageWindow.ShowFriendAppRequest).
	/// </summary>
	public void NotifyScoresLoaded(bool loaded){
		Debug.Log("FacebookLeaderboardPannel  NotifyScoresLoaded  loaded=" + loaded);
		if(!loaded){
			return;
		}
		ParseConnection pc = ParseConnection.GetInstance();
		int rows = pc.GetFacebookFriendsScoreCount();
		for(int i = 0; i < rows; i++){
			string fid = pc.GetFacebookIdByIndex(i);
			if(!fid.Equals(FB.UserId)){
				UserProfileImageManager.GetInstance().RequestProfileByURL(fid, PROFILE_URL_PREFIX + fid + "/picture");
			}
		}
		if(_windowShow){
			ConstructScoresLeaderBoard(_stage);
		}
	}

	/// <summary>
	/// A friend's row came from Parse (on its task thread): keep the name for the board.
	/// </summary>
	public void NotifyParseFriendLoaded(string fbId, string name){
		lock(_friendsLock){
			_friendsNames[fbId] = name;
		}
	}

	public void NotifyFriendsProfileLoaded(){
		Debug.Log("FacebookLeaderboardPannel  NotifyFriendsProfileLoaded");
	}

	public void NotifyStageFinished(int stage){
		Debug.Log("FacebookLeaderboardPannel  NotifyStageFinished  stage=" + stage);
	}

	/********app requests***********/
	public void NotifyInviteRewardButtonClick(){
		FB.AppRequest("Come and play with me!", filters: new List<object>(){"app_non_users"}, title: "Invite friends", callback: AppRequestCallback);
	}

	public void NotifyAskFruitForLifeButtonClicked(){
		FB.AppRequest("Please send me a life!", data: LIFE_REQUEST_DATA + ":" + FB.UserId, title: "Ask friends for a life", callback: AppRequestCallback);
	}

	public void GiveFriendLife(string fbId){
		FB.AppRequest("Here is a life for you!", new string[]{fbId}, data: LIFE_GIFT_DATA + ":" + FB.UserId, title: "Send a life", callback: AppRequestCallback);
	}

	void AppRequestCallback(FBResult result){
		Debug.Log("FacebookLeaderboardPannel  AppRequestCallback  text=" + result.Text + " error=" + result.Error);
	}

	/// <summary>
	/// Reads one app request, e.g. {"from":{"id":..,"name":..},"data":"ConfirmFriendLifeRequest:<id>","message":..}.
	/// A friend asking for a life gets the request window; confirming it gives that friend a life.
	/// </summary>
	public void ParseAppRequestResult(string json){
		Dictionary<string,object> request = Json.Deserialize(json) as Dictionary<string,object>;
		string[] data = request["data"].ToString().Split(':');
		Debug.Log("FacebookLeaderboardPannel  ParseAppRequestResult  data=" + request["data"]);
		if(data[0].Equals(LIFE_REQUEST_DATA)){
			Dictionary<string,object> from = request["from"] as Dictionary<string,object>;
			MessageWindow.GetInstance().ShowFriendAppRequest(data[1], from["name"].ToString(), request["message"].ToString(),
				MessageWindow.FRIEND_APP_REQUEST_TYPE_LIFE);
		}
	}
}
