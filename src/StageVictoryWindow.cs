/*
 * Shows stage results. A caller sets stage numbers, star count, kills, ruby bonus and experience
 * through write-only properties before Start. Start fills the labels, hides the five stars at
 * scale 400 and hides the next button. StarShowStars runs a coroutine that reveals one star per
 * earned star, each shrinking to scale 80 over 0.6 seconds, started 0.25 seconds apart, with a
 * sound as each tween ends. It then shows the next button, and CanCloseWindow returns false until
 * that point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageVictoryWindow : MonoBehaviour {
	/// <summary>
	/// Stars start at local scale 400 and tween down to 400 / 5 = 80.
	/// </summary>
	public const int			STAR_SCALE_SIZE = 400;
	public const float			STAR_TWEEN_TIME = 0.6f;
	public const float			STAR_GAP_TIME	= 0.25f;
	
	public UILabel				levelLabel;
	public UILabel				killEnemyLabel;
	public UILabel				rubyBonusLabel;
	public UILabel				expLabel;
	public UISprite				star1;
	public UISprite				star2;
	public UISprite				star3;
	public UISprite				star4;
	public UISprite				star5;
	
	public GameObject			nextButtonObj;
	
	private int				stars;
	private int				killEnemyNum;
	private int				rubyBonus;
	private int				exp;

	private int				stage1;
	private int				stage2;
	
	/// <summary>
	/// True until the star coroutine finishes, which keeps CanCloseWindow false.
	/// </summary>
	private bool				staringFlag = true;
	
	public int Stage1{
		set{
			stage1 = value;
		}
	}
	
	public int Stage2{
		set{
			stage2 = value;
		}
	}
	
	public int Stars{
		set{
			stars = value;
		}
	}
	
	public int KillEnemyNum{
		set{
			killEnemyNum = value;
		}
	}
	
	public int RubyBonus{
		set{
			rubyBonus = value;
		}
	}
	
	public int Exp{
		set{
			exp = value;
		}
	}
	
	// Use this for initialization
	void Start () {
		star1.transform.localScale = new Vector3(STAR_SCALE_SIZE,STAR_SCALE_SIZE,1);
		star1.alpha = 0;
		star2.transform.localScale = new Vector3(STAR_SCALE_SIZE,STAR_SCALE_SIZE,1);
		star2.alpha = 0;
		star3.transform.localScale = new Vector3(STAR_SCALE_SIZE,STAR_SCALE_SIZE,1);
		star3.alpha = 0;
		star4.transform.localScale = new Vector3(STAR_SCALE_SIZE,STAR_SCALE_SIZE,1);
		star4.alpha = 0;
		star5.transform.localScale = new Vector3(STAR_SCALE_SIZE,STAR_SCALE_SIZE,1);
		star5.alpha = 0;
		
		// Stage shown as "stage1 - stage2", so 2 and 5 give "2 - 5".
		levelLabel.text = stage1 + " - " + stage2;
		killEnemyLabel.text = killEnemyNum.ToString();
		rubyBonusLabel.text = rubyBonus.ToString();
		expLabel.text = exp.ToString();
		
		staringFlag = true;
		
		// Hidden until the star coroutine reaches its end.
		nextButtonObj.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Reveals star n only if stars is at least n. A value of 3 shows stars 1 to 3 and waits 3 ×
	/// 0.25 = 0.75 s in total; 0 or less finishes at once.
	/// </summary>
	IEnumerator ShowStarsCo() {
		
		if(stars >= 1){
        	star1.alpha = 1;
			iTween.ScaleTo(star1.gameObject, iTween.Hash("scale", new Vector3(STAR_SCALE_SIZE/5,STAR_SCALE_SIZE/5,1)
													   , "time", STAR_TWEEN_TIME
													   , "islocal", true
														, "onComplete","StarScaleTweenCompleteHandle"
														, "onCompleteTarget",gameObject));
        	// The 0.25 s wait is shorter than the 0.6 s tween, so consecutive star tweens overlap.
        	yield return new WaitForSeconds(STAR_GAP_TIME);
		}
		
		if(stars >= 2){
        	star2.alpha = 1;
			iTween.ScaleTo(star2.gameObject, iTween.Hash("scale", new Vector3(STAR_SCALE_SIZE/5,STAR_SCALE_SIZE/5,1)
													   , "time", STAR_TWEEN_TIME
													   , "islocal", true
													   , "onComplete","StarScaleTweenCompleteHandle"
													   , "onCompleteTarget",gameObject));
        	yield return new WaitForSeconds(STAR_GAP_TIME);
		}
		
		if(stars >= 3){
        	star3.alpha = 1;
			iTween.ScaleTo(star3.gameObject, iTween.Hash("scale", new Vector3(STAR_SCALE_SIZE/5,STAR_SCALE_SIZE/5,1)
													   , "time", STAR_TWEEN_TIME
													   , "islocal", true
													   , "onComplete","StarScaleTweenCompleteHandle"
													   , "onCompleteTarget",gameObject));
        	yield return new WaitForSeconds(STAR_GAP_TIME);
		}
		
		if(stars >= 4){
        	star4.alpha = 1;
			iTween.ScaleTo(star4.gameObject, iTween.Hash("scale", new Vector3(STAR_SCALE_SIZE/5,STAR_SCALE_SIZE/5,1)
													   , "time", STAR_TWEEN_TIME
													   , "islocal", true
													   , "onComplete","StarScaleTweenCompleteHandle"
													   , "onCompleteTarget",gameObject));
        	yield return new WaitForSeconds(STAR_GAP_TIME);
		}
		
		if(stars >= 5){
        	star5.alpha = 1;
			iTween.ScaleTo(star5.gameObject, iTween.Hash("scale", new Vector3(STAR_SCALE_SIZE/5,STAR_SCALE_SIZE/5,1)
													   , "time", STAR_TWEEN_TIME
													   , "islocal", true
													   , "onComplete","StarScaleTweenCompleteHandle"
													   , "onCompleteTarget",gameObject));
        	yield return new WaitForSeconds(STAR_GAP_TIME);
		}
		
		// Set after the last wait rather than after the last tween, so the final star may still be
		// shrinking when closing becomes allowed.
		staringFlag = false;
		
		nextButtonObj.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// iTween calls this through onComplete on this object, once per star tween.
	/// </summary>
	void StarScaleTweenCompleteHandle(){
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_BATTLE_GAME_STAR, 100, 5);	
	}
	
	public bool CanCloseWindow(){
		Debug.Log("StageVictoryWindow  CanCloseWindow staringFlag=" + staringFlag);
		return !staringFlag;
	}
	
	public void StarShowStars(){
		// Started by name, so the string must match the coroutine method's name.
		StartCoroutine("ShowStarsCo");
	}
}
