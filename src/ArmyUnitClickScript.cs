/*
 * Drives one army-unit button: it shows a lock cover and a radial cooldown cover, forwards clicks
 * to BattleEngine, and reports through CDing whether the cooldown is still running. Update
 * recomputes the cooldown every frame from lastTriggerTime, which NotifyBirth, InitParams and
 * ResetBirthTime set.
 */
using UnityEngine;

public class ArmyUnitClickScript : MonoBehaviour {

	public const float CD_COVER_ALPHA = 0.6f;
	
	public int armyUnitIndex = 1;
	
	private UISprite _sprite;
	private UISprite _lockSprite;
	private UISprite _cdSprite;
	
	// CD
	private bool cdFlag = false;
	private System.DateTime lastTriggerTime;

	// Use this for initialization
	void Start () {
		_sprite = transform.FindChild("Background").GetComponent(typeof(UISprite)) as UISprite;
		// Only units indexed below 13 get lock and cooldown sprites; SetUnlocked and SetEnabled
		// use both, and Update skips the cooldown while _cdSprite stays null.
		if(armyUnitIndex < 13)
		{
			_lockSprite = transform.FindChild("lockSprite").GetComponent(typeof(UISprite)) as UISprite;
			_cdSprite = transform.FindChild("cdSprite").GetComponent(typeof(UISprite)) as UISprite;	
		}
	}
	
	// Update is called once per frame
	void Update () {
		System.DateTime currTime = System.DateTime.Now;
		if(_cdSprite != null)
		{			
			float dspTime = (float)currTime.Subtract(lastTriggerTime).TotalSeconds;
			float tgtTime = CDArmyUpgradeManager.GetInstance().GetCDTime(armyUnitIndex);
			if(dspTime < tgtTime)
			{
				// Fill is the remaining fraction: with a 10 s cooldown and 4 s elapsed, fill is
				// (10 - 4) / 10 = 0.6, and CDing stays true until the full 10 s pass.
				_cdSprite.fillAmount = (tgtTime  - dspTime) / tgtTime;
				cdFlag = true;
			}
			else
			{
				_cdSprite.fillAmount = 0;
				cdFlag = false;
			}
		}
	}
	
	void OnClick()
	{
		BattleEngine.GetInstance().NotifyArmyUnitClicked(armyUnitIndex);
	}
	
	public void SetUnlocked(bool unlock)
	{
		if(unlock)
		{
			_lockSprite.alpha = 0;
			_cdSprite.alpha = CD_COVER_ALPHA;
		}else
		{
			_lockSprite.alpha = 1;
			_cdSprite.alpha = 0;
			_sprite.color = new Color(0.3f, 0.3f, 0.3f, 1);
		}
	}
	
	public void SetEnabled(bool isEnabled)
	{
		if(isEnabled)
		{
			_lockSprite.alpha = 0;
			_cdSprite.alpha = CD_COVER_ALPHA;
			_sprite.color = new Color(1, 1, 1, 1);
		}
		else
		{
			_lockSprite.alpha = 0;
			_cdSprite.alpha = CD_COVER_ALPHA;
			_sprite.color = new Color(CD_COVER_ALPHA, CD_COVER_ALPHA, CD_COVER_ALPHA, 1);
		}
	}
	
	public void ResetBirthTime()
	{
		// Puts the last trigger far in the past so elapsed time exceeds the cooldown and the
		// button starts ready.
		lastTriggerTime = new System.DateTime(2012, 1, 1);
	}
	
	
	/*
	 * CD
	 */
	 
	 public void InitParams()
	 {
		lastTriggerTime = System.DateTime.Now;
	 }
	
	public void NotifyBirth()
	{
		lastTriggerTime = System.DateTime.Now;
	}
	
	public bool CDing{
		get{return cdFlag;}
	}
}
