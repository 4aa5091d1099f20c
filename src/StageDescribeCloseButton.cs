using UnityEngine;

public class StageDescribeCloseButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Closing the stage panel also hides the leaderboard window opened from it.
	/// </summary>
	void OnClick(){
		MusicManager.GetInstance().PlayButtonClickSound();
		MainView.GetInstance().HideStageView();
		FacebookLeaderboardPannel.GetInstance().HideWindow();
	}
}
