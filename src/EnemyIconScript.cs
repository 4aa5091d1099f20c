/*
 * Sets up one enemy icon from the number at the end of its GameObject name, showing the enemy's
 * own sprite when unlocked and a lock sprite otherwise, each with a small random tilt. Press
 * feedback and the description window work only for unlocked enemies.
 */
using UnityEngine;

public class EnemyIconScript : MonoBehaviour {
	public const int RANDOM_ROTATE = 5;
	
	private UISprite _sprite;
	private int _enemyIndex=1;
	
	// Use this for initialization
	void Start () {
		_sprite = (UISprite)this.transform.FindChild("icon").GetComponent(typeof(UISprite));
		// Everything from the tenth character of the name onward must parse as an integer.
		_enemyIndex = int.Parse(this.name.Substring(9));
		
		if (!CDEnemyManager.GetInstance().IsEnemyUnlockByIndex(_enemyIndex)) {
			_sprite.spriteName = "EnemyLock";	
			_sprite.transform.Rotate(new Vector3(0,0,1), Random.Range(-RANDOM_ROTATE, RANDOM_ROTATE));
		}
		else {
			_sprite.spriteName = "Enemy"+_enemyIndex+"Icon";
			_sprite.transform.Rotate(new Vector3(0,0,1), Random.Range(-RANDOM_ROTATE, RANDOM_ROTATE));
		}
		
	}

	// Update is called once per frame
	void Update () {
		
	}
	
	void OnPress(bool p) {
		// Unlock state is checked again on every press and click, not cached from Start.
		if (!CDEnemyManager.GetInstance().IsEnemyUnlockByIndex(_enemyIndex)) {
			return;
		}
		
		if(p)
 			_sprite.color = new Color(0.4f, 0.4f, 0.4f, 1);
		else
			_sprite.color = new Color(1, 1, 1, 1);
	}

	void OnClick() {
		if (!CDEnemyManager.GetInstance().IsEnemyUnlockByIndex(_enemyIndex)) {
			return;
		}
		
		MusicManager.GetInstance().PlayButtonClickSound();
		
		MessageWindow.GetInstance().ShowEnemyDescWindow(_enemyIndex, "Enemy");			     
	}
}
