using UnityEngine;

public class StageFailHomeButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Like the close button but without the interstitial ad.
	/// </summary>
	void OnClick() {
		MusicManager.GetInstance().PlayButtonClickSound();
		GameEngine.GetInstance().GameDestroy();
		MessageWindow.GetInstance().StageFailedClose();
		UIManager.GetInstance().ShowView(1);
	}
}
