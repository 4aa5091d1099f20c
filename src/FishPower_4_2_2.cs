using UnityEngine;

// Summary: Runs on the bubbles of a fish power (GameEngine.fishPowerPrefab_4_2_2).
// Each bubble starts somewhere around the target, drifts into it in FLY_FRAMES frames, shrinking,
// and is removed.
public class FishPower_4_2_2 : MonoBehaviour
{
	private const int FLY_FRAMES = 15;
	private const float START_DISTANCE = 150f;
	
	private Vector3 _target;
	private Vector3 _origScale;
	private int _frames;

	// Use this for initialization
	void Start()
	{
		_frames = 0;
		_origScale = base.transform.localScale;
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
		base.transform.localPosition = base.transform.localPosition + (_target - base.transform.localPosition) / (FLY_FRAMES - _frames + 1);
		float f = 1f - (float)_frames / FLY_FRAMES;
		base.transform.localScale = new Vector3(_origScale.x * f, _origScale.y * f, _origScale.z);
		if(_frames >= FLY_FRAMES)
		{
			Destroy(base.gameObject);
		}
	}
}
