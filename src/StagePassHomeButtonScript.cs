using UnityEngine;

public class StagePassHomeButtonScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
		MusicManager.GetInstance().PlayButtonClickSound();
		MainView.GetInstance().HideStageView();
		FacebookLeaderboardPannel.GetInstance().HideWindow();	//If we come here after looking at ranks for a stage, we should close that ranking window.
		// View 1 is opened after the stage panel and ranking window are hidden.
		UIManager.GetInstance().ShowView(1);
	}
}
