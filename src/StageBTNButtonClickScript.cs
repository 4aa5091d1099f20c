/*
 * Drives one sub-stage button with its five star sprites and label under starsObj. _enableFlag,
 * set by SetEnable, decides whether clicks reach StageDescPanel and whether SetSelected and
 * SetStars show real state or the disabled look, so SetEnable has to run before them.
 */
using UnityEngine;

public class StageBTNButtonClickScript : MonoBehaviour {
	public int btnIndex;
	public GameObject starsObj;
	UISprite star1;
	UISprite star2;
	UISprite star3;
	UISprite star4;
	UISprite star5;
	UILabel subStageLabel;
	private bool _enableFlag = false;
	
	private UISprite _sprite;
	
	// Use this for initialization
	void Start () {
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
		star1 = starsObj.transform.FindChild("star1").GetComponent(typeof(UISprite)) as UISprite;
		star2 = starsObj.transform.FindChild("star2").GetComponent(typeof(UISprite)) as UISprite;
		star3 = starsObj.transform.FindChild("star3").GetComponent(typeof(UISprite)) as UISprite;
		star4 = starsObj.transform.FindChild("star4").GetComponent(typeof(UISprite)) as UISprite;
		star5 = starsObj.transform.FindChild("star5").GetComponent(typeof(UISprite)) as UISprite;
		subStageLabel = starsObj.transform.FindChild("Label").GetComponent(typeof(UILabel)) as UILabel;
	}
	
	void OnClick(){
		if(!_enableFlag) return;
		StageDescPanel.GetInstance().NotifyStageDescBTNClicked(btnIndex);
	}
	
	public void SetSelected(bool s){
		if(_enableFlag){
			if(s) _sprite.color = new Color(0f,0.68f,0.73f,1f); 
			else _sprite.color = new Color(1f,1f,1f,1f);
		}else{
			// While disabled the button stays half-transparent black whatever s is.
			_sprite.color = new Color(0f,0f,0f,0.5f);
		}
		
	}
	
	public void SetEnable(bool e){
		_enableFlag = e;
		if(_enableFlag){
			_sprite.color = new Color(1f,1f,1f,1f);
		}else{
			_sprite.color = new Color(0f,0f,0f,0.5f);
		}
	}
	
	/// <summary>
	/// When enabled, the first s stars turn white and the rest black: s of 3 lights star1 to star3,
	/// 0 or less lights none, 5 or more lights all; a disabled button shows all five black.
	/// </summary>
	public void SetStars(int s){
		if(!_enableFlag){
			star1.color = new Color(0f,0f,0f,1f);
			star2.color = new Color(0f,0f,0f,1f);
			star3.color = new Color(0f,0f,0f,1f);
			star4.color = new Color(0f,0f,0f,1f);
			star5.color = new Color(0f,0f,0f,1f);
			return;
		}
		
		if(s >= 1){
			star1.color = new Color(1f,1f,1f,1f);
		}else{
			star1.color = new Color(0f,0f,0f,1f);
		}
		if(s >= 2){
			star2.color = new Color(1f,1f,1f,1f);
		}else{
			star2.color = new Color(0f,0f,0f,1f);
		}
		if(s >= 3){
			star3.color = new Color(1f,1f,1f,1f);
		}else{
			star3.color = new Color(0f,0f,0f,1f);
		}
		if(s >= 4){
			star4.color = new Color(1f,1f,1f,1f);
		}else{
			star4.color = new Color(0f,0f,0f,1f);
		}
		if(s >= 5){
			star5.color = new Color(1f,1f,1f,1f);
		}else{
			star5.color = new Color(0f,0f,0f,1f);
		}
	}
	
	public void SetStage(int stage){
		// Shows the stage and this button's index, e.g. stage 4 with index 2 gives "4 - 2".
		subStageLabel.text = stage + " - " + btnIndex;
	}
}
