using UnityEngine;

public class EnergyCostLabel : MonoBehaviour {
	private UILabel _label;
	// Use this for initialization
	void Start () {
		_label = (UILabel)GetComponent(typeof(UILabel));
	}
	
	// Update is called once per frame
	void Update () {
		// Refreshed every frame, so the label follows LifeCost changes without any notification.
		_label.text = StageDescPanel.GetInstance().LifeCost.ToString();
	}
}
