/*
 * Acts as one of the encyclopedia tabs. A click plays the button sound and passes tapsIndex to the
 * window, which calls SetSelected on every tab to brighten and enlarge the chosen one.
 */
using UnityEngine;

public class EncyclopediaTapsButton : MonoBehaviour {
	
	public EncyclopediaWindow _encyclopediaWindow = null;
	private UISprite _sprite = null;
	public int tapsIndex = 1;
	public const float FOCUS_SCALE = 1.2f;

	// Use this for initialization
	void Start () {
		_sprite = this.transform.FindChild("bg").GetComponent(typeof(UISprite)) as UISprite; 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick ()
	{
	
		MusicManager.GetInstance().PlayButtonClickSound();
		_encyclopediaWindow.NotifyTapButtonClicked(tapsIndex);
	}
	
	public void SetSelected(bool selected)
	{
		// The window's Start can call this before this object's own Start has cached the sprite,
		// since Unity sets no Start order between objects.
		if(_sprite == null) //iOS bug
		{
			_sprite = this.transform.FindChild("bg").GetComponent(typeof(UISprite)) as UISprite;
		}
		if(selected == true)
		{
			_sprite.color= new Color(1, 1, 1, 1);
			this.transform.localScale = new Vector3(FOCUS_SCALE, FOCUS_SCALE, FOCUS_SCALE);
		}
		else
		{
			_sprite.color= new Color(0.8f, 0.8f, 0.8f, 1);
			this.transform.localScale = new Vector3(1, 1, 1);
		}
	}
}
