using UnityEngine;

// Summary: Runs on the boss's attack bullets (GameEngine.bossBulletPrefab).
// A bullet flies from the boss anchor to its fruit and turns it into the bullet type, as a
// pumpkin's bean does. GameEngine.FlyingBossBullet counts the bullets in flight (BossAtttacking
// blocks swaps meanwhile): one more when a bullet gets its target, one less when it lands.
public class BossAttackBulletScript : PumpkinBulletScript
{
	public override void SetTargetCube(GameCube cube)
	{
		base.SetTargetCube(cube);
		GameEngine.GetInstance().FlyingBossBullet++;
	}
	
	protected override void Landed()
	{
		GameEngine.GetInstance().FlyingBossBullet--;
	}
}
