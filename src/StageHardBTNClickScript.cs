/*
 * Handles one difficulty button on the stage description panel: a click selects it through
 * StageDescPanel unless the previous difficulty is not yet cleared, and SetSelected highlights or
 * greys it with its sibling hardIcon and scales their shared parent.
 */
using UnityEngine;

public class StageHardBTNClickScript : MonoBehaviour {
	private UISprite _sprite;
	private UISprite _hardSprite;
	public int buttonIndex = 1;
	// Use this for initialization
	void Start () {
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
		_hardSprite = base.transform.parent.FindChild("hardIcon").GetComponent(typeof(UISprite)) as UISprite;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick(){
		// Clicking the button that is already selected does nothing, not even the click sound.
		if(buttonIndex == StageDescPanel.GetInstance().SelectedHardBtnIndex) return;
		
		MusicManager.GetInstance().PlayButtonClickSound();
		
		//level buttons select setting.
		if(buttonIndex == 2 && StageManager.StageStars(UserManager.GetInstance().Stage * 3, StageManager.STAGE_NORMAL) <= 0){
			// Index 2 needs a star on normal for the group's last sub-stage and index 3 one on
			// hard; for stage 4 that is sub-stage 12, shown to the player as "4-3".
			MessageWindow.GetInstance().ShowWarning("Finish normal level " + UserManager.GetInstance().Stage + "-3 to unlock HARD mode!");
			return;
		}
		else if(buttonIndex == 3 && StageManager.StageStars(UserManager.GetInstance().Stage * 3, StageManager.STAGE_HARD) <= 0){
			MessageWindow.GetInstance().ShowWarning("Finish hard level " + UserManager.GetInstance().Stage + "-3 to unlock HELL mode!");
			return;
		}
		
		StageDescPanel.GetInstance().NotifyStageHardLevelButtonClicked(buttonIndex);
		StageDescPanel.GetInstance().PanelReloadEx();
	}
	
	public void SetSelected(bool b){
		if(b){
			_sprite.color = new Color(1f,1f,1f,1f); 
			_hardSprite.color = new Color(1f,1f,1f,1f);
			base.transform.parent.localScale = new Vector3(1.1f, 1.1f, 1f);
		}
		else{
			_sprite.color = new Color(0.8f, 0.8f, 0.8f, 1f);
			_hardSprite.color = new Color(0.8f, 0.8f, 0.8f, 1f);
			base.transform.parent.localScale = new Vector3(1f, 1f, 1f);
		}
		
	}
}
