/*
 * Plays the click sound, then opens view 1 when already logged in to Facebook, or otherwise hands
 * the click to the leaderboard panel's login handling.
 */
using UnityEngine;

public class PlayAsFacebookButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick() {
		MusicManager.GetInstance().PlayButtonClickSound();
		if(FB.IsLoggedIn){
			UIManager.GetInstance().ShowView(1);
		}else {
			FacebookLeaderboardPannel.GetInstance().NotifyLoginButtonClicked();
		}
	}
}
