/*
 * Shows one map stage marker with a lock state and star-tier background from StageManager,
 * refreshed in Start, by UpdateStatus and after every press; clicking stores the stage in
 * UserManager and opens the stage view. Each marker covers three sub-stages, numbered (_stage - 1)
 * * 3 + 1 to _stage * 3.
 */
using UnityEngine;

public class StageClickScript : MonoBehaviour {
	private const float BTN_OFF_ALPHA = 0.3f;
	private int _stage = 1;
	
	private bool _locked = true;

	private float STAGE_ALPHA_STEP = 0.05f;
	
	private UISprite _sprite;
	private UILabel _label;
	
	private int _stars = 0;
	int star1 = 0;
	int star2 = 0;
	int star3 = 0;
	int star4 = 0;
	
	UISprite bossIcon;
	
	// Use this for initialization
	void Start () {
		string stageName = this.gameObject.name;
		// The number is whatever follows the first five characters of the object name, e.g.
		// "Stage12" gives 12; anything else there makes int.Parse throw.
		_stage = int.Parse(stageName.Substring(5));
		
		_label = base.transform.FindChild("stageLabel").GetComponent(typeof(UILabel)) as UILabel;
		_sprite = base.transform.FindChild("stageBg").GetComponent(typeof(UISprite)) as UISprite;				
		_label.text = _stage.ToString();
		
		// A stage counts as locked by its first sub-stage, e.g. stage 4 checks sub-stage 10.
		_locked = StageManager.StageLocked((_stage - 1) * 3 + 1, StageManager.STAGE_NORMAL);
		
		if(_locked) {
			_sprite.spriteName = "StageOff";
			_sprite.alpha = BTN_OFF_ALPHA;
			_label.alpha = 0f;
		}else{
			_label.alpha = 1f;
			
			
			// Stars are read for the last sub-stage, e.g. 12 for stage 4, in each difficulty.
			star1 = StageManager.StageStars(_stage * 3, StageManager.STAGE_NORMAL);
			star2 = StageManager.StageStars(_stage * 3, StageManager.STAGE_HARD);
			star3 = StageManager.StageStars(_stage * 3, StageManager.STAGE_HELL);
			
			_sprite.alpha = 1f;
			
			// The background shows the highest difficulty with at least one star.
			if(star3 >= 1) _sprite.spriteName = "StageStar3";
			else if(star2 >= 1) _sprite.spriteName = "StageStar2";
			else if(star1 >= 1) _sprite.spriteName = "StageStar1";
			else _sprite.spriteName = "StageOn";
		}
		
		_sprite.MarkAsChanged();
	}
	
	public void UpdateStatus(){
		bool tmpLock = StageManager.StageLocked((_stage - 1) * 3 + 1, StageManager.STAGE_NORMAL);
		// Inactive markers keep their previous state, though the lock query has already run.
		if(!this.gameObject.active) return;
		_locked = tmpLock;
		
		if(_locked){
			_sprite.spriteName = "StageOff";
			_label.alpha = 0f;
			_sprite.alpha = BTN_OFF_ALPHA;
		} else{
			_label.alpha = 1f;
			
			star1 = StageManager.StageStars(_stage * 3, StageManager.STAGE_NORMAL);
			star2 = StageManager.StageStars(_stage * 3, StageManager.STAGE_HARD);
			star3 = StageManager.StageStars(_stage * 3, StageManager.STAGE_HELL);
			_sprite.alpha = 1f;
			
			if(star3 >= 1) _sprite.spriteName = "StageStar3";
			else if(star2 >= 1) _sprite.spriteName = "StageStar2";
			else if(star1 >= 1) _sprite.spriteName = "StageStar1";
			else _sprite.spriteName = "StageOn";
		}
		
		_sprite.MarkAsChanged();
	}
	
	void OnClick(){
		if(_locked) return;
		if(UIManager.GetInstance().TweenToNextStageFlag) return;
		MusicManager.GetInstance().PlayButtonClickSound();		
		UserManager.GetInstance().Stage = _stage;
		StageDescPanel.GetInstance().PanelPreload();
		MainView.GetInstance().ShowStageView();
	}
	
	void OnPress(bool pressed){
		if(_locked) return;
		if(pressed) _sprite.color = new Color(0.4f,0.4f,0.4f,1f);
		else{
			_sprite.color = new Color(1f,1f,1f,1f);
			MapPanel.GetInstance().UpdateStageVisibility();
		}
		// Status is re-read on both press and release.
		UpdateStatus();
	}
}
