using UnityEngine;

public class ArmyRoomUpgradeButtonClickScript : MonoBehaviour {
	public ArmyRoomWindow  armyWindow;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnClick() {
		MusicManager.GetInstance().PlayButtonClickSound();
		// The click sound plays even when the army is already fully upgraded.
		if (CDArmyUpgradeManager.GetInstance().IsArmyFullUpgraded(armyWindow.SelectedArmyIndex)) {
			return;
		}
		
		// Not enough diamonds opens the purchase prompt without upgrading.
		if (UserManager.GetInstance().Diamonds < armyWindow.UpgradeCost) {
			MessageWindow.GetInstance().PurchaseDiamonds();
			return;
		}
		
		// Diamonds are spent before the upgrade is recorded.
		UserManager.GetInstance().UseDiamonds(armyWindow.UpgradeCost);
		CDArmyUpgradeManager.GetInstance().NotifyArmyUpgrade(armyWindow.SelectedArmyIndex);
		
		armyWindow.UpdateDataStatus();
	}
}
