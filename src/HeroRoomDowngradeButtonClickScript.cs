using UnityEngine;

/// <summary>
/// Lowers the selected hero's level by one step and refreshes the hero window.
/// </summary>
public class HeroRoomDowngradeButtonClickScript : MonoBehaviour {

	public HeroRoomWindow heroWindow;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnClick ()
	{
	
		MusicManager.GetInstance().PlayButtonClickSound();
	
		CDPlayerHeroManager.GetInstance().NotifyHeroDowngrade(heroWindow.SelectedHeroId);
		// Refreshes so labels and the cached cost follow the new level.
		heroWindow.UpdateDataStatus();	
	}
}
