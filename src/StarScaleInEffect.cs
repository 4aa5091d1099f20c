using UnityEngine;

// Summary: Runs on the star effect of the stage-clear panel (GameEngine.starScaleInPrefab).
// The star starts START_FACTOR times its target scale and transparent, shrinks onto the target
// scale and shows in SCALE_FRAMES frames, then tells StagePassPanel (StageStarScaleFinish) and is
// removed.
public class StarScaleInEffect : MonoBehaviour
{
	private const int SCALE_FRAMES = 10;
	private const float START_FACTOR = 3f;
	
	private Vector3 targetScale;
	private int _frames;
	private UISprite _sprite;
	
	//星星最后的大小
	public Vector3 TargetScale
	{
		get { return this.targetScale; }
		set { this.targetScale = value; }
	}

	// Use this for initialization
	void Start()
	{
		_frames = 0;
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
		base.transform.localScale = new Vector3(targetScale.x * START_FACTOR, targetScale.y * START_FACTOR, targetScale.z);
		if(_sprite != null)
		{
			_sprite.alpha = 0;
		}
	}

	// Update is called once per frame
	void Update()
	{
		_frames++;
		float f = START_FACTOR - (START_FACTOR - 1f) * _frames / SCALE_FRAMES;
		base.transform.localScale = new Vector3(targetScale.x * f, targetScale.y * f, targetScale.z);
		if(_sprite != null)
		{
			_sprite.alpha = (float)_frames / SCALE_FRAMES;
		}
		if(_frames >= SCALE_FRAMES)
		{
			StagePassPanel.GetInstance().StageStarScaleFinish();
			Destroy(base.gameObject);
		}
	}
}
