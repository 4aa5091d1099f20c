/*
 * Lazily created single shared instance that holds one level number, read and written through
 * Level.
 */
using UnityEngine;

public class GolobaRuntime {
	private static GolobaRuntime _instance;
	private GolobaRuntime(){}
	
	public static GolobaRuntime GetInstance(){
		if(_instance == null){
			_instance = new GolobaRuntime();
		}
		return _instance;
	}
	
	private int _level;
	public int Level{
		get{return _level;}
		set{_level = value;}
	}
}
