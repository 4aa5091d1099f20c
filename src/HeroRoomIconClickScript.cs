/*
 * Forwards an icon click to the HeroRoomWindow found four parents up, passing heroIndex and the
 * icon's parent object, which receives the focus sprite.
 */
using UnityEngine;

public class HeroRoomIconClickScript : MonoBehaviour {

	private HeroRoomWindow _heroWindow = null;
	private UISprite _sprite = null;
	public int heroIndex = 1;

	// Use this for initialization
	void Start () {
		_sprite = this.GetComponent(typeof(UISprite)) as UISprite;
		// The window must sit exactly four levels above this icon.
		_heroWindow = this.transform.parent.parent.parent.parent.GetComponent(typeof(HeroRoomWindow)) as HeroRoomWindow;
	}
	
	// Update is called once per frame
	void Update () {

	}
	void OnClick ()
	{

		MusicManager.GetInstance().PlayButtonClickSound();

		_heroWindow.NotifyHeroIconClicked(heroIndex, this.transform.parent.gameObject);

	}
}
