using UnityEngine;

public class StageFailCloseButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Leaving from the fail screen tears the game down, offers an interstitial ad, then returns to
	/// view 1.
	/// </summary>
	void OnClick() {
		MusicManager.GetInstance().PlayButtonClickSound();
		GameEngine.GetInstance().GameDestroy();
		AdBannerManager.GetInstance().ShowInterstitialAD();
		MessageWindow.GetInstance().StageFailedClose();
		UIManager.GetInstance().ShowView(1);
	}
}
