using UnityEngine;

// Summary: Runs on the beans a full-grown pumpkin shoots (GameEngine.pumpkinBulletPrefab).
// A bean flies to its fruit in FLY_FRAMES frames and turns it into the bullet type; GameEngine
// counts it in FlyingBeansNum when it is shot, and it is taken off on arrival.
public class PumpkinBulletScript : MonoBehaviour
{
	private const int FLY_FRAMES = 15;
	
	private int _bulletType;
	private GameCube _targetCube;
	private int _frames;

	// Use this for initialization
	void Start()
	{
		_frames = 0;
	}
	
	public void SetBulletType(int t)
	{
		_bulletType = t;
	}
	
	public virtual void SetTargetCube(GameCube cube)
	{
		_targetCube = cube;
	}
	
	// The bean is taken off the count of beans in flight.
	protected virtual void Landed()
	{
		GameEngine.GetInstance().FlyingBeansNum--;
	}

	// Update is called once per frame
	void Update()
	{
		_frames++;
		if(_targetCube != null)
		{
			base.transform.localPosition = base.transform.localPosition + (_targetCube.transform.localPosition - base.transform.localPosition) / (FLY_FRAMES - _frames + 1);
		}
		if(_frames < FLY_FRAMES)
			return;
		
		Landed();
		if(_targetCube != null && !_targetCube.IsDestroying())
		{
			_targetCube.ChangeCubeType(_bulletType);
			GameEngine.GetInstance().NotifyCubeTypeChanged(_targetCube.GetCOX(), _targetCube.GetCOY(), _bulletType);
		}
		Destroy(base.gameObject);
	}
}
