/*
 * Forwards a click on an army room icon, with its index and its parent slot, to the
 * ArmyRoomWindow.
 */
using UnityEngine;

public class ArmyRoomIconClickScript : MonoBehaviour {
	private ArmyRoomWindow  _armyWindow;
	private UISprite _sprite;
	public int armyIndex=1;

	// Use this for initialization
	void Start () {
		_sprite = (UISprite)GetComponent(typeof(UISprite));	
		// The window must sit exactly four levels above this icon, or OnClick dereferences null.
		_armyWindow = (ArmyRoomWindow)this.transform.parent.parent.parent.parent.GetComponent(typeof(ArmyRoomWindow));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick() {
		MusicManager.GetInstance().PlayButtonClickSound();
		_armyWindow.NotifyArmyIconClicked(armyIndex, this.transform.parent.gameObject);
	}
}
