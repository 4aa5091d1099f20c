/*
 * Drives the sprite of one field unit, enemy or player army, through walk and attack animations,
 * building frame names from a per-type prefix. Start or ReinitData loads the timings, sprite
 * offsets and combat values for the type chosen by SetEnemyType or SetArmyType, so those setters
 * must run before Start. Each Update advances a shared frame counter. When a loop finishes, walk
 * may switch to attack, and attack, once its wall-clock gap has passed, may switch back.
 * EnterState records the state and moves the image so attack frames line up.
 */
using UnityEngine;
using System;

public class CDEnemyDescScript : MonoBehaviour {

	//动作状态
	public const int ACTION_STATE_IDLE = 1;
	public const int ACTION_STATE_WALK = 2;
	public const int ACTION_STATE_ATTACK = 3;

	public const int STATE_CHANGE_FACTOR = 6;

	private int frameIndex;

	//状态攻击需计数的时间间隔
	private float attackTimeGap = 0f;

	private int actionState = ACTION_STATE_WALK;

	//记录小怪的敌我属性
	private bool enemyFlag = true;
	//小怪种类
	private int enemyType = 1;
	//小怪图片前缀
	private string spriteNamePrefix = "Enemy1";
	//记录开始
	private DateTime lastAttackTime;
	//小怪活动参数
	private int walkSpriteNum;
	private int walkSpriteFrameSpeed;
	private int attackSpriteNum;
	private int attackSpriteFrameSpeed;
	private int attackSpriteFixX;
	private int attackSpriteFixY;
	private int attackMin;
	private int attackMax;
	private int hp;
	private CDUnit.AttackType attackType;
	private CDUnit.DefenseType defenseType;

	private UISprite sprite;

	public void SetEnemyType(int type){
		enemyFlag = true;
		enemyType = type;
	}

	public void SetArmyType(int type){
		enemyFlag = false;
		enemyType = type;
	}

	public CDUnit.AttackType AttackType{
		get{
			return attackType;
		}
	}

	public CDUnit.DefenseType DefenseType{
		get{
			return defenseType;
		}
	}

	// Use this for initialization
	void Start () {
		// The sprite has not been found yet here, so this only records the state and applies no
		// offset.
		EnterState(ACTION_STATE_WALK);
		frameIndex = 0;

		sprite = transform.FindChild("image").GetComponent(typeof(UISprite)) as UISprite;

		//待机动画
		sprite.spriteName = spriteNamePrefix + "_" + "idle";
		sprite.MakePixelPerfect();
		
		lastAttackTime = DateTime.Now;

		if(enemyFlag){
			//根据类型获取参数
			CDEnemyUnit.GetParamsForEnemyType(enemyType,
			                                  out attackTimeGap,
			                                  out spriteNamePrefix,
			                                  out walkSpriteNum,
			                                  out walkSpriteFrameSpeed,
			                                  out attackSpriteNum,
			                                  out attackSpriteFrameSpeed,
			                                  out attackSpriteFixX,
			                                  out attackSpriteFixY,
			                                  out attackType,
			                                  out defenseType,
			                                  out attackMin,
			                                  out attackMax,
				                              out hp);
		}else{
			// The army lookup fills no attackMin, attackMax or hp, so those keep their earlier
			// values.
			CDPlayerArmyUnit.GetParamsForEnemyType(enemyType,
			                                       out attackTimeGap,
			                                       out spriteNamePrefix,
			                                       out walkSpriteNum,
			                                       out walkSpriteFrameSpeed,
			                                       out attackSpriteNum,
			                                       out attackSpriteFrameSpeed,
			                                       out attackSpriteFixX,
			                                       out attackSpriteFixY,
			                                       out attackType,
			                                       out defenseType);
		}
	}

	// Update is called once per frame
	void Update () {
		frameIndex++;
		switch(actionState){
		case ACTION_STATE_IDLE:
			break;		
		case ACTION_STATE_WALK:
			//状态切换
			if(frameIndex/walkSpriteFrameSpeed + 1 > walkSpriteNum){
				frameIndex = 0;
				//随机改变状态
				if(UnityEngine.Random.Range(1,STATE_CHANGE_FACTOR) == 1){
					EnterState(ACTION_STATE_ATTACK);
					lastAttackTime = DateTime.Now;
				}
			}
			
			//行走动画
			sprite.spriteName = spriteNamePrefix + "_" + "walk" + "_" + (frameIndex/walkSpriteFrameSpeed + 1);
			sprite.MakePixelPerfect();
			break;
		case ACTION_STATE_ATTACK:
			//attack状态根据时间间隔进行计数
			//状态切换
			if(frameIndex/attackSpriteFrameSpeed + 1 > attackSpriteNum){
				DateTime currentAttackTime = DateTime.Now;
				//如果时间差大于等于时间间隔，则再循环一遍
				if(currentAttackTime.Subtract(lastAttackTime).TotalSeconds >= attackTimeGap){
					frameIndex = 0;
					lastAttackTime = currentAttackTime;
					//随机改变状态
					if(UnityEngine.Random.Range(1,STATE_CHANGE_FACTOR) == 1){
						EnterState(ACTION_STATE_WALK);
					}
				}
				
			}else{
				sprite.spriteName = spriteNamePrefix + "_" + "attack" + "_" + (frameIndex/attackSpriteFrameSpeed + 1);
				sprite.MakePixelPerfect();
			}

			break;
		default:
			break;
		}

		
	}

	/// <summary>
	/// Restores the walk state, the zeroed counter and the attack clock, and reloads parameters for
	/// the current type as Start does. It neither searches for the image nor sets the idle frame.
	/// Once the sprite has been found, EnterState also resets its position.
	/// </summary>
	public void ReinitData(){
		EnterState(ACTION_STATE_WALK);
		frameIndex = 0;
		
		lastAttackTime = DateTime.Now;
		if(enemyFlag){
			//根据类型获取参数
			CDEnemyUnit.GetParamsForEnemyType(enemyType,
			                                  out attackTimeGap,
			                                  out spriteNamePrefix,
			                                  out walkSpriteNum,
			                                  out walkSpriteFrameSpeed,
			                                  out attackSpriteNum,
			                                  out attackSpriteFrameSpeed,
			                                  out attackSpriteFixX,
			                                  out attackSpriteFixY,
			                                  out attackType,
			                                  out defenseType,
			                                  out attackMin,
			                                  out attackMax,
				                              out hp);
		}else{
			CDPlayerArmyUnit.GetParamsForEnemyType(enemyType,
			                                       out attackTimeGap,
			                                       out spriteNamePrefix,
			                                       out walkSpriteNum,
			                                       out walkSpriteFrameSpeed,
			                                       out attackSpriteNum,
			                                       out attackSpriteFrameSpeed,
			                                       out attackSpriteFixX,
			                                       out attackSpriteFixY,
			                                       out attackType,
			                                       out defenseType);
		}
	}

	public void EnterState(int targetState){
		actionState = targetState;
		if(sprite == null){
			return;
		}
		// Idle and walk frames sit at the origin. Attack frames are shifted left by
		// attackSpriteFixX and up by attackSpriteFixY, and z is kept.
		switch(targetState){
		case ACTION_STATE_IDLE:
		case ACTION_STATE_WALK:
			sprite.transform.localPosition = new Vector3(0, 0, sprite.transform.localPosition.z);
			break;
		case ACTION_STATE_ATTACK:
			sprite.transform.localPosition = new Vector3(-attackSpriteFixX, attackSpriteFixY, sprite.transform.localPosition.z);
			break;
		default:
			break;
		}
	}

}
