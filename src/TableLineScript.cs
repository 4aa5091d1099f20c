using UnityEngine;

public class TableLineScript : MonoBehaviour {
	
	private UISprite			_sprite;
	
	// Use this for initialization
	void Start () {
		_sprite = this.GetComponent(typeof(UISprite)) as UISprite;	
		
		// Fixes this line's tint at startup, whatever colour is set on the sprite.
		_sprite.color = new Color(0.8f,0.5f,0f,1f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
