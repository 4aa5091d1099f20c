using UnityEngine;

// Summary: Runs on the bullets of the five-in-a-row fish power (GameEngine.fishPowerPrefab_5_4).
// A bullet flies from the centre of the five to a cube of the same type in FLY_FRAMES frames,
// crushes it there (GameEngine.NotifyFishPower5CrushAt, then a power hit on the cube) and is
// removed. GameEngine.FishPower5BulletNum counts the bullets in flight.
public class FishPower_5_4 : MonoBehaviour
{
	private const int FLY_FRAMES = 15;
	
	private GameCube _targetCube;
	private int _frames;

	// Use this for initialization
	void Start()
	{
		_frames = 0;
	}
	
	public void SetTargetCube(GameCube cube)
	{
		_targetCube = cube;
		GameEngine.GetInstance().FishPower5BulletNum++;
	}

	// Update is called once per frame
	void Update()
	{
		_frames++;
		// The bullet lives in the power panel and the cube in the game panel, so it follows the
		// cube in world space.
		if(_targetCube != null)
		{
			base.transform.position = base.transform.position + (_targetCube.transform.position - base.transform.position) / (FLY_FRAMES - _frames + 1);
		}
		if(_frames < FLY_FRAMES)
			return;
		
		GameEngine.GetInstance().FishPower5BulletNum--;
		if(_targetCube != null && !_targetCube.IsDestroying())
		{
			GameEngine.GetInstance().NotifyFishPower5CrushAt(_targetCube);
			_targetCube.DestroyMeByPower();
		}
		Destroy(base.gameObject);
	}
}
