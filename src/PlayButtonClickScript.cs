using UnityEngine;

public class PlayButtonClickScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// On first launch the player is sent straight into stage 1 instead of the stage map.
	/// </summary>
	void OnClick() {
		MusicManager.GetInstance().PlayButtonClickSound();
		if(StageManager.GetInstance().IsFirstLaunch()){
			// Stage is set before first-launch is cleared and view 2 is shown, so that view opens
			// on stage 1.
			UserManager.GetInstance().Stage = 1;
			StageManager.GetInstance().DisableFirstLaunch();
			UIManager.GetInstance().ShowView(UIViewIndex.GAME_STAGE);
		}else {
			UIManager.GetInstance().ShowView(1);
		}
	}
}
