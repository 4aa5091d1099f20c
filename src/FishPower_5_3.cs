using UnityEngine;

// Summary: Runs on the rays of the five-in-a-row fish power (GameEngine.fishPowerPrefab_5_3).
// A ray starts at the start size, turned by the start angle, and grows to the end size during the
// first phase; then it fades by the alpha step each frame and is removed at the second phase
// frame.
public class FishPower_5_3 : MonoBehaviour
{
	private Vector3 _startSize;
	private Vector3 _endSize;
	private int _growFrames;
	private int _lifeFrames;
	private float _alphaStep;
	private float _alpha = 1f;
	private int _frames;
	private UISprite _sprite;

	// Use this for initialization
	void Start()
	{
		_frames = 0;
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
		base.transform.localScale = _startSize;
	}
	
	public void SetStartSize(int w, int h)
	{
		_startSize = new Vector3(w, h, 1);
	}
	
	public void SetEndSize(int w, int h)
	{
		_endSize = new Vector3(w, h, 1);
	}
	
	//第一阶段（变大）结束帧和第二阶段（消失）结束帧
	public void SetPhaseFrame(int grow, int life)
	{
		_growFrames = grow;
		_lifeFrames = life;
	}
	
	public void SetStartRotation(int degree)
	{
		base.transform.Rotate(new Vector3(0, 0, 1), degree);
	}
	
	public void SetAlphaStep(float step)
	{
		_alphaStep = step;
	}

	// Update is called once per frame
	void Update()
	{
		_frames++;
		if(_frames <= _growFrames)
		{
			base.transform.localScale = _startSize + (_endSize - _startSize) * ((float)_frames / _growFrames);
		}
		else
		{
			_alpha -= _alphaStep;
			if(_sprite != null)
			{
				_sprite.alpha = _alpha;
			}
		}
		if(_frames >= _lifeFrames || _alpha <= 0)
		{
			Destroy(base.gameObject);
		}
	}
}
