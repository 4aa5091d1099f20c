/*
 * Drives a single hero projectile in a Unity scene. It flies toward either a live unit or a fixed
 * point, each frame animating its sprite, turning to face its heading and rising on an arc. On
 * arrival it destroys itself and applies the firing hero's effect. Unit shots deal damage, status
 * effects, heals or kills. Point shots trigger a skill effect at the point, or summon for hero 10.
 * The spawner must call the setters, above all SetTargetUnit or SetTargetPosition and SetHeroId,
 * before the first frame runs.
 */
using UnityEngine;

public class CDPlayerHeroBullet : MonoBehaviour {
	string spriteNamePrefix = "HeroRed";
	const int OFFSET_Y_START = 50;
	const int OFFSET_Y_DECREASE_STEP = 1;
	int totalFrameCount = 2;
	float speed = 800;
	float OFFSET_Y_FACTOR = 0.03f;
	int headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
	
	UISprite sprite;
	CDMovableUnit targetUnit;
	Vector3 targetPosition;
	bool usePostionFlag = false;
	int frameIndex = 0;
	int heroId = 0;
	
	int offsetY = 0;
	Quaternion origRotation;	

	// Use this for initialization
	void Start () {
		sprite = transform.FindChild("image").GetComponent(typeof(UISprite)) as UISprite;
		sprite.spriteName = spriteNamePrefix + "_bullet_1";
		sprite.MakePixelPerfect();
		offsetY = OFFSET_Y_START;
		
		origRotation = transform.localRotation;
		
		// heroId still holds its default of 0 unless SetHeroId ran before Start, so the hero 7
		// scatter only applies when the spawner set it right after creation. The scatter shifts
		// the bullet and the target point by the same random offset.
		if (CDPlayerHero.HERO_UNIT_HERO_7 == heroId) {
			int xStep = UnityEngine.Random.Range(-20, 20);
			int yStep = UnityEngine.Random.Range(-20, 20);
			transform.localPosition = new Vector3(transform.localPosition.x + xStep, transform.localPosition.y + yStep, transform.localPosition.z);
			
			targetPosition = new Vector3(targetPosition.x + xStep, targetPosition.y + yStep, targetPosition.z);			
		}
	}
	
	// Update is called once per frame
	void Update () {
		frameIndex++;
		
		// Cycles the frame suffix from 1 to totalFrameCount. With 2 frames, frameIndex 1 gives
		// _bullet_2, then 2 gives _bullet_1, and so on.
		sprite.spriteName = spriteNamePrefix + "_bullet_" + (frameIndex % totalFrameCount + 1);
		sprite.MakePixelPerfect();
		
		// In unit mode, a bullet whose target has died vanishes without hitting anything.
		if (!usePostionFlag && targetUnit.IsDied()) {
			Destroy(gameObject);
			return;	
		}
		
		Vector3 target;
		if (usePostionFlag == true) {
			target = targetPosition;	
		} else {
			// Aims at the unit's vertical middle, its y plus half its scale, while keeping the
			// bullet's own z.
			target = new Vector3(targetUnit.transform.localPosition.x,
								 targetUnit.transform.localPosition.y + targetUnit.transform.localScale.y / 2,
								 transform.localPosition.z);
		}

		// headDirection records the current flip, so the 180 degree turn about Y happens only when
		// the target crosses sides and is not repeated every frame.
		if ( (target.x < transform.localPosition.x) && headDirection == CDUnit.HEAD_DIRECTION_RIGHT ) {
			sprite.transform.Rotate(new Vector3(0, 1, 0), 180);
			headDirection = CDUnit.HEAD_DIRECTION_LEFT;
		}
		
		if ( (target.x > transform.localPosition.x) && headDirection == CDUnit.HEAD_DIRECTION_LEFT ) {
			sprite.transform.Rotate(new Vector3(0, 1, 0), -180);
			headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
		}
		
		Vector3 direction = target - transform.localPosition;
		// This value is only the landing threshold; the move below uses speed * deltaTime with no
		// minimum. For example, speed 800 at 1/60 s gives about 13.3, which is raised to 50.
		float distance = speed * Time.deltaTime;
		
		if (distance < 50) {
			distance = 50;	
		}
		
		// A hero 8 bullet can hit whatever enemy the engine reports near its current position
		// mid-flight, ending its flight before it reaches the target.
		if (CDPlayerHero.HERO_UNIT_HERO_8 == heroId) {
			CDMovableUnit u = BattleEngine.GetInstance().GetHero8CrashEnemy(transform.localPosition);
			if (u != null) {
				int a = UnityEngine.Random.Range(CDPlayerHeroManager.GetInstance().GetAttackAmountMin(CDPlayerHero.HERO_UNIT_HERO_8), CDPlayerHeroManager.GetInstance().GetAttackAmountMax(CDPlayerHero.HERO_UNIT_HERO_8));
				u.ApplyHeroAttack(a);
				Debug.Log("Enemy  attacked by hero 8 with a=" + a);
				Destroy(gameObject);
				
				u.AttackWithEffect(CDMovableUnit.ATTACK_EFFECT_BOMB_1);
						
				return;
			}
		}
		
		// A bullet lands once it is nearer than one step (at least 50 units), so it cannot step
		// past its target and back again.
		if (direction.magnitude < distance) {
			Destroy(gameObject);
			
			if (usePostionFlag == true) {
				if (heroId == CDPlayerHero.HERO_UNIT_HERO_10) {
					BattleEngine.GetInstance().BirthAZombie(targetPosition, 
															CDPlayerHeroManager.GetInstance().GetHero10SummonNum(),
															CDPlayerHeroManager.GetInstance().GetHero10SummonSkeletonLevel());
				} else {
					BattleEngine.GetInstance().InvokeSkillEffectAt(heroId, targetPosition);
					MusicManager.GetInstance().PlaySE(134, 100, 4);
				}
			} else {
				switch (heroId) {
					case CDPlayerHero.HERO_UNIT_HERO_1:
						targetUnit.ApplyHeroAttack(UnityEngine.Random.Range(CDPlayerHeroManager.GetInstance().GetAttackAmountMin(CDPlayerHero.HERO_UNIT_HERO_1), CDPlayerHeroManager.GetInstance().GetAttackAmountMax(CDPlayerHero.HERO_UNIT_HERO_1)));
						targetUnit.AttackWithEffect(CDMovableUnit.ATTACK_EFFECT_FIRE);
						MusicManager.GetInstance().PlaySE(122, 100, 4);
						break;
					case CDPlayerHero.HERO_UNIT_HERO_2:						
						targetUnit.ApplyHeroAttack(UnityEngine.Random.Range(CDPlayerHeroManager.GetInstance().GetAttackAmountMin(CDPlayerHero.HERO_UNIT_HERO_2), CDPlayerHeroManager.GetInstance().GetAttackAmountMax(CDPlayerHero.HERO_UNIT_HERO_2)));
						targetUnit.AttackWithEffect(CDMovableUnit.ATTACK_EFFECT_BOMB_1);
						MusicManager.GetInstance().PlaySE(124, 100, 4);
						break;
					case CDPlayerHero.HERO_UNIT_HERO_3:
						targetUnit.ApplyHeroAttack(UnityEngine.Random.Range(CDPlayerHeroManager.GetInstance().GetAttackAmountMin(CDPlayerHero.HERO_UNIT_HERO_3), CDPlayerHeroManager.GetInstance().GetAttackAmountMax(CDPlayerHero.HERO_UNIT_HERO_3)));
						// The slow percent becomes a fraction, so 30 becomes 0.3.
						targetUnit.AttackWithStateEffect(CDMovableUnit.ATTACK_EFFECT_ICE_SLOW, CDPlayerHeroManager.GetInstance().GetHero3SlowLastTime(), CDPlayerHeroManager.GetInstance().GetHero3SlowPercent() * 1.0f / 100.0f);
						MusicManager.GetInstance().PlaySE(126, 100, 4);
						break;
					case CDPlayerHero.HERO_UNIT_HERO_4:
						targetUnit.ApplyHeroAttack(UnityEngine.Random.Range(CDPlayerHeroManager.GetInstance().GetAttackAmountMin(CDPlayerHero.HERO_UNIT_HERO_4), CDPlayerHeroManager.GetInstance().GetAttackAmountMax(CDPlayerHero.HERO_UNIT_HERO_4)));
						targetUnit.AttackWithStateEffect(CDMovableUnit.ATTACK_EFFECT_ICE_FREEZE, CDPlayerHeroManager.GetInstance().GetHero4FreezeLastTime(), 0.4f);
						MusicManager.GetInstance().PlaySE(128, 100, 4);
						break;
					case CDPlayerHero.HERO_UNIT_HERO_5:
						targetUnit.ApplyHeroAttack(UnityEngine.Random.Range(CDPlayerHeroManager.GetInstance().GetAttackAmountMin(CDPlayerHero.HERO_UNIT_HERO_5), CDPlayerHeroManager.GetInstance().GetAttackAmountMax(CDPlayerHero.HERO_UNIT_HERO_5)));
						targetUnit.AttackWithStateEffect(CDMovableUnit.ATTACK_EFFECT_TREE, CDPlayerHeroManager.GetInstance().GetHero5WindingLastTime(), 0.4f);
						MusicManager.GetInstance().PlaySE(130, 100, 4);
						break;
					case CDPlayerHero.HERO_UNIT_HERO_6:
						targetUnit.ApplyStateEffect(CDMovableUnit.ATTACK_EFFECT_HEAL, CDPlayerHeroManager.GetInstance().GetHero6HealLastTime(), UnityEngine.Random.Range(CDPlayerHeroManager.GetInstance().GetAttackAmountMin(CDPlayerHero.HERO_UNIT_HERO_6), CDPlayerHeroManager.GetInstance().GetAttackAmountMax(CDPlayerHero.HERO_UNIT_HERO_6)));
						MusicManager.GetInstance().PlaySE(132, 100, 4);
						break;
					case CDPlayerHero.HERO_UNIT_HERO_9:
						targetUnit.ApplyPercentAttack(CDPlayerHeroManager.GetInstance().GetHero9AttackHPPercent() * 1.0f / 100.0f);
						MusicManager.GetInstance().PlaySE(138, 100, 4);
						break;
					case CDPlayerHero.HERO_UNIT_HERO_11:
						// The integer Random.Range excludes 100, so the roll is 1 to 99. A ratio
						// of 25 kills outright on 25 of those 99 rolls and otherwise deals normal
						// damage.
						if (UnityEngine.Random.Range(1, 100) <= CDPlayerHeroManager.GetInstance().GetHero11ShootRatio()) {
							targetUnit.ApplyKillEnemy();		
						} else {
							targetUnit.ApplyHeroAttack(UnityEngine.Random.Range(CDPlayerHeroManager.GetInstance().GetAttackAmountMin(CDPlayerHero.HERO_UNIT_HERO_11), CDPlayerHeroManager.GetInstance().GetAttackAmountMax(CDPlayerHero.HERO_UNIT_HERO_11)));	
						}
						
						MusicManager.GetInstance().PlaySE(142, 100, 4);
						break;
					case CDPlayerHero.HERO_UNIT_HERO_12:
						targetUnit.ApplyStateEffect(CDMovableUnit.ATTACK_EFFECT_CRAZY, CDPlayerHeroManager.GetInstance().GetHero12ViolentLastTime(), 2.0f);
						MusicManager.GetInstance().PlaySE(144, 100, 4);
						break;
				}
			}
		} else {
			direction.Normalize();
			
			direction *= speed * Time.deltaTime;	//with frame rate control
			// Adds upward lift in proportion to the horizontal gap, and it is not scaled by
			// deltaTime. At 300 units away with factor 0.03 the lift is 9 units per frame, and it
			// fades to zero as x closes in.
			direction += new Vector3(0, Mathf.Abs(target.x - transform.localPosition.x) * OFFSET_Y_FACTOR, 0);

			transform.localPosition += direction;		
			// Rotation is reset each frame before turning, so the turns below do not build up.
			transform.localRotation = origRotation;
		
			if (heroId == CDPlayerHero.HERO_UNIT_HERO_10) {
				transform.Rotate(new Vector3(0, 0, 1), 270);
			} else if (heroId == CDPlayerHero.HERO_UNIT_HERO_7) {
				transform.Rotate(new Vector3(0, 0, 1), 270);
			} else if (direction.x >= 0){
				// Converts the heading slope to degrees. For leftward motion the angle is offset
				// by 180 so the sprite points backward along the path.
				transform.Rotate(new Vector3(0, 0, 1), (Mathf.Atan(direction.y / direction.x) * 180 / 3.1415926f));
			} else {
				transform.Rotate(new Vector3(0, 0, 1), (Mathf.Atan(direction.y / direction.x) * 180 / 3.1415926f - 180));
			}
		}
	}
	
	public void SetSpriteNamePrefix(string s) {
		spriteNamePrefix = s;
	}
	
	public void SetTotalFrame(int t) {
		totalFrameCount = t;
	}
	
	/// <summary>
	/// Switches the bullet to unit mode, where Update reads the target unit each frame.
	/// </summary>
	public void SetTargetUnit(CDMovableUnit u) {
		targetUnit = u;
		usePostionFlag = false;
	}

	/// <summary>
	/// Point mode clears the unit, so Update never reads it; on landing the bullet fires a skill at
	/// this point.
	/// </summary>
	public void SetTargetPosition(Vector3 v) {
		targetUnit = null;
		usePostionFlag = true;		
		
		targetPosition = v;
	}
	
	public void SetHeroId(int id) {
		heroId = id;	
	}

	/// <summary>
	/// Speed is in local units per second, since Update multiplies it by deltaTime.
	/// </summary>
	public void SetSpeed(int value) {
		speed = value;	
	}
	
	/// <summary>
	/// Sets the arc strength used in the lift step; 0 gives a straight path.
	/// </summary>
	public void SetYFactor (float f) {
		OFFSET_Y_FACTOR = f;
	}
}
