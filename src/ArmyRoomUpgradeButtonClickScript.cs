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
		
		// The upgrade is recorded before the diamonds are spent, so the badges recount at the new level.
		CDArmyUpgradeManager.GetInstance().NotifyArmyUpgrade(armyWindow.SelectedArmyIndex);
		UserManager.GetInstance().UseDiamonds(armyWindow.UpgradeCost);
		
		armyWindow.UpdateDataStatus();
	}
}
