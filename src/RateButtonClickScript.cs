using UnityEngine;

/// <summary>
/// Opens the game's store page through the Android market URI scheme.
/// </summary>
public class RateButtonClickScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Plays the click sound before handing off to the store app.
	/// </summary>
	void OnClick() {
		MusicManager.GetInstance().PlayButtonClickSound();
		Application.OpenURL("market://details?id=com.example.game");
	}
}
