using UnityEngine;

// Summary: Runs on the score factor sprite of the totem ("x2".."x5"). While splashing, the sprite
// swells by up to SPLASH_SCALE and back every SPLASH_FRAMES frames; otherwise it keeps its size.
public class ScoreFactorSplash : MonoBehaviour
{
	private const int SPLASH_FRAMES = 10;
	private const float SPLASH_SCALE = 0.2f;
	
	private bool _splashing;
	private int _frames;
	private Vector3 _origScale;

	// Use this for initialization
	void Start()
	{
		_origScale = base.transform.localScale;
	}
	
	public void Splash(bool on)
	{
		_splashing = on;
	}

	// Update is called once per frame
	void Update()
	{
		if(!_splashing)
		{
			_frames = 0;
			base.transform.localScale = _origScale;
			return;
		}
		_frames = (_frames + 1) % SPLASH_FRAMES;
		float s = 1f + SPLASH_SCALE * (1f - Mathf.Abs(2f * _frames / SPLASH_FRAMES - 1f));
		base.transform.localScale = new Vector3(_origScale.x * s, _origScale.y * s, _origScale.z);
	}
}
