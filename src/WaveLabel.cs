using UnityEngine;

public class WaveLabel : MonoBehaviour {
	private UILabel _label;
	
	// Use this for initialization
	void Start () {
		_label = (UILabel)GetComponent(typeof(UILabel));
	}
	
	// Update is called once per frame
	void Update () {		
		// Shows the next wave number over the total, refreshed every frame.
		_label.text = "Wave:" + BattleStageManager.GetInstance().NextWave + "/" + BattleStageManager.GetInstance().TotalWaveNum; 
	}
}
