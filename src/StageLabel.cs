using UnityEngine;

public class StageLabel : MonoBehaviour {
	private UILabel _label;
	
	// Use this for initialization
	void Start () {
		_label = (UILabel)GetComponent(typeof(UILabel));
	}
	
	// Update is called once per frame
	void Update () {		
		// Shown as "N:stage-substage", rebuilt every frame.
		_label.text = "N:" + UserManager.GetInstance().Stage+"-"+UserManager.GetInstance().SubStage; 
	}
}
