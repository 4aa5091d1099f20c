/*
 * Each frame, switches this out-of-moves window between two displays. In gather mode it hides the
 * boss sprite and life label and shows the gather object; in any other mode it shows the boss with
 * its remaining life as a percentage and hides the gather object.
 */
using UnityEngine;

public class OutMoveWindow : MonoBehaviour {

	public UISprite _bossSprite;
	public UILabel _bossLifeLabel;
	
	public GameObject	gatherObj;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_GATHER){
			_bossLifeLabel.alpha = 0;
			_bossSprite.alpha = 0;
			gatherObj.gameObject.active = true;
		}else {
			_bossLifeLabel.alpha = 1;
			_bossLifeLabel.text = StageManager.GetInstance().GetBossLifePercent()+"%";
			_bossSprite.alpha = 1;
			gatherObj.gameObject.active = false;
		}
	}
}
