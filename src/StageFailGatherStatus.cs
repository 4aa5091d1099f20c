/*
 * On start, fills up to four gather slots from the stage's gather targets, hiding the disabled
 * ones, and then moves the whole row by how many slots are visible. Values are read only once, so
 * later gather progress does not appear here.
 */
using UnityEngine;

public class StageFailGatherStatus : MonoBehaviour {
	// Use this for initialization
	void Start () {
		int gatherNum = 0;
		for(int i=1;i<=4;i++){
			// Expects children gatherItem1 to gatherItem4, each holding gather1, gatherLabel1 and
			// gatherOk.
			GameObject	gatherObj = transform.FindChild("gatherItem"+i).gameObject;
			UISprite _sprite = gatherObj.transform.FindChild("gather1").GetComponent(typeof(UISprite)) as UISprite;
			UILabel _label = gatherObj.transform.FindChild("gatherLabel1").GetComponent(typeof(UILabel)) as UILabel;
			UISprite _okSprite = gatherObj.transform.FindChild("gatherOk").GetComponent(typeof(UISprite)) as UISprite;
			if(StageManager.GetInstance().GatherTargetEnable(i)){
				
				gatherObj.active = true;
				_sprite.spriteName = GameTopBannerView.GetInstance().GetGatherSprite(StageManager.GetInstance().GetGatherType(i));
				// Count and target sit on two lines, for example "3/\n5".
				_label.text = StageManager.GetInstance().GetGatherNum(i).ToString()+"/\n"+StageManager.GetInstance().GetGatherTarget(i);
				gatherNum++;
				// The check mark shows once the count reaches the target.
				if(StageManager.GetInstance().GetGatherNum(i) >= StageManager.GetInstance().GetGatherTarget(i)){
					_okSprite.alpha = 1;
				}else {
					_okSprite.alpha = 0;
				}
			}else {
				gatherObj.active = false;
			}
		}
		// One visible slot puts the row at x = -15, and each further slot moves it 50 further
		// left, down to -165 for four; with none, the position is left unchanged.
		switch(gatherNum){
		case 1:transform.localPosition = new Vector3(-15f,transform.localPosition.y,transform.localPosition.z);break;
		case 2:transform.localPosition = new Vector3(-65f,transform.localPosition.y,transform.localPosition.z);break;
		case 3:transform.localPosition = new Vector3(-115f,transform.localPosition.y,transform.localPosition.z);break;
		case 4:transform.localPosition = new Vector3(-165f,transform.localPosition.y,transform.localPosition.z);break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
}
