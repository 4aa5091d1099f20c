/*
 * Keeps the player's Facebook friends' per-stage scores, a Parse object id and two sync timestamps
 * in PlayerPrefs, and syncs them with a Parse table. Start loads every stored value.
 * CheckIfFBIDExistAtParseCloud must return before UpdateLocalScoreToServer will upload, and each
 * upload or retrieve is refused until ten minutes have passed since the last successful one. Parse
 * continuations only set fields and pending flags; Update then does the PlayerPrefs writes and
 * panel notifications on Unity's main thread. Each score row is a dictionary with facebookId and
 * keys level1 to level180, whose values may be numbers or strings, so readers parse them via
 * ToString.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Parse;
using System;

public class ParseConnection : MonoBehaviour {

	//远程表信息
	private const string PARSE_SCORE_TABLE_NAME = "ClansDefenseScores";
	/// <summary>
	/// Upper bound on the friend rows one retrieve query returns.
	/// </summary>
	private const int RECORD_NUM = 100;
	/// <summary>
	/// Number of stage columns, named level1 to level180, written to and read from each row.
	/// </summary>
	private const int STAGE_DATA_NUM = 180;

	//本地存储标示符
	private const string PARSE_LAST_UPDATE_DATETIME_RECORD = "ParseLastUpdateDatetimeRecord";
	private const string PARSE_LAST_RETRIEVE_DATETIME_RECORD = "ParseLastRetrieveDatetimeRecord";
	private const string PARSE_OBJECT_ID_RECORD = "ParseObjectIdRecord";
	private const string SCORES_RECORD_NUM  = "LocalScoresRecordNum";
	private const string SCORES_RECORD = "LocalScoresRecord";

	//控制刷新的时间间隔控制
	private const int PARSE_UPDATE_TIMEGAP_CONTROL = 10;
	/// <summary>
	/// Same gate for retrieves, measured from _lastRetrieveTime.
	/// </summary>
	private const int PARSE_RETRIEVE_TIMEGAP_CONTROL = 10;

	/// <summary>
	/// Set in Start, so GetInstance returns null until this component has started.
	/// </summary>
	private static ParseConnection _instance;

	//本地数据
	private DateTime _lastUpdateTime;
	private DateTime _lastRetrieveTime;
	private string _parseObjectId;
	private int _scoresRecordNum;
	/// <summary>
	/// Last JSON text read from or written to PlayerPrefs; the queries below use friendsScore, not
	/// this string.
	/// </summary>
	private string _scoresJsonTxt;
	//运行时数据
	private List<System.Object> friendsScore;

	/********异步操作标记对***********/
	//整体任务锁
	private bool _pendingRetrieveOperation;
	private bool _pendingSaveScoresJsonTxt;
	/// <summary>
	/// JSON built by a retrieve continuation and written by Update once _pendingSaveScoresJsonTxt
	/// is seen.
	/// </summary>
	private string _pendingSaveScoresJsonString;
	private bool _pendingSaveUpdateTime;
	private bool _pendingSaveRetrieveTime; 
	//分解任务
	private bool _pendingScoresLoaded;
	private bool _pendingSetParseObjectId;
	/// <summary>
	/// Becomes true once the existence check returns with a result or a fault; until then
	/// UpdateLocalScoreToServer does nothing.
	/// </summary>
	private bool _checkFBIDExistFlag;
	private bool _pendingUploadScoreToServer;
	/********异步操作标记对***********/

	// Use this for initialization
	void Start () {
		_instance = this;
		GetUpdateTime();
		GetRetrieveTime();
		GetParseObjectId();
		GetScoresJsonTxt();
	}

	// Update is called once per frame
	void Update () {
		// Each pending flag is cleared before its work runs, so it is handled once per time it is
		// set.
		if(_pendingSaveUpdateTime){
			_pendingSaveUpdateTime = false;
			SaveUpdateTime();
		}
		if(_pendingSaveRetrieveTime){
			_pendingSaveRetrieveTime = false;
			SaveRetrieveTime();
		}
		if(_pendingSetParseObjectId){
			_pendingSetParseObjectId = false;
			SetParseObjectId();
		}
		// The JSON is saved before _pendingScoresLoaded merges the player's own scores, so the
		// stored text holds only server rows, and GetScoresJsonTxt merges own scores again when it
		// loads.
		if(_pendingSaveScoresJsonTxt){
			_pendingSaveScoresJsonTxt = false;
			SaveScoresJsonTxt(_pendingSaveScoresJsonString);
		}
		// Own scores are merged before the panel hears that loading succeeded, so its queries
		// already see the player's row.
		if(_pendingScoresLoaded){
			_pendingScoresLoaded = false;
			UpdateMyScoresToLocal();
			FacebookLeaderboardPannel.GetInstance().NotifyScoresLoaded(true);
		}
		if(_pendingUploadScoreToServer){
			_pendingUploadScoreToServer = false;
			UpdateLocalScoreToServer();
		}	
	}

	public static ParseConnection GetInstance(){
		return _instance;
	}

	/// <summary>
	/// Resetting both times to the default lets the next upload and retrieve pass the ten-minute
	/// gate at once, and the empty object id makes the next upload create a new Parse object.
	/// </summary>
	public void ClearPlayerRecord(){
		Debug.Log("ParseConnection  clear all records!");
		SaveScoresJsonTxt(string.Empty);
		_lastUpdateTime = new DateTime(2000,1,1,1,1,1); 
		PlayerPrefs.SetString(PARSE_LAST_UPDATE_DATETIME_RECORD,_lastUpdateTime.ToString());
		_lastRetrieveTime = new DateTime(2000,1,1,1,1,1); 
		PlayerPrefs.SetString(PARSE_LAST_RETRIEVE_DATETIME_RECORD,_lastRetrieveTime.ToString());
		PlayerPrefs.SetString(PARSE_OBJECT_ID_RECORD,string.Empty);
		PlayerPrefs.SetString("PlayerProfileRecord", string.Empty);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Rebuilds friendsScore from the stored JSON; empty storage leaves it null, which every query
	/// below treats as no data.
	/// </summary>
	string GetScoresJsonTxt(){
		Debug.Log("GetScoresJsonTxt   enter");
		_scoresJsonTxt = PlayerPrefs.GetString(SCORES_RECORD,string.Empty);
		if(_scoresJsonTxt.Equals(string.Empty)){
			Debug.Log("GetScoresJsonTxt   No scores record");
			friendsScore = null;
		}else{
			friendsScore = Json.Deserialize(_scoresJsonTxt) as List<System.Object>;
			Debug.Log("GetScoresJsonTxt   _scoresJsonTxt.=" + _scoresJsonTxt);
			UpdateMyScoresToLocal();
		}
		return _scoresJsonTxt;
	}

	public bool HaveScores(){
		if(friendsScore == null){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Empty text clears the stored scores; friendsScore is not touched here.
	/// </summary>
	void SaveScoresJsonTxt(string txt){
		Debug.Log("SaveScoresJsonTxt  enter");
		_scoresJsonTxt = txt;		
		PlayerPrefs.SetString(SCORES_RECORD,_scoresJsonTxt);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Runs only after a successful upload, so a failed upload keeps the old time and can be
	/// retried without waiting.
	/// </summary>
	void SaveUpdateTime(){
		Debug.Log("SaveUpdateTime  enter");
		_lastUpdateTime = DateTime.Now;
		PlayerPrefs.SetString(PARSE_LAST_UPDATE_DATETIME_RECORD,_lastUpdateTime.ToString());
		PlayerPrefs.Save();
	}
	void SaveRetrieveTime(){
		Debug.Log("SaveRetrieveTime  enter");
		_lastRetrieveTime = DateTime.Now;
		PlayerPrefs.SetString(PARSE_LAST_RETRIEVE_DATETIME_RECORD,_lastRetrieveTime.ToString());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// A missing, empty or unparsable value falls back to 2000-01-01 01:01:01, far enough back to
	/// pass the time gate.
	/// </summary>
	DateTime GetUpdateTime(){
		string str = PlayerPrefs.GetString(PARSE_LAST_UPDATE_DATETIME_RECORD,null);
		if(str == null || str.Equals(string.Empty)){
			_lastUpdateTime = new DateTime(2000,1,1,1,1,1); 
			Debug.Log("ParseConnection  GetUpdateTime  default   last update time=" + _lastUpdateTime.ToString());
	        return _lastUpdateTime;
		}
		try{
			_lastUpdateTime = DateTime.Parse(str);
		}
		catch(Exception){
			_lastUpdateTime = new DateTime(2000,1,1,1,1,1);
		}
		Debug.Log("ParseConnection  GetUpdateTime  leave  last update time="+_lastUpdateTime.ToString());
        return _lastUpdateTime;
	}

	/// <summary>
	/// Same fallback as GetUpdateTime, for the retrieve timestamp.
	/// </summary>
	DateTime GetRetrieveTime(){
		string str = PlayerPrefs.GetString(PARSE_LAST_RETRIEVE_DATETIME_RECORD,null);
		if(str == null || str.Equals(string.Empty)){
			_lastRetrieveTime = new DateTime(2000,1,1,1,1,1); 
			Debug.Log("ParseConnection  GetRetrieveTime  default   last retrieve time=" + _lastRetrieveTime.ToString());
	        return _lastRetrieveTime;
		}
		try{
			_lastRetrieveTime = DateTime.Parse(str);
		}
		catch(Exception){
			_lastRetrieveTime = new DateTime(2000,1,1,1,1,1);
		}
		Debug.Log("ParseConnection  GetRetrieveTime  leave  last retrieve time="+_lastRetrieveTime.ToString());
        return _lastRetrieveTime;
	}

	/// <summary>
	/// Empty means no Parse object is known for this player, which makes the next upload create
	/// one.
	/// </summary>
	string GetParseObjectId(){
		string str = PlayerPrefs.GetString(PARSE_OBJECT_ID_RECORD,null);
		if(str == null || str.Equals(string.Empty)){
			_parseObjectId = string.Empty; 
			Debug.Log("ParseConnection  GetParseObjectId  default   ");
	        return _parseObjectId;
		}
		_parseObjectId = str; 
		Debug.Log("ParseConnection  GetRetrieveTime  leave  _parseObjectId=" + _parseObjectId);
		return _parseObjectId;
	}

	/// <summary>
	/// Persists the id that a continuation stored in _parseObjectId.
	/// </summary>
	void SetParseObjectId(){
		Debug.Log("SetParseObjectId  enter");
		PlayerPrefs.SetString(PARSE_OBJECT_ID_RECORD,_parseObjectId);
		PlayerPrefs.Save();
	}
	public void TestUploadDataToServer(){
		//用updatelocalscore替代
	}
	/// <summary>
	/// Looks up the row whose facebookId is FB.UserId. On success its object id is adopted and
	/// saved later by Update; on a fault the stored id is kept. Both paths set _checkFBIDExistFlag
	/// and schedule an upload, while a cancel leaves uploads blocked.
	/// </summary>
	public void CheckIfFBIDExistAtParseCloud(){
		Debug.Log("CheckIfFBIDExist   entered  -------");
		ParseQuery<ParseObject> query = ParseObject.GetQuery(PARSE_SCORE_TABLE_NAME).WhereEqualTo("facebookId", FB.UserId); 
		query.FirstAsync().ContinueWith(t => {
				
				if(t.IsCanceled) {
					Debug.Log("CheckIfFBIDExist   IsCanceled");
					
				} else if(t.IsFaulted) {
					Debug.Log("CheckIfFBIDExist   IsFaulted  exception=");
					//这种情况表明系统初始化
					_checkFBIDExistFlag = true;
					_pendingUploadScoreToServer = true;
				} else {
					ParseObject returnObject = t.Result;
					//这种情况表明该FBID对应的记录已经存在
					_parseObjectId = returnObject.ObjectId;
					_pendingSetParseObjectId = true;
					Debug.Log("CheckIfFBIDExist   successfully id=" + returnObject.ObjectId);
					_checkFBIDExistFlag = true;
					_pendingUploadScoreToServer = true;
				}
			});
	}
	/// <summary>
	/// Guards run in order: logged in, name known, existence check done, then the time gate.
	/// Example: last upload at 12:00 and a call at 12:07 give 7 minutes, below 10, so it is
	/// declined; at 12:10 the gap is 10 and it sends.
	/// </summary>
	public void UpdateLocalScoreToServer(){
		if(!FB.IsLoggedIn){
			return;
		}
		// Accepts the server certificate only when the platform reports no policy errors;
		// ServicePointManager is process-wide, so this replaces any callback set before.
		System.Net.ServicePointManager.ServerCertificateValidationCallback = 
			(obj,X509certificate,chain,errors) => 
		{
			Debug.Log("UpdateLocalScoreToServer   server certificate validete");
			return errors == System.Net.Security.SslPolicyErrors.None;
		};
		if(FacebookLeaderboardPannel.GetInstance().GotFacebookNameFlag == false){
			return;
		}
		if(_checkFBIDExistFlag == false){
			return;
		}
		DateTime timeStamp = DateTime.Now;
		System.TimeSpan ts = timeStamp.Subtract(_lastUpdateTime);
		double timeGap = ts.TotalMinutes;
		if(timeGap >= PARSE_UPDATE_TIMEGAP_CONTROL){
			// With no known id a new object is saved, and on success its server-assigned ObjectId
			// is kept and persisted for later updates.
			if(_parseObjectId.Equals(string.Empty)){
				Debug.Log("UpdateLocalScoreToServer  new object  to server");
				ParseObject gameScore = new ParseObject(PARSE_SCORE_TABLE_NAME);
				gameScore["facebookId"] = FB.UserId;	
				gameScore["fName"] = FacebookLeaderboardPannel.GetInstance().MyName;	
				for(int i = 0 ; i < STAGE_DATA_NUM ; i ++){
					// Columns level1 to level180 take StageManager.StageScore for stages 1 to 180.
					gameScore["level"+ (i + 1).ToString()] = StageManager.StageScore(i + 1);
				}
				gameScore.SaveAsync().ContinueWith(task=>{
						Debug.Log("UpdateLocalScoreToServer  new object  returned");
						if (task.IsCanceled) {
							Debug.Log("UpdateLocalScoreToServer   IsCanceled");
							
						} else if (task.IsFaulted) {
							Debug.Log("UpdateLocalScoreToServer   IsFaulted  exception=" + task.Exception);
						} else {
							Debug.Log("UpdateLocalScoreToServer   successfully  gamescore=" + gameScore.ToString() );
							_parseObjectId = gameScore.ObjectId;
							_pendingSetParseObjectId = true;
							_pendingSaveUpdateTime = true;
						}
					});
			}else{
				Debug.Log("UpdateLocalScoreToServer    1212 object  to server");
				ParseObject gameScore1 = new ParseObject(PARSE_SCORE_TABLE_NAME);
				gameScore1["facebookId"] = FB.UserId;	
				gameScore1["fName"] = FacebookLeaderboardPannel.GetInstance().MyName;	
				// Setting ObjectId to the known id makes SaveAsync update that row instead of
				// adding one.
				gameScore1.ObjectId = _parseObjectId;
				for(int i = 0 ; i < STAGE_DATA_NUM ; i ++){
					gameScore1["level"+ (i + 1).ToString()] = StageManager.StageScore(i + 1);
				}
				gameScore1.SaveAsync().ContinueWith(task=>{
						Debug.Log("UpdateLocalScoreToServer update object  returned");
						if (task.IsCanceled) {
							Debug.Log("UpdateLocalScoreToServer   IsCanceled");
							
						} else if (task.IsFaulted) {
							Debug.Log("UpdateLocalScoreToServer   IsFaulted  exception=" + task.Exception);
						} else {
							Debug.Log("UpdateLocalScoreToServer   successfully  ");
							_pendingSaveUpdateTime = true;
						}
					});
			}
		}else{
			Debug.Log("UpdateLocalScoreToServer   declined by time control");
		}
	}

	/// <summary>
	/// Every path that does not reach a successful query calls NotifyScoresLoaded(false); on
	/// success, true is reported later from Update.
	/// </summary>
	public void RetrieveScoresFromServer(){
		Debug.Log("RetrieveScoresFromServer   enter  11");
		if(!FB.IsLoggedIn){
			Debug.Log("RetrieveScoresFromServer   !IsLoggedIn");
			FacebookLeaderboardPannel.GetInstance().NotifyScoresLoaded(false);
			return;
		}
		System.Net.ServicePointManager.ServerCertificateValidationCallback = 
			(obj,X509certificate,chain,errors) => 
		{
			Debug.Log("RetrieveScoresFromServer   server certificate validete");
			return errors == System.Net.Security.SslPolicyErrors.None;
		};
		DateTime timeStamp = DateTime.Now;
		System.TimeSpan ts = timeStamp.Subtract(_lastRetrieveTime);
		double timeGap = ts.TotalMinutes;
		if(timeGap >= PARSE_RETRIEVE_TIMEGAP_CONTROL){
			Debug.Log("RetrieveScoresFromServer  enter  22");
			// Matches friends by fName against the panel's friend name list, not by Facebook id,
			// returning at most 100 rows.
			ParseQuery<ParseObject> query = ParseObject.GetQuery(PARSE_SCORE_TABLE_NAME).WhereContainedIn("fName",FacebookLeaderboardPannel.GetInstance().GetFriendsNames()).Limit(RECORD_NUM);
			query.FindAsync().ContinueWith(task=>{
					Debug.Log("RetrieveScoresFromServer   returned");
					if (task.IsCanceled) {
						Debug.Log("TestUploadDataToServer   IsCanceled");
						FacebookLeaderboardPannel.GetInstance().NotifyScoresLoaded(false);
						
					} else if (task.IsFaulted) {
						Debug.Log("TestUploadDataToServer   IsFaulted  exception=" + task.Exception);
						FacebookLeaderboardPannel.GetInstance().NotifyScoresLoaded(false);
					} else {
						IEnumerable<ParseObject> results = task.Result;
						// Replaced as a whole on success, so friends absent from the result drop
						// out of the cached list.
						friendsScore = new List<System.Object>();
						foreach(var parse in results) {
							Dictionary<string,System.Object>  oneLine = new Dictionary<string,System.Object>();
							oneLine["facebookId"] = parse.Get<string>("facebookId");
							FacebookLeaderboardPannel.GetInstance().NotifyParseFriendLoaded(parse.Get<string>("facebookId"),parse.Get<string>("fName"));
							for(int i = 1 ; i <= STAGE_DATA_NUM ; i++){
								// Columns absent on the server become 0, so every row has all 180
								// level keys that the readers below index directly.
								if(parse.ContainsKey("level"+i.ToString())){
									oneLine["level"+i.ToString()] = parse.Get<int>("level"+i.ToString());
								}else{
									oneLine["level"+i.ToString()] = 0;
								}
							}
							friendsScore.Add(oneLine);
						}
						_pendingSaveScoresJsonString = Json.Serialize(friendsScore);
						_pendingSaveScoresJsonTxt = true;
						_pendingSaveRetrieveTime = true;
						_pendingScoresLoaded = true;
					}
				});
		}else{
			FacebookLeaderboardPannel.GetInstance().NotifyScoresLoaded(false);
			Debug.Log("RetrieveScoresFromServer  declined by time control");
		}
	}

	/// <summary>
	/// Counts the leading stages with a score above zero. Example: level1=50, level2=30, level3=0
	/// gives 2. Returns -1 with no data or no row for fid, and 0 when the row exists but level1 is
	/// 0.
	/// </summary>
	public int GetHighestStage(string fid ){
		if(friendsScore == null){
			return -1;
		}
		int hightestStage = -1;
		int levelValue = 0;
		int friendsNum = friendsScore.Count;
		foreach(Dictionary<string,System.Object> oneLine in friendsScore){
			if(oneLine["facebookId"].ToString().Equals(fid)){
				hightestStage = 0;
				for(int j = 1; j <= STAGE_DATA_NUM; j++){
					levelValue = int.Parse(oneLine["level" + j.ToString()].ToString());
					if(levelValue > 0){
						hightestStage = j;
					}else{
						// The first zero ends the search at once, even if later rows share the id.
						return hightestStage;
					}
				}
			}
		}
		return hightestStage;
	}
	/// <summary>
	/// The last matching row wins; -1 with no data or no row. A stage outside 1 to 180 has no key,
	/// and the dictionary indexer throws.
	/// </summary>
	public int GetStageScore(string fid,int stage){
		if(friendsScore == null){
			return -1;
		}
		int result = -1;
		int friendsNum = friendsScore.Count;
		foreach(Dictionary<string,System.Object> oneLine in friendsScore){
			if(oneLine["facebookId"].ToString().Equals(fid)){
				result = int.Parse(oneLine["level" + stage.ToString()].ToString());
			}
		}
		return result;
	}
	
	//简单的按选关分数排序的方法
	public void SortByStageScore(int stage){
		if(friendsScore == null){
			return;
		}
		// Sorts rows in place, highest score for the stage first, so index-based reads such as
		// GetFacebookIdByIndex follow this order.
		friendsScore.Sort(delegate(object a , object b){
				Dictionary<string,System.Object> oneLine1 = a as Dictionary<string,System.Object>;
				Dictionary<string,System.Object> oneLine2 = b as Dictionary<string,System.Object>;
				int scoreA = int.Parse(oneLine1["level" + stage.ToString()].ToString()); 
				int scoreB = int.Parse(oneLine2["level" + stage.ToString()].ToString()); 
				return scoreB.CompareTo(scoreA);
			});
	}

	//简单的按通关进度排序的方法
	public void SortByHighestStage(){
		if(friendsScore == null){
			return;
		}
		// Rows with more leading stages above zero, counted as in GetHighestStage, come first;
		// List.Sort is unstable, so ties keep no set order.
		friendsScore.Sort(delegate(object a , object b){
				Dictionary<string,System.Object> oneLine1 = a as Dictionary<string,System.Object>;
				Dictionary<string,System.Object> oneLine2 = b as Dictionary<string,System.Object>;
				int levelValue = 0;
				int stage1 = 0;
				for(int i = 1 ; i <= STAGE_DATA_NUM; i ++){
					levelValue = int.Parse(oneLine1["level"+ i.ToString()].ToString());
					if(levelValue > 0){
						stage1 = i;
					}else{
						break;
					}
				}
				int stage2 = 0;
				for(int i = 1 ; i <= STAGE_DATA_NUM; i ++){
					levelValue = int.Parse(oneLine2["level"+ i.ToString()].ToString());
					if(levelValue > 0){
						stage2 = i;
					}else{
						break;
					}
				}
				return stage2.CompareTo(stage1);
			});
	}
	public int GetFacebookFriendsScoreCount(){
		if(friendsScore == null){
			return 0;
		}
		return friendsScore.Count;
	}
	/// <summary>
	/// The index counts rows in the current order, which the sort methods change.
	/// </summary>
	public string GetFacebookIdByIndex(int index){
		if(friendsScore == null){
			return null;
		}
		if(index < 0 || index >= friendsScore.Count){
			return null ;
		}
		Dictionary<string,System.Object> oneLine = friendsScore[index] as Dictionary<string,System.Object>; 
		return oneLine["facebookId"].ToString(); 
	}
	public bool ContainsScoreFacebookId(string fid){
		if(friendsScore == null){
			return false;
		}
		int friendsNum = friendsScore.Count;
		foreach(Dictionary<string,System.Object> oneLine in friendsScore){
			// ContainsValue compares fid with every value in the row, level values included, not
			// only facebookId.
			if(oneLine.ContainsValue(fid)){
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Overwrites the player's own row with StageManager scores as strings, or appends one when
	/// none exists, so the player ranks among friends. Does nothing without data or without login.
	/// </summary>
	public void UpdateMyScoresToLocal(){
		if(friendsScore == null){
			return;
		}
		if(!FB.IsLoggedIn){
			return ;
		}
		Debug.Log("UpdateMyScoresToLocal  DO");
		bool foundMy = false;
		int friendsNum = friendsScore.Count;
		foreach(Dictionary<string,System.Object> oneLine in friendsScore){
			if(oneLine["facebookId"].ToString().Equals(FB.UserId)){
				for(int i = 1; i <= STAGE_DATA_NUM; i++){
					oneLine["level" + i.ToString()] = StageManager.StageScore(i).ToString();
				}
				foundMy = true;
			}
		}
		if(foundMy == false){
			Dictionary<string,System.Object> oneLine = new Dictionary<string,System.Object>();
			oneLine["facebookId"] = FB.UserId;
			for(int i = 1; i <= STAGE_DATA_NUM; i++){
				oneLine["level" + i.ToString()] = StageManager.StageScore(i).ToString();
			}
			friendsScore.Add(oneLine);
		}
	}
}
