using UnityEngine;

/// <summary>
/// Screen overlay that flashes when an enemy hits the player's base: Flash raises the overlay's
/// alpha to FLASH_ALPHA and Update fades it back to 0 over a few frames.
/// </summary>
public class CameraFlash : MonoBehaviour {
	public const float FLASH_ALPHA = 0.5f;
	public const float FLASH_ALPHA_STEP = 0.1f;

	private static CameraFlash _instance;

	// A full-screen sprite or colour on its own object.
	public UISprite flashSprite;

	public static CameraFlash GetInstance(){
		return _instance;
	}

	// Use this for initialization
	void Start () {
		_instance = this;
		flashSprite.alpha = 0;
	}

	// Update is called once per frame
	void Update () {
		if(flashSprite.alpha > 0)
		{
			flashSprite.alpha -= FLASH_ALPHA_STEP;
			if(flashSprite.alpha < 0)
			{
				flashSprite.alpha = 0;
			}
		}
	}

	public void Flash(){
		flashSprite.alpha = FLASH_ALPHA;
	}
}
