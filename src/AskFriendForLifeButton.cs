using UnityEngine;

public class AskFriendForLifeButton : MonoBehaviour {
		
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick(){
		MusicManager.GetInstance().PlayButtonClickSound();
		
		// The request is handled by the leaderboard panel.
		FacebookLeaderboardPannel.GetInstance().NotifyAskFruitForLifeButtonClicked();
	}
	
	/// <summary>
	/// Only logs the text of the response.
	/// </summary>
	private void LogCallback(FBResult response) {
			Debug.Log("LogCallback  enter  text=" + response.Text);
		}
}
