/*
 * Lets the player pick one of two heroes for a stage slot; itemIndex selects which pair of hero
 * ids. SetHeroIndex stores the choice in PlayerPrefs under a per-slot key and tweens the hero
 * panel vertically, ignoring other calls while the tween runs. When the tween ends,
 * OnTweenComplete enables one arrow and disables the other, and switches to the other hero if only
 * that one is unlocked. PreInit restores the stored choice with the same rule and shows a lock
 * over each locked hero, and GetSelectedHeroId reports the choice only if that hero is unlocked.
 */
using UnityEngine;

public class StageDescHeroItem : MonoBehaviour {
	public const float							TWEEN_TIME = 0.4f;
	public const int							HERO_V_GAP = 70;
	public const string							LAST_HERO_CHOOSE_INDEX_RECORD = "LastHeroChooseIndexRecord";
	
	public StageDescHeroListArrow				arrowScript1;
	public StageDescHeroListArrow				arrowScript2;
	
	public GameObject							heroPanelObj;
	
	public UISprite								lockSprite1;
	public UISprite								lockSprite2;

	/// <summary>
	/// Holds 1 or 2 once set. It starts at 0, so the first SetHeroIndex call is never skipped as a
	/// repeat.
	/// </summary>
	private int									heroIndex;

	/// <summary>
	/// True from the start of a panel tween until OnTweenComplete clears it.
	/// </summary>
	private bool								tweenFlag;

	public int 								itemIndex = 1;

	// Use this for initialization
	void Start () {
	
		PreInit();			
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTweenComplete(){
		
		tweenFlag = false;
		
		if(heroIndex == 1){
			arrowScript1.SetEnabled(true);
			arrowScript2.SetEnabled(false);
		}else{
			arrowScript1.SetEnabled(false);
			arrowScript2.SetEnabled(true);
		}
		
		if(heroIndex == 1){
			// Switches to the second hero if the first is locked and the second unlocked. That
			// switch starts another tween, whose completion runs this check again and stops
			// because the index no longer changes.
			if(CDPlayerHeroManager.GetInstance().IsHeroUnlocked(GetHeroId(1)) == false && CDPlayerHeroManager.GetInstance().IsHeroUnlocked(GetHeroId(2))){
				SetHeroIndex(2);
			}else{
				SetHeroIndex(1);	
			}
		}else{
			if(CDPlayerHeroManager.GetInstance().IsHeroUnlocked(GetHeroId(1)) && CDPlayerHeroManager.GetInstance().IsHeroUnlocked(GetHeroId(2)) == false){
				SetHeroIndex(1);
			}else{
				SetHeroIndex(2);	
			}
		}
	}
	
	public void SetHeroIndex(int hi){
		if(hi != 1 && hi != 2)
			return;
		
		// Repeats and calls made during a tween return without saving or moving.
		if(hi == heroIndex)
			return;
		
		if(tweenFlag)
			return;

		heroIndex = hi;

		// The key is suffixed by slot, so itemIndex 3 stores under "LastHeroChooseIndexRecord3".
		PlayerPrefs.SetInt(LAST_HERO_CHOOSE_INDEX_RECORD + itemIndex, heroIndex) ;
		PlayerPrefs.Save();
		
		// Target local y is (hi - 1) * 70: 0 for the first hero and 70 for the second, with x and
		// z unchanged.
		iTween.MoveTo(heroPanelObj, iTween.Hash("position", new Vector3(heroPanelObj.transform.localPosition.x,(hi-1)*HERO_V_GAP,heroPanelObj.transform.localPosition.z), "time", TWEEN_TIME,"islocal", true, "onComplete", "OnTweenComplete", "onCompleteTarget", gameObject));
		
		tweenFlag = true;
	}
	
	public void HeroSwipeDown(){
		SetHeroIndex(1);
	}
	
	public void HeroSwipeUp(){
		SetHeroIndex(2);
	}
	
	public void PreInit(){
		int lastHeroIndex ;
		lastHeroIndex = PlayerPrefs.GetInt(LAST_HERO_CHOOSE_INDEX_RECORD + itemIndex, 0) ;

			// With no stored choice, prefers the first hero if unlocked, then the second, else the
			// first.
			if(lastHeroIndex == 0) //  no last hero record
			{
				if(CDPlayerHeroManager.GetInstance().IsHeroUnlocked(GetHeroId(1))){
					SetHeroIndex(1);
				}else if(CDPlayerHeroManager.GetInstance().IsHeroUnlocked(GetHeroId(2))){
					SetHeroIndex(2);
				}else{
					SetHeroIndex(1);	
				}
			}else if(lastHeroIndex == 1){
				if(CDPlayerHeroManager.GetInstance().IsHeroUnlocked(GetHeroId(1)) == false && CDPlayerHeroManager.GetInstance().IsHeroUnlocked(GetHeroId(2))){
					SetHeroIndex(2);
				}else{
					SetHeroIndex(1);	
				}
			}else{
				if(CDPlayerHeroManager.GetInstance().IsHeroUnlocked(GetHeroId(1)) && CDPlayerHeroManager.GetInstance().IsHeroUnlocked(GetHeroId(2)) == false){
					SetHeroIndex(1);
				}else{
					SetHeroIndex(2);	
				}
			}

		// Lock overlay is hidden for unlocked heroes and fully shown for locked ones.
		if(CDPlayerHeroManager.GetInstance().IsHeroUnlocked(GetHeroId(1))){
			lockSprite1.alpha = 0;
		}else{
			lockSprite1.alpha = 1;
		}
		
		if(CDPlayerHeroManager.GetInstance().IsHeroUnlocked(GetHeroId(2))){
			lockSprite2.alpha = 0;
		}else{
			lockSprite2.alpha = 1;
		}
	}
	
	/// <summary>
	/// Maps slot and position to a hero id; for example, itemIndex 4 with hi 2 gives 10. Any
	/// itemIndex outside 1 to 6 returns 1 for both positions.
	/// </summary>
	private int GetHeroId(int hi){
		switch(itemIndex){
		case 1:
			if(hi == 1){
				return 5;
			}else{
				return 6;	
			}
		case 2:
			if(hi == 1){
				return 3;
			}else{
				return 4;	
			}	
		case 3:
			if(hi == 1){
				return 1;
			}else{
				return 2;	
			}
		case 4:
			if(hi == 1){
				return 9;
			}else{
				return 10;	
			}
		case 5:
			if(hi == 1){
				return 11;
			}else{
				return 12;	
			}	
		case 6:
			if(hi == 1){
				return 7;
			}else{
				return 8;	
			}	
		}
		
		return 1;
	}
	
	public int GetSelectedHeroId(){
		if(heroIndex == 1 && CDPlayerHeroManager.GetInstance().IsHeroUnlocked(GetHeroId(1))){
			return GetHeroId(1);	
		}else if(heroIndex == 2 && CDPlayerHeroManager.GetInstance().IsHeroUnlocked(GetHeroId(2))){
			return GetHeroId(2);
		}
		
		// -1 means the chosen hero is locked.
		return -1;
	}
}
