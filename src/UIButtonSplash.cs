/*
 * Darks the button's Background sprite to 40% grey while it is pressed and sets it to plain white
 * on release.
 */
using UnityEngine;

public class UIButtonSplash : MonoBehaviour {

	private const int	SPLASH_FRAME	=	60;
	private bool		_splash;
	private int			_splashIndex;
	private UISprite	_sprite;
	private Color		_orignalColor;
	
	// Use this for initialization
	void Start () {
		_splash = false;
		// Requires a child named Background carrying a UISprite.
		_sprite = transform.FindChild("Background").GetComponent(typeof(UISprite)) as UISprite;
		_orignalColor = _sprite.color;
	}
	
	void Update () {
		if(_splash == true){
		}
	}
	
	void OnPress(bool pressed){
		if(pressed){
			_splash = true;
			_splashIndex = 0;
		}
		if(pressed){
			_sprite.color = new Color(0.4f,0.4f,0.4f,1.0f);
		}else {
			_sprite.color = new Color(1f,1f,1f,1);
		}
	}
}
