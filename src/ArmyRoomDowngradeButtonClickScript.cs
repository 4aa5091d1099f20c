using UnityEngine;

public class ArmyRoomDowngradeButtonClickScript : MonoBehaviour {
	public ArmyRoomWindow  armyWindow;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnClick() {
		MusicManager.GetInstance().PlayButtonClickSound();
		// No refund or confirmation here; the window rereads its data afterwards.
		CDArmyUpgradeManager.GetInstance().NotifyArmyDowngrade(armyWindow.SelectedArmyIndex);
		
		armyWindow.UpdateDataStatus();
	}
}
