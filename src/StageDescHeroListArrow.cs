/*
 * Arrow button that, when enabled, asks the StageDescHeroItem on its parent to switch to the
 * second hero if upFlag is true, or the first if false. While enabled, it darkens while pressed.
 */
using UnityEngine;

public class StageDescHeroListArrow : MonoBehaviour {
	
	public bool					upFlag = true;
	
	private StageDescHeroItem 	heroItemScript;
	
	private bool				_aEnableFlag = false;
	private UISprite			_sprite;
	
	// Use this for initialization
	void Start () {
		_sprite = this.GetComponent(typeof(UISprite)) as UISprite;
		
		// Expects the StageDescHeroItem on the direct parent transform.
		heroItemScript = transform.parent.GetComponent(typeof(StageDescHeroItem)) as StageDescHeroItem;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick(){
		if(_aEnableFlag == false)
			return;
		
		MusicManager.GetInstance().PlayButtonClickSound();
		
		if(upFlag){
			heroItemScript.HeroSwipeUp();
		}else{
			heroItemScript.HeroSwipeDown();
		}
	}
	
	void OnPress(bool b){
		if(_aEnableFlag == false)
			return;
		
		// Darkens while held and restores full white on release.
		if(b){
			_sprite.color = new Color(0.4f,0.4f,0.4f,1f);
		}else{
			_sprite.color = new Color(1f,1f,1f,1f);	
		}
	}
	
	public void SetEnabled(bool e){
		_aEnableFlag = e;
		if(_aEnableFlag){
			_sprite.color = new Color(1f,1f,1f,1f);
		}else{
			// Disabled arrows are drawn at 30% opacity, and OnClick and OnPress ignore input until
			// re-enabled.
			_sprite.color = new Color(1f,1f,1f,0.3f);	
		}
	}
}
