/*
 * Sets up one army icon from the number at the end of its GameObject name, then lets the player
 * press and click it to open that army's description window. Index 13 always responds, indices
 * above 13 never do, and any other index responds only once its army is unlocked.
 */
using UnityEngine;

public class ArmyIconScript : MonoBehaviour {
	public const int RANDOM_ROTATE = 5;
	
	private UISprite _sprite;
	private int _armyIndex=1;
	
	// Use this for initialization
	void Start () {
		_sprite = (UISprite)this.transform.FindChild("icon").GetComponent(typeof(UISprite));
		// Everything from the tenth character of the name onward must be digits, or int.Parse
		// throws.
		_armyIndex = int.Parse(this.name.Substring(9));
		_sprite.spriteName = "BattleArmyUnit"+_armyIndex;
		
		// Integer Random.Range excludes its maximum, so the tilt is a whole number of degrees from
		// -5 to 4.
		_sprite.transform.Rotate(new Vector3(0,0,1), Random.Range(-RANDOM_ROTATE, RANDOM_ROTATE));
	}

	// Update is called once per frame
	void Update () {
		
	}
	
	void OnPress(bool p) {
		if(_armyIndex > 13) // 13精英保留
			return;
		
		if (_armyIndex!=13 && !CDArmyUpgradeManager.GetInstance().IsArmyUnlocked(_armyIndex)) {
			return;
		}
		
		if(p)
 			_sprite.color = new Color(0.4f, 0.4f, 0.4f, 1);
		else
			_sprite.color = new Color(1, 1, 1, 1);
	}

	void OnClick() {
		if(_armyIndex > 13) // 13精英保留
			return;
		
		if (_armyIndex!=13 && !CDArmyUpgradeManager.GetInstance().IsArmyUnlocked(_armyIndex)) {
			return;
		}
		
		MusicManager.GetInstance().PlayButtonClickSound();
		
		MessageWindow.GetInstance().ShowArmyDescWindow(_armyIndex, "Army");			     
	}
}
