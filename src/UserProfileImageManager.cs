/*
 * Caches Facebook profile pictures in PlayerPrefs under a key per id: the PNG bytes as Base64,
 * plus width and height. The request methods skip the download when a picture is already cached;
 * otherwise a coroutine downloads it with WWW, saves it and tells the leaderboard panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System;

public class UserProfileImageManager : MonoBehaviour {

	private const string USER_PROFILE_IMAGE_RECORD_PREFIX = "UserProfileImageRecordPre-";
	private const string USER_PROFILE_IMAGE_WIDTH_PREFIX = "UserProfileImageWidthPre-";
	private const string USER_PROFILE_IMAGE_HEIGHT_PREFIX = "UserProfileImageHeightPre-";
	
	private static UserProfileImageManager _instance;
	
	
	// Use this for initialization
	void Start () {
		_instance = this;
	}

	public static UserProfileImageManager GetInstance(){
		return _instance;
	}

	public bool IsHaveProfile(string fid){
		string txt = PlayerPrefs.GetString(USER_PROFILE_IMAGE_RECORD_PREFIX + fid,string.Empty);
		if(txt == null || txt.Equals(string.Empty)){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// LoadImage replaces the texture's size with the decoded image's own, so the stored width and
	/// height only size the first allocation.
	/// </summary>
	public Texture2D GetProfile(string fid){
		string txt = PlayerPrefs.GetString(USER_PROFILE_IMAGE_RECORD_PREFIX + fid,null);
		if(txt == null || txt.Equals(string.Empty)){
			return null;
		}
		int width = PlayerPrefs.GetInt(USER_PROFILE_IMAGE_WIDTH_PREFIX + fid);
		int height = PlayerPrefs.GetInt(USER_PROFILE_IMAGE_HEIGHT_PREFIX + fid);
		byte[] pic = Convert.FromBase64String(txt);
		Texture2D texture = new Texture2D(width,height);
		texture.LoadImage(pic);
		return texture;
	}
	
	/// <summary>
	/// Base64 is used because PlayerPrefs stores strings and numbers, not bytes.
	/// </summary>
	public void SaveProfile(string fid,Texture2D texture){
		Debug.Log("UserProfileImageManager  SaveProfile  enter");
		byte[] pic = texture.EncodeToPNG();
		string base64 = Convert.ToBase64String(pic);
		Debug.Log("UserProfileImageManager  SaveProfile length=" + base64.Length);
		PlayerPrefs.SetString(USER_PROFILE_IMAGE_RECORD_PREFIX + fid, base64);
		PlayerPrefs.SetInt(USER_PROFILE_IMAGE_WIDTH_PREFIX + fid,texture.width);
		PlayerPrefs.SetInt(USER_PROFILE_IMAGE_HEIGHT_PREFIX + fid,texture.height);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Both the cache check and the save use the key "me", not fid, so one picture is kept for the
	/// player whatever id is passed.
	/// </summary>
	public void RequestProfileByMyID(string fid){
		if(IsHaveProfile("me")){
			return ;
		}
		StartCoroutine(RequestProfileByMyIDCo(fid));
	}

	IEnumerator RequestProfileByMyIDCo(string fid){
		string url = "https://graph.facebook.com/" + fid + "/picture";
		WWW www = new WWW(url);
		yield return www;
		Debug.Log("RequestProfileByURLCo  www error == " + www.error);
		// The picture is saved only when the download succeeds. On error nothing is stored, and a
		// later call retries.
		if(www.error == null){
			SaveProfile("me",www.texture);
			FacebookLeaderboardPannel.GetInstance().NotifyFriendsProfileLoaded();
		}
	}
	/// <summary>
	/// Pictures requested here are stored under fname, the same key IsHaveProfile checks.
	/// </summary>
	public void RequestProfileByURL(string fname,string url){
		if(IsHaveProfile(fname)){
			return ;
		}
		StartCoroutine(RequestProfileByURLCo(fname,url));
	}

	IEnumerator RequestProfileByURLCo(string fname,string url){
		WWW www = new WWW(url);
		yield return www;
		Debug.Log("RequestProfileByURLCo  www error == " + www.error);
		if(www.error == null){
			SaveProfile(fname,www.texture);
			FacebookLeaderboardPannel.GetInstance().NotifyFriendsProfileLoaded();
		}
	}
}
