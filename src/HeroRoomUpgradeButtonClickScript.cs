using UnityEngine;

public class HeroRoomUpgradeButtonClickScript : MonoBehaviour {
	
	public HeroRoomWindow heroWindow;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Charges UpgradeCost, the value cached by the last refresh, then upgrades. When the hero is
	/// locked that value is the unlock cost.
	/// </summary>
	void OnClick ()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		
		// A fully upgraded hero is neither charged nor changed.
		if(CDPlayerHeroManager.GetInstance().IsHeroFullUpgraded(heroWindow.SelectedHeroId) == true)
		{
			return;
		}

		if(UserManager.GetInstance().Diamonds < heroWindow.UpgradeCost)
		{
			MessageWindow.GetInstance().PurchaseDiamonds();
			return;
		}

		// The upgrade is applied before the diamonds are spent, so the badges recount at the new
		// level; the refresh then recaches the cost for the next level.
		CDPlayerHeroManager.GetInstance().NotifyHeroUpgrade(heroWindow.SelectedHeroId);
		UserManager.GetInstance().UseDiamonds(heroWindow.UpgradeCost);
		heroWindow.UpdateDataStatus();	
	}
}
