/*
 * Stores named byte records in PlayerPrefs as Base64 strings and reads them back. The static
 * GetInstance returns the component that last ran Start.
 */
using System;
using UnityEngine;

public class DataManager : MonoBehaviour {
	
	public const string				GAMECENTER_DATA	= "ArrowsGameCenterData";
	public const string				GAME_DATA = "ArrowsGameData";
	public const string				USER_DATA = "ArrowsUserData";
	public const string				SETTING_DATA = "ArrowsSettingData";
						
	public static bool				_init = false;

	#region singleton

	private static DataManager _instance = null;

	private void Start ()
	{
		_instance = this;
		
		InitData ();
	}
	
	/// <summary>
	/// Returns null until some DataManager has run Start.
	/// </summary>
	public static DataManager GetInstance ()
	{
		return _instance;
	}

	#endregion
	
	public static void InitData(){
		if (_init) {
			return;
		}
		
		_init = false ;
		
		Debug.Log ("DataManager InitData....");
	}
	
	/// <summary>
	/// Decodes the string stored under name. Convert.FromBase64String throws FormatException if
	/// that string is not valid Base64.
	/// </summary>
	public static byte[] loadRecord (string name)
	{
		string 				b64 = PlayerPrefs.GetString(name) ;
		
		byte[] b64Data = System.Convert.FromBase64String (b64) ;
		
		return b64Data;
	}
	
	/// <summary>
	/// Base64 lets binary data fit in a PlayerPrefs string, and Save writes it to disk right away
	/// instead of waiting for the application to quit.
	/// </summary>
	public static void saveRecord (string name, byte[] data)
	{
		string 			b64 = System.Convert.ToBase64String(data) ;
						
		PlayerPrefs.SetString(name, b64) ;
		PlayerPrefs.Save() ;
	}
}
