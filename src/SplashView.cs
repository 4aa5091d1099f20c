using UnityEngine;

/// <summary>
/// Holds a static reference to the last SplashView that ran Start.
/// </summary>
public class SplashView : MonoBehaviour {

	private static SplashView _instance;
	// Use this for initialization
	void Start () {
		_instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Returns null until Start has run.
	/// </summary>
	public static SplashView GetInstance(){
		return _instance;
	}
	
	private GameObject facebookLoginButton;
}
