/*
 * Closes the stage victory window and returns to view 1; if the window refuses to close, nothing
 * else happens. Otherwise the battle is torn down and an interstitial ad is requested before the
 * stage panel reloads.
 */
using UnityEngine;

public class StageVictoryCloseScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {		
	}
	
	void OnClick() {
		if (!MessageWindow.GetInstance().CloseStageVictoryWindow()) {
			return;
		}		
		MusicManager.GetInstance().PlayButtonClickSound();
		GameEngine.GetInstance().GameDestroy();
		AdBannerManager.GetInstance().ShowInterstitialAD();		
		// When the user's stage is ahead of the recorded one, the record advances and the stage
		// view hides so view 1 tweens to the next stage.
		if (FacebookPlayer.GetInstance().CurrentStage < UserManager.GetInstance().Stage) {
			FacebookPlayer.GetInstance().CurrentStage = UserManager.GetInstance().Stage;
			StageDescPanel.GetInstance().PanelReloadEx();
			MainView.GetInstance().HideStageView();
			UIManager.GetInstance().TweenToNextStageFlag = true;
			UIManager.GetInstance().ShowView(1);
		} else {
			StageDescPanel.GetInstance().PanelReloadEx();
		}
		UIManager.GetInstance().ShowView(1);
	}
}
