using UnityEngine;

public class TotalStarsLabel : MonoBehaviour 
{
	private UILabel			_label;
	
	// Use this for initialization
	void Start () {
		_label = this.GetComponent(typeof(UILabel)) as UILabel;
	}
	
	// Update is called once per frame
	void Update () {
		// The total assumes 45 stars per MapPanel stage count; for example with 2 it shows "x/90".
		_label.text = StageManager.TotalStageStars() + "/" + MapPanel.STAGE_NUM * 45;
	}
}
