/*
 * Closes the failed-stage window, destroys the game, returns to view 1 with the stage view open,
 * and reports the failed level to Umeng by real stage number.
 */
using UnityEngine;

public class StageFailReplayButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick() {
		MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance().StageFailedClose();
		GameEngine.GetInstance().GameDestroy();
		UIManager.GetInstance().ShowView(1);
		MainView.GetInstance().ShowStageView();
		Umeng.GA.FailLevel("Level "+UserManager.GetInstance().RealStage);
	}
}
