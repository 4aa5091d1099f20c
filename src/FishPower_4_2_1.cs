using UnityEngine;

// Summary: Runs on the streaks of a fish power (GameEngine.fishPowerPrefab_4_2_1).
// Each streak starts somewhere around the target, rushes into it in FLY_FRAMES frames, fading,
// and is removed.
public class FishPower_4_2_1 : MonoBehaviour
{
	private const int FLY_FRAMES = 10;
	private const float START_DISTANCE = 200f;
	
	private Vector3 _target;
	private int _frames;
	private UISprite _sprite;

	// Use this for initialization
	void Start()
	{
		_frames = 0;
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
	}
	
	//目标位置（_powerPanel中的本地坐标）
	public void SetTarget(Vector3 target)
	{
		_target = target;
		base.transform.localPosition = new Vector3(
			target.x + Random.Range(-START_DISTANCE, START_DISTANCE),
			target.y + Random.Range(-START_DISTANCE, START_DISTANCE),
			target.z);
	}

	// Update is called once per frame
	void Update()
	{
		_frames++;
		// An equal share of the remaining way each frame, so the last frame lands on the target.
		base.transform.localPosition = base.transform.localPosition + (_target - base.transform.localPosition) / (FLY_FRAMES - _frames + 1);
		if(_sprite != null)
		{
			_sprite.alpha = 1f - (float)_frames / FLY_FRAMES;
		}
		if(_frames >= FLY_FRAMES)
		{
			Destroy(base.gameObject);
		}
	}
}
