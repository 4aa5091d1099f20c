using UnityEngine;

// Summary: Runs on the boss's attack bullets (GameEngine.bossBulletPrefab).
// A bullet flies from the boss anchor to its fruit in FLY_FRAMES frames and turns it into the
// bullet type. GameEngine.FlyingBossBullet counts the bullets in flight (BossAtttacking blocks
// swaps meanwhile): one more when a bullet gets its target, one less when it lands.
public class BossAttackBulletScript : MonoBehaviour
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
	
	public void SetTargetCube(GameCube cube)
	{
		_targetCube = cube;
		GameEngine.GetInstance().FlyingBossBullet++;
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
		
		GameEngine.GetInstance().FlyingBossBullet--;
		if(_targetCube != null && !_targetCube.IsDestroying())
		{
			_targetCube.ChangeCubeType(_bulletType);
			GameEngine.GetInstance().NotifyCubeTypeChanged(_targetCube.GetCOX(), _targetCube.GetCOY(), _bulletType);
		}
		Destroy(base.gameObject);
	}
}
