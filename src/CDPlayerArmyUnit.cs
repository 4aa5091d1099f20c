/*
 * Runs one player-side army unit as a per-frame state machine built on CDMovableUnit. Start loads
 * the type's animation and stat settings, finds the child "image" sprite and places the HP bars.
 * Each unpaused Update then refreshes the HP bar (which also detects death), advances the heal and
 * crazy effects, and acts on actionState. A unit walks its anchor path and, once BattleEngine
 * reports an enemy in radius, closes in on one side of it and loops an attack that deals damage on
 * one trigger frame; on death it plays a fall, fades and destroys itself. EnterState places the
 * sprite for each state, and SetArmyType must run before Start because Start reads armyType.
 */
using UnityEngine;

public class CDPlayerArmyUnit : CDMovableUnit
{
	public UISprite hpBarBg;
	public UISprite hpBarFg;
		
	/// <summary>
	/// Points at one of the tables below after InitParamsForArmyType runs; it stays null for an
	/// armyType outside 1-13.
	/// </summary>
	private float[] _armyData;
	/// <summary>
	/// InitParamsForArmyType reads these seven-value tables as follows: [0] defense type and [1]
	/// attack type as ints for IntToDefenseType and IntToAttackType, [2] attackable Y, [3]
	/// attackable width, [5] attack range, and [6] the fly flag, which is true when nonzero. HP,
	/// move speed, attack amounts and attack gap come from CDArmyUpgradeManager instead.
	/// </summary>
	private float[] army_1_1_Data = new float[]{0,1,3,17,15,18,0}; //士兵
	private float[] army_2_1_Data = new float[]{1,2,3,28,18,28,0}; //步枪兵
	private float[] army_3_1_Data = new float[]{1,2,3,14,15,12,0}; //铁甲兵
	private float[] army_4_1_Data = new float[]{3,1,3,21,15,21,0}; //冰城堡
	private float[] army_5_1_Data = new float[]{3,1,3,22,15,22,0}; //狼族酋长
	private float[] army_6_1_Data = new float[]{2,1,3,21,15,21,0}; //魔骑
	
	private float[] army_7_1_Data = new float[]{1,3,3,22,15,22,0}; //魔兽
	private float[] army_8_1_Data = new float[]{1,3,3,42,25,40,0}; //鹰
	private float[] army_9_1_Data = new float[]{2,1,3,30,15,30,0}; //象
	private float[] army_10_1_Data = new float[]{3,2,3,22,15,22,0}; //十字军战士
	
	private float[] army_11_1_Data = new float[]{2,2,3,15,15,10,0}; //神象
	
	private float[] army_12_1_Data = new float[]{2,4,3,54,15,72,0}; //圣灵祭师
	
	private float[] army_13_1_Data = new float[]{1,1,3,25,15,25,0}; //侍从
		
	/// <summary>
	/// Anchor path as flat x,y pairs, filled by SetAnchors; anchor n (1-based) sits at indices
	/// (n-1)*2 and (n-1)*2+1.
	/// </summary>
	private int[] anchors;
	/// <summary>
	/// Per-type animation settings: each ...Num is a frame count, and each ...FrameSpeed is the
	/// number of Update ticks one frame stays on screen. attackTriggerFrame is the 1-based attack
	/// frame that deals damage, and the Fix values offset the sprite in the attack and fall states.
	/// </summary>
	private int walkSpriteNum;
	private int walkSpriteFrameSpeed;
	private int attackSpriteNum;
	private int attackSpriteFrameSpeed;
	private int attackTriggerFrame;
	private int fallSpriteNum;
	private int fallSpriteFrameSpeed;
	private int attackSpriteFixX;
	private int attackSpriteFixY;
	private int fallSpriteFixX;
	private int fallSpriteFixY;
	/// <summary>
	/// Holds the fraction of a heal point carried from one frame to the next.
	/// </summary>
	private float healPart;
	/// <summary>
	/// In crazy mode each frame speed is divided by crazyFactor, so frames advance faster; the int
	/// cast truncates, e.g. 9 ticks at factor 2 gives 4.
	/// </summary>
	public int WalkSpriteFrameSpeed{
		get { 
			if(crazyFlag)
				return (int)(walkSpriteFrameSpeed*1.0f/crazyFactor); 
			else 
			 return walkSpriteFrameSpeed;
		}
	}
	public int AttackSpriteFrameSpeed{
		get { 
			if(crazyFlag)
				return (int)(attackSpriteFrameSpeed*1.0f/crazyFactor);
			else 
				return attackSpriteFrameSpeed; 
		}
	}
	
	public int FallSpriteFrameSpeed{
		get { 
			if(crazyFlag)
				return (int)(fallSpriteFrameSpeed*1.0f/crazyFactor);
			else 
				return fallSpriteFrameSpeed; 
		}
	}
	/// <summary>
	/// Distance per second, multiplied by crazyFactor while crazy, so factor 2 doubles the step
	/// taken each frame.
	/// </summary>
	public float Speed{
		get { 
			if(crazyFlag)
				return speed*1.0f*crazyFactor;
			else 
				return speed;
		}
	}
	/// <summary>
	/// Seconds between attack loops, divided by crazyFactor while crazy: a 2 s gap becomes 1 s at
	/// factor 2.
	/// </summary>
	public float AttackTimeGap{
		get { 
			if(crazyFlag)
				return attackTimeGap*1.0f/crazyFactor; 
			else 
				return attackTimeGap;
		}
	}
	/// <summary>
	/// Defaults to type 1; Start reads it, so SetArmyType has to run before Start to choose another
	/// type.
	/// </summary>
	private int armyType = ARMY_UNIT_TYPE_1_LEVEL_1;
	/// <summary>
	/// 1-based index of the anchor being walked to; walking stops once it passes totalAnchorNum.
	/// </summary>
	private int nextAnchorIndex = 1;
	private int totalAnchorNum=1;
	private string spriteNamePrefix = "Army1";
	/// <summary>
	/// Count of the type constants below, numbered 1 to 13 to match the cases in
	/// InitParamsForArmyType and GetParamsForEnemyType.
	/// </summary>
	public const int TOTOAL_ARMY_UNITS = 13;
	public const int ARMY_UNIT_TYPE_1_LEVEL_1 = 1; //士兵
	public const int ARMY_UNIT_TYPE_2_LEVEL_1  = 2; //步枪兵
	public const int ARMY_UNIT_TYPE_3_LEVEL_1  =3; //铁甲兵
	public const int ARMY_UNIT_TYPE_4_LEVEL_1  = 4; //冰城堡
	public const int ARMY_UNIT_TYPE_5_LEVEL_1  = 5; //狼族酋长
	public const int ARMY_UNIT_TYPE_6_LEVEL_1  = 6; //魔骑

	public const int ARMY_UNIT_TYPE_7_LEVEL_1  = 7; //魔兽
	public const int ARMY_UNIT_TYPE_8_LEVEL_1  = 8; //鹰
	public const int ARMY_UNIT_TYPE_9_LEVEL_1  = 9; //象
	public const int ARMY_UNIT_TYPE_10_LEVEL_1  = 10; //十字军战士
	
	public const int ARMY_UNIT_TYPE_11_LEVEL_1  = 11; //神象

	public const int ARMY_UNIT_TYPE_12_LEVEL_1  = 12; //圣灵祭师

	public const int ARMY_UNIT_TYPE_13_LEVEL_1  = 13; //侍从

	// Army action states, used in the same switches as the inherited ACTION_STATE_IDLE/ATTACK/
	// DYING, so they follow CDMovableUnit's 1-10. DIE is the fade after the DYING fall.
	public const int ACTION_STATE_MOV_TO_ANCHOR = 11;
	public const int ACTION_STATE_CHANGE_TARGET = 12;
	public const int ACTION_STATE_DIE = 13;
	// z = y/10 + these, as the hero's and enemy's sprites and HP bars use.
	public const float SPRITE_Z = -20f;
	public const float HP_BAR_BG_Z = -20f;
	
	/// <summary>
	/// The child "image" sprite, found in Start; it is null before then, which EnterState checks
	/// for.
	/// </summary>
	private UISprite sprite;
	/// <summary>
	/// Added to every anchor position so that units sharing one path spread out; set by
	/// SetOffsetRadis.
	/// </summary>
	private int xOffsetFromAnchor;
	private int yOffsetFromAnchor;
	
	/// <summary>
	/// Tracks the sprite's facing so the 180-degree turn around Y is applied only once per change
	/// of direction.
	/// </summary>
	private int headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
	
	public CDPlayerArmyUnit()
	{
		
	}
	/// <summary>
	/// The first state is entered before the sprite is found, so this EnterState only changes the
	/// base state and places no sprite. The anchor check uses whatever nextAnchorIndex and
	/// totalAnchorNum hold at this point, e.g. values from SetAnchors.
	/// </summary>
	private void Start()
	{
		if(nextAnchorIndex<=totalAnchorNum)
			EnterState(ACTION_STATE_MOV_TO_ANCHOR);
		else
			EnterState(ACTION_STATE_IDLE);
		
		// Has to run before the sprite name below is built, since it sets spriteNamePrefix.
		InitParamsForArmyType();
		
		frameIndex = 0;
		
		sprite = transform.FindChild("image").GetComponent(typeof(UISprite)) as UISprite;
		sprite.spriteName = spriteNamePrefix+"_idle";
		sprite.MakePixelPerfect();
		
		// Restarts the path at the first anchor after the state choice above.
		nextAnchorIndex = 1;
		
		// Needs sprite to be set already, because the bars sit at the sprite's scaled height.
		InitHPBar();
		
	}
	/// <summary>
	/// The background spans hpBarLen centred on the unit at y equal to the sprite's scale y. The
	/// foreground sits 1 unit inside it on each side, with width hpBarLen-2 and height 2, and
	/// starts full and green. Both use the unit's depth formula.
	/// </summary>
	public void InitHPBar()
	{
		hpBarBg.transform.localPosition = new Vector3(-hpBarLen/2,sprite.transform.localScale.y
			,transform.localPosition.y/10+HP_BAR_BG_Z);
		
		hpBarBg.transform.localScale = new Vector3(hpBarLen,CDUnit.HP_BAR_BASE_HEIGHT,1);
		
		hpBarFg.transform.localPosition = new Vector3(-hpBarLen/2+1,sprite.transform.localScale.y+1
			,	transform.localPosition.y/10+HP_BAR_BG_Z);
		
		hpBarFg.transform.localScale = new Vector3(hpBarLen-2,2,1);
		
		hpBarFg.color = new Color(0,1,0,1);
	}
	/// <summary>
	/// Called first in every Update. Once HP is zero or below and the unit is not yet dying, it
	/// hides the bars, enters DYING and notifies BattleEngine, the current target and every
	/// attackee. Otherwise it keeps the bars' depth in line with the unit's y and scales the
	/// foreground to the HP share.
	/// </summary>
	public void UpdateHPBar()
	{
		if(currentHp<=0 || actionState == ACTION_STATE_DIE ||actionState == ACTION_STATE_DYING)
		{
			// Already dying, so the death notices are not sent a second time and the bars are left
			// alone.
			if(	actionState == ACTION_STATE_DIE ||actionState == ACTION_STATE_DYING)
			{
				return;
			}
			hpBarBg.gameObject.active = false;
			hpBarFg.gameObject.active = false;
			
			EnterState(ACTION_STATE_DYING);
			
			BattleEngine.GetInstance().NotifyArmyDie(this);
			if(attackTarget != null)
			{
				attackTarget.NotifyAttackeeDie(this);	
			}
			
			foreach(CDMovableUnit attackee in attackeeList)
			{
				attackee.NotifyAttackTargetDie(this);
			}
			
			// Restarts the counter for the fall animation; Update raises it to 1 before the DYING
			// case runs in the same tick, which shows fall frame 1.
			frameIndex = 0;
			return;
		}
		
		hpBarBg.transform.localPosition = new Vector3(hpBarBg.transform.localPosition.x
				,hpBarBg.transform.localPosition.y
				,transform.localPosition.y/10+HP_BAR_BG_Z);
		hpBarFg.transform.localPosition = new Vector3(hpBarFg.transform.localPosition.x
				,hpBarFg.transform.localPosition.y
				,transform.localPosition.y/10+HP_BAR_BG_Z);
		
		// Integer math: hp 100, hpBarLen 30 and currentHp 45 give a width of 45*28/100 = 12.
		int barLen = currentHp*(hpBarLen-2)/hp;
		
		hpBarFg.transform.localScale = new Vector3(barLen,2,1);
	}
	/// <summary>
	/// Heal and crazy durations are measured with DateTime.Now, so time spent paused still counts
	/// toward them even though this method returns early.
	/// </summary>
	private void Update () {
		if(GameEngine.GetInstance().IsGamePause())
			return;
		
		UpdateHPBar();
		
		float dis;
		// This local hides the inherited field: plain attackTarget below is the candidate from
		// BattleEngine, and this.attackTarget is the unit's current target.
		CDMovableUnit attackTarget;

		if(healFlag)
		{
			// Heal and crazy both advance and reset attackStateFrameIndex, so with both active the
			// counter steps twice per tick.
			attackStateFrameIndex++;
			
			System.DateTime now = System.DateTime.Now;
			
			if(now.Subtract(healStartTime).TotalSeconds>=healTime)
			{
				healFlag = false;
				if(attacHealStateSprite != null)
					GameObject.Destroy(attacHealStateSprite.gameObject);
			}
			else
			{
				// Plays frames 1-9 and then back down from 8 to 1, one frame per 6 ticks: a
				// counter of 60 gives frameNum 11 and HealEffect_7. At frameNum 17 the counter
				// resets, and that tick shows HealEffect_1.
				int frameNum = attackStateFrameIndex/6+1;
				if(frameNum>16)
				{
					attackStateFrameIndex = 0;
				}
				if(frameNum> 9)
				{
					attacHealStateSprite.spriteName = "HealEffect_"+(18-frameNum);
				}else{
					attacHealStateSprite.spriteName = "HealEffect_"+frameNum;
				}
			}
			attacHealStateSprite.alpha = 0.5f;
			// Heal is applied per second via deltaTime and capped at max hp. The fraction of a
			// point is kept for the next frame, so a share below one point a frame still adds up.
			healPart+=healAmount * Time.deltaTime;
			currentHp+=(int)healPart;
			healPart-=(int)healPart;
			if(currentHp>hp)
				currentHp = hp;
		}
		if(crazyFlag)
		{
			attackStateFrameIndex++;
			
			System.DateTime now = System.DateTime.Now;
			
			if(now.Subtract(crazyStartTime).TotalSeconds>=crazyTime)
			{
				crazyFlag = false;
				if(attacCrazyStateSprite != null)
					GameObject.Destroy(attacCrazyStateSprite.gameObject);
			}
			else
			{
				// Steps one frame per 6 ticks, and the counter restarts once frameNum passes 3.
				int frameNum = attackStateFrameIndex/6+1;
				if(frameNum>3)
				{
					attackStateFrameIndex = 0;
				}
				attacCrazyStateSprite.spriteName = "CrazyEffect_"+frameNum;
			}
			attacCrazyStateSprite.alpha = 0.6f;
		}
		// Shared animation counter for the states below; each state divides it by its frame speed
		// to get a 1-based frame number.
		frameIndex++;
		switch(actionState)
		{
		case ACTION_STATE_IDLE:
			// Uses the enemy from GetEnemyNoAttackUnitInRadis first and asks GetEnemyUnitInRadis
			// only when that returns null.
			attackTarget = BattleEngine.GetInstance().GetEnemyNoAttackUnitInRadis(transform.localPosition.x,transform.localPosition.y,out dis);
			if(attackTarget!= null)
			{
				this.attackTarget = attackTarget;
				
				EnterState(ACTION_STATE_CHANGE_TARGET);
				// attackPosFlag is true when the target is to the right, and CHANGE_TARGET then
				// heads for the target's left side.
				if(this.attackTarget.transform.localPosition.x>this.transform.localPosition.x)
				{
					this.attackPosFlag = true;
				}else
				{
					this.attackPosFlag = false;
				}
			
			}else
			{
				attackTarget = BattleEngine.GetInstance().GetEnemyUnitInRadis(transform.localPosition.x,transform.localPosition.y,out dis);
				if(attackTarget!= null)
				{
					this.attackTarget = attackTarget;
					
					//改变攻击目标
					EnterState(ACTION_STATE_CHANGE_TARGET);
					
					if(this.attackTarget.transform.localPosition.x>this.transform.localPosition.x)
					{
						this.attackPosFlag = true;
					}else
					{
						this.attackPosFlag = false;
					}
				}
			}
			break;
		// Looks for enemies the same way as IDLE before walking; the break in each found branch
		// skips the walk for that tick.
		case ACTION_STATE_MOV_TO_ANCHOR:
			attackTarget = BattleEngine.GetInstance().GetEnemyNoAttackUnitInRadis(transform.localPosition.x,transform.localPosition.y,out dis);
			if(attackTarget!= null)
			{
				this.attackTarget = attackTarget;
				EnterState(ACTION_STATE_CHANGE_TARGET);
				
				if(this.attackTarget.transform.localPosition.x>this.transform.localPosition.x)
				{
					this.attackPosFlag = true;
				}else
				{
					this.attackPosFlag = false;
				}
				break;				
			}else
			{
				attackTarget = BattleEngine.GetInstance().GetEnemyUnitInRadis(transform.localPosition.x,transform.localPosition.y,out dis);
				if(attackTarget!= null)
				{
					this.attackTarget = attackTarget;
					EnterState(ACTION_STATE_CHANGE_TARGET);
					
					if(this.attackTarget.transform.localPosition.x>this.transform.localPosition.x)
					{
						this.attackPosFlag = true;
					}else
					{
						this.attackPosFlag = false;
					}
					break;
				}
				// With speed 8 and 10 walk frames, a counter of 80 would give frame 11, so it
				// resets to 1 and frame 1 shows.
				if(frameIndex / WalkSpriteFrameSpeed+1>walkSpriteNum)
				{
					frameIndex = 1;
				}
				sprite.spriteName = spriteNamePrefix+"_walk_"+(frameIndex / WalkSpriteFrameSpeed+1);
				sprite.MakePixelPerfect();
				
				if(nextAnchorIndex<=totalAnchorNum)
				{
					// Anchor n reads anchors[(n-1)*2] and anchors[(n-1)*2+1]; for n = 2 that is
					// indices 2 and 3, plus this unit's offsets.
					Vector3 nextAnchorPos = new Vector3(anchors[(nextAnchorIndex-1)*2]+xOffsetFromAnchor,
						anchors[(nextAnchorIndex-1)*2+1]+yOffsetFromAnchor,0);
					
					// Turns only when the anchor lies on the side opposite the current facing.
					if(nextAnchorPos.x<this.transform.localPosition.x && headDirection==CDUnit.HEAD_DIRECTION_RIGHT)
					{
						sprite.transform.Rotate(new Vector3( 0,1,0),180);
						headDirection = CDUnit.HEAD_DIRECTION_LEFT;
					}
					
					if(nextAnchorPos.x>this.transform.localPosition.x && headDirection==CDUnit.HEAD_DIRECTION_LEFT)
					{
						sprite.transform.Rotate(new Vector3( 0,1,0),-180);
						headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
					}
					Vector3 delVec = nextAnchorPos - this.transform.localPosition;
					
					//Idle
					if( delVec.sqrMagnitude<Speed*Time.deltaTime)
					{
						// Reached when the squared distance to the anchor is below this tick's
						// step, Speed*deltaTime. After the last anchor the unit goes IDLE with the
						// idle sprite.
						nextAnchorIndex ++;
						if(nextAnchorIndex>totalAnchorNum)
						{
							EnterState(ACTION_STATE_IDLE);
							sprite.spriteName =spriteNamePrefix+"_idle";
						}
					}
					//Moving 
					{
					// Moves Speed*deltaTime toward the anchor and ties the sprite's depth to the
					// new y.
					delVec.Normalize();
					delVec*=(Speed*Time.deltaTime);
					this.transform.localPosition += delVec;
					
					if(headDirection == CDUnit.HEAD_DIRECTION_LEFT)
						sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x,
							sprite.transform.localPosition.y,this.transform.localPosition.y/10+SPRITE_Z);
					else
						sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x,
							sprite.transform.localPosition.y,this.transform.localPosition.y/10+SPRITE_Z);
					
					}
				}
				
			}
			break;
		case ACTION_STATE_ATTACK:
			// Looks for another enemy through GetEnemyNoAttackNoWatchedUnitInRadis only while no
			// unit is attacking this one. If it finds one, the old target gets
			// NotifyAttackeeDie(this) before the switch.
			if(GetAttackeeCount()==0)
			{
			attackTarget = BattleEngine.GetInstance().GetEnemyNoAttackNoWatchedUnitInRadis(transform.localPosition.x,transform.localPosition.y,out dis);
			if(attackTarget!= null)
				{
					this.attackTarget.NotifyAttackeeDie(this);
					
					this.attackTarget = attackTarget;
					EnterState(ACTION_STATE_CHANGE_TARGET);
					
					if(this.attackTarget.transform.localPosition.x>this.transform.localPosition.x)
						{
							this.attackPosFlag = true;
						}else
						{
							this.attackPosFlag = false;
						}
					break;
				}
			}
			
			// Keeps the sprite facing the target throughout the attack.
			if(this.attackTarget.transform.localPosition.x<this.transform.localPosition.x && headDirection==CDUnit.HEAD_DIRECTION_RIGHT)
			{
				sprite.transform.Rotate(new Vector3( 0,1,0),180);
				headDirection = CDUnit.HEAD_DIRECTION_LEFT;
			}
			
			if(this.attackTarget.transform.localPosition.x>this.transform.localPosition.x && headDirection==CDUnit.HEAD_DIRECTION_LEFT)
			{
				sprite.transform.Rotate(new Vector3( 0,1,0),-180);
				headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
			}
			
			
			// While the counter is inside the animation, the frame shown is
			// frameIndex/AttackSpriteFrameSpeed+1.
			if(frameIndex/AttackSpriteFrameSpeed+1<=attackSpriteNum)
			{
				sprite.spriteName = spriteNamePrefix+"_attack_"+(frameIndex/AttackSpriteFrameSpeed+1);
				sprite.MakePixelPerfect();
				
				// Damage lands once per loop, on the first tick of frame attackTriggerFrame: type
				// 1 (trigger 8, speed 8) hits at counter 56.
				if(frameIndex == (attackTriggerFrame-1)*AttackSpriteFrameSpeed)
				{
					this.attackTarget.ApplyAttack( Random.Range(attackMin,attackMax),attackType);
				}
			}
			else
			{
				
				// After the last attack frame the sprite holds that frame until AttackTimeGap
				// seconds have passed since lastAttackTime. The loop then restarts from counter 0.
				System.DateTime now = System.DateTime.Now;
				
				if(now.Subtract(lastAttackTime).TotalSeconds>=AttackTimeGap)
				{
					frameIndex = 0;
					lastAttackTime = now;
				}
			}
			break;
		case ACTION_STATE_DYING:
			// Plays the fall frames once: type 1, with 9 frames at 5 ticks each, runs through
			// counter 44 and then enters DIE.
			if(frameIndex/FallSpriteFrameSpeed+1<=fallSpriteNum)
			{
				sprite.spriteName = spriteNamePrefix+"_fall_"+(frameIndex/FallSpriteFrameSpeed+1);
				sprite.MakePixelPerfect();
			}
			else
			{
				EnterState(ACTION_STATE_DIE);
			}
			break;
		case ACTION_STATE_DIE:
				
			// Fades by DIYING_ALPHA_DISAPPEAR_STEP each tick and destroys the GameObject once
			// alpha reaches zero.
			sprite.alpha-=DIYING_ALPHA_DISAPPEAR_STEP;
			if(sprite.alpha<=0)
			{
				GameObject.Destroy(gameObject);
			}
			break;
		case ACTION_STATE_CHANGE_TARGET:
			// A target that died during the approach is passed to the inherited
			// NotifyAttackTargetDie.
			if(this.attackTarget.IsDied())
			{
				NotifyAttackTargetDie(this.attackTarget);
				break;
			}
			
			// Already in reach: starts the attack loop at counter 0, tells the target it is under
			// attack and starts the gap timer now.
			if(CanAttackTarget())
		  	{
				frameIndex = 0;
				EnterState(ACTION_STATE_ATTACK);
				this.attackTarget.NotifyAttacked(this);
				lastAttackTime = System.DateTime.Now;
				break;
		  	}
		  	if(frameIndex / WalkSpriteFrameSpeed+1>walkSpriteNum)
			{
				frameIndex = 1;
			}
			sprite.spriteName = spriteNamePrefix+"_walk_"+(frameIndex / WalkSpriteFrameSpeed+1);
			sprite.MakePixelPerfect();
		  	Vector3 targetPos;
		  	// Heads for a point AttackableXWidth from the target's centre, at the target's y, on
		  	// the side chosen by attackPosFlag.
		  	if(!attackPosFlag)
		  	{
				targetPos= new Vector3(this.attackTarget.transform.localPosition.x+this.attackTarget.AttackableXWidth,
				                                    this.attackTarget.transform.localPosition.y,0);
		  	}else
		  	{
				targetPos= new Vector3(this.attackTarget.transform.localPosition.x-this.attackTarget.AttackableXWidth,
				                                    this.attackTarget.transform.localPosition.y,0);
		  	}
		  
		  	if(targetPos.x<this.transform.localPosition.x && headDirection==CDUnit.HEAD_DIRECTION_RIGHT)
			{
				sprite.transform.Rotate(new Vector3( 0,1,0),180);
				headDirection = CDUnit.HEAD_DIRECTION_LEFT;
			}
	
			if(targetPos.x>this.transform.localPosition.x && headDirection==CDUnit.HEAD_DIRECTION_LEFT)
			{
				sprite.transform.Rotate(new Vector3( 0,1,0),-180);
				headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
			}
		  	
		  	Vector3 delVec1 = targetPos - this.transform.localPosition;

			//Idle
			if( delVec1.sqrMagnitude<Speed*Time.deltaTime)
			{
				// Close enough to the side point, so the attack starts and the target is told it
				// is under attack.
				EnterState(ACTION_STATE_ATTACK);
				this.attackTarget.NotifyAttacked(this);
				lastAttackTime = System.DateTime.Now;
			}
			//Moving 
			{
				// Moves Speed*deltaTime toward that point and keeps the sprite's depth tied to y.
				delVec1.Normalize();
				delVec1*=(Speed*Time.deltaTime);
				this.transform.localPosition += delVec1;
				
				if(headDirection == CDUnit.HEAD_DIRECTION_LEFT)
					sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x,
				                                   sprite.transform.localPosition.y,this.transform.localPosition.y/10+SPRITE_Z);
				else
					sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x,
				                                    sprite.transform.localPosition.y,this.transform.localPosition.y/10+SPRITE_Z);
			
			}

			break;
		}
	}
	/// <summary>
	/// The base state change always happens; sprite placement is skipped while sprite is null, as
	/// in Start before the lookup.
	/// </summary>
	public override void EnterState(int targetState)
	{
		base.EnterState(targetState);
		
		if(sprite == null)
			return;
		
		switch(targetState)
		{
		case ACTION_STATE_IDLE:
		case ACTION_STATE_MOV_TO_ANCHOR:
			
			sprite.transform.localPosition = new Vector3(0,0,sprite.transform.localPosition.z);			
			break;
		// Uses the per-type attack offset, with X mirrored when facing left (type 7's -8 becomes
		// 8), and sets depth from the unit's y.
		case ACTION_STATE_ATTACK:
			if(headDirection == CDUnit.HEAD_DIRECTION_RIGHT)
				sprite.transform.localPosition = new Vector3(attackSpriteFixX,attackSpriteFixY,
				                                             this.transform.localPosition.y/10+SPRITE_Z);
			else
				sprite.transform.localPosition = new Vector3(-attackSpriteFixX,attackSpriteFixY,
				                                         this.transform.localPosition.y/10+SPRITE_Z);
			break;
		// The fall offset is set on DYING and again on DIE, mirrored in X when facing left, with z
		// unchanged.
		case ACTION_STATE_DYING:
		case ACTION_STATE_DIE:
			if(headDirection == CDUnit.HEAD_DIRECTION_RIGHT)
				sprite.transform.localPosition = new Vector3(fallSpriteFixX,fallSpriteFixY,sprite.transform.localPosition.z);
			else
				sprite.transform.localPosition = new Vector3(-fallSpriteFixX,fallSpriteFixY,sprite.transform.localPosition.z);
			break;
		case ACTION_STATE_CHANGE_TARGET:
			sprite.transform.localPosition = new Vector3(0,0,sprite.transform.localPosition.z);
			break;
		}
	}
	/// <summary>
	/// Static lookup of a type's sprite prefix, frame counts and speeds, attack offsets, and attack
	/// and defense types. It takes the same type constants and needs no instance. An unknown type
	/// keeps the defaults set first: empty prefix, counts and speeds of 1, zero offsets and normal
	/// types. The gap is 1.8 for every type.
	/// </summary>
	public static void GetParamsForEnemyType(int eType,out float oAttackTimeGap,out string oSpriteNamePrefix,
	                                         out int oWalkSpriteNum,out int oWalkSpriteFrameSpeed,
	                                         out int oAttackSpriteNum,out int oAttackSpriteFrameSpeed,
	                                         out int oAttackSpriteFixX,out int oAttackSpriteFixY,
	                                         out CDUnit.AttackType	oAttackType, out CDUnit.DefenseType oDefeseType)
	{
		oSpriteNamePrefix = string.Empty;
		oWalkSpriteNum = oWalkSpriteFrameSpeed = oAttackSpriteNum = oAttackSpriteFrameSpeed = 1;
		oAttackSpriteFixX = oAttackSpriteFixY = 0;
		
		oDefeseType =  CDUnit.DefenseType.DEFENSE_TYPE_NORMAL;
		oAttackType = CDUnit.AttackType.ATTACK_TYPE_NORMAL;
		
		switch(eType)
		{
		case ARMY_UNIT_TYPE_1_LEVEL_1:
			oSpriteNamePrefix = "Army1";
			oWalkSpriteNum = 10;
			oWalkSpriteFrameSpeed = 8;
			oAttackSpriteNum = 12;
			oAttackSpriteFrameSpeed = 8;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oDefeseType =  CDUnit.DefenseType.DEFENSE_TYPE_LIGHT;
			oAttackType = CDUnit.AttackType.ATTACK_TYPE_NORMAL;
			break;
		case ARMY_UNIT_TYPE_2_LEVEL_1:
			oSpriteNamePrefix = "Army2";
			oWalkSpriteNum = 12;
			oWalkSpriteFrameSpeed = 8;
			oAttackSpriteNum = 11;
			oAttackSpriteFrameSpeed = 8;
			oAttackSpriteFixX = -2;
			oAttackSpriteFixY = 0;
			oDefeseType =  CDUnit.DefenseType.DEFENSE_TYPE_LIGHT;
			oAttackType = CDUnit.AttackType.ATTACK_TYPE_LIGHT;
			break;
		case ARMY_UNIT_TYPE_3_LEVEL_1:
			oSpriteNamePrefix = "Army3";
			oWalkSpriteNum = 10;
			oWalkSpriteFrameSpeed = 9;
			oAttackSpriteNum = 7;
			oAttackSpriteFrameSpeed = 9;
			oAttackSpriteFixX = -2;
			oAttackSpriteFixY = 0;
			oAttackType = CDUnit.AttackType.ATTACK_TYPE_LIGHT;
			oDefeseType =  CDUnit.DefenseType.DEFENSE_TYPE_LIGHT;
			break;
		case ARMY_UNIT_TYPE_4_LEVEL_1:
			oSpriteNamePrefix = "Army4";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 12;
			oAttackSpriteNum = 9;
			oAttackSpriteFrameSpeed = 8;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oAttackType = CDUnit.AttackType.ATTACK_TYPE_NORMAL;
			oDefeseType =  CDUnit.DefenseType.DEFENSE_TYPE_NORMAL;
			break;
		case ARMY_UNIT_TYPE_5_LEVEL_1:
			oSpriteNamePrefix = "Army5";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 9;
			oAttackSpriteNum = 9;
			oAttackSpriteFrameSpeed = 9;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oAttackType = CDUnit.AttackType.ATTACK_TYPE_NORMAL;
			oDefeseType =  CDUnit.DefenseType.DEFENSE_TYPE_NORMAL;
			break;
		case ARMY_UNIT_TYPE_6_LEVEL_1:
			oSpriteNamePrefix = "Army6";
			oWalkSpriteNum = 6;
			oWalkSpriteFrameSpeed = 8;
			oAttackSpriteNum = 7;
			oAttackSpriteFrameSpeed = 8;
			oAttackSpriteFixX = 2;
			oAttackSpriteFixY = 0;
			oDefeseType =  CDUnit.DefenseType.DEFENSE_TYPE_HEVY;
			oAttackType = CDUnit.AttackType.ATTACK_TYPE_NORMAL;
			break;
		case ARMY_UNIT_TYPE_7_LEVEL_1:
			oSpriteNamePrefix = "Army7";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 10;
			oAttackSpriteNum = 11;
			oAttackSpriteFrameSpeed = 8;
			oAttackSpriteFixX = -8;
			oAttackSpriteFixY = 0;
			oDefeseType =  CDUnit.DefenseType.DEFENSE_TYPE_LIGHT;
			oAttackType = CDUnit.AttackType.ATTACK_TYPE_MAGIC;
			break;
		case ARMY_UNIT_TYPE_8_LEVEL_1:
			oSpriteNamePrefix = "Army8";
			oWalkSpriteNum = 5;
			oWalkSpriteFrameSpeed = 6;
			oAttackSpriteNum = 7;
			oAttackSpriteFrameSpeed = 6;
			oAttackSpriteFixX = -10;
			oAttackSpriteFixY = 0;
			oDefeseType =  CDUnit.DefenseType.DEFENSE_TYPE_LIGHT;
			oAttackType = CDUnit.AttackType.ATTACK_TYPE_MAGIC;
			break;
		case ARMY_UNIT_TYPE_9_LEVEL_1:
			oSpriteNamePrefix = "Army9";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 10;
			oAttackSpriteNum = 15;
			oAttackSpriteFrameSpeed = 10;
			oAttackSpriteFixX = -3;
			oAttackSpriteFixY = -12;
			oDefeseType =  CDUnit.DefenseType.DEFENSE_TYPE_HEVY;
			oAttackType = CDUnit.AttackType.ATTACK_TYPE_NORMAL;
			break;
		case ARMY_UNIT_TYPE_10_LEVEL_1:
			oSpriteNamePrefix = "Army10";
			oWalkSpriteNum =  6;
			oWalkSpriteFrameSpeed = 8;
			oAttackSpriteNum =  6;
			oAttackSpriteFrameSpeed = 8;
			oAttackSpriteFixX = -14;
			oAttackSpriteFixY = 0;
			oDefeseType =  CDUnit.DefenseType.DEFENSE_TYPE_NORMAL;
			oAttackType = CDUnit.AttackType.ATTACK_TYPE_LIGHT;
			break;
		case ARMY_UNIT_TYPE_11_LEVEL_1:
			oSpriteNamePrefix = "Army11";
			oWalkSpriteNum = 6;
			oWalkSpriteFrameSpeed = 10;
			oAttackSpriteNum = 15;
			oAttackSpriteFrameSpeed = 6;
			oAttackSpriteFixX = -2;
			oAttackSpriteFixY = -28;
			oDefeseType =  CDUnit.DefenseType.DEFENSE_TYPE_HEVY;
			oAttackType = CDUnit.AttackType.ATTACK_TYPE_LIGHT;
			break;
		case ARMY_UNIT_TYPE_12_LEVEL_1:
			oSpriteNamePrefix = "Army12";
			oWalkSpriteNum = 6;
			oWalkSpriteFrameSpeed = 16;
			oAttackSpriteNum = 8;
			oAttackSpriteFrameSpeed = 12;
			oAttackSpriteFixX = -10;
			oAttackSpriteFixY = -6;
			oDefeseType =  CDUnit.DefenseType.DEFENSE_TYPE_HEVY;
			oAttackType = CDUnit.AttackType.ATTACK_TYPE_HOLY;
			break;
		case ARMY_UNIT_TYPE_13_LEVEL_1:
			oSpriteNamePrefix = "Army13";
			oWalkSpriteNum = 2;
			oWalkSpriteFrameSpeed = 12;
			oAttackSpriteNum = 8;
			oAttackSpriteFrameSpeed = 12;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oDefeseType =  CDUnit.DefenseType.DEFENSE_TYPE_NORMAL;
			oAttackType = CDUnit.AttackType.ATTACK_TYPE_NORMAL;
			break;
		}
		oAttackTimeGap = 1.8f;
	}
	
	/// <summary>
	/// Sets the per-type animation fields and then the stats. An armyType outside 1-13 leaves
	/// _armyData null, so InitParams is skipped and the animation fields keep their defaults.
	/// </summary>
	private void InitParamsForArmyType()
	{
		_armyData = null;;
		switch(armyType)
		{
		case 1:
			_armyData = army_1_1_Data;
			
			spriteNamePrefix = "Army1";
			walkSpriteNum = 10;
			walkSpriteFrameSpeed = 8;
			attackSpriteNum = 12;
			attackSpriteFrameSpeed = 8;
			attackTriggerFrame = 8;
			fallSpriteNum = 9;
			fallSpriteFrameSpeed = 5;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case 2:
			_armyData = army_2_1_Data;
			
			spriteNamePrefix = "Army2";
			walkSpriteNum = 12;
			walkSpriteFrameSpeed = 8;
			attackSpriteNum = 11;
			attackSpriteFrameSpeed = 8;
			attackTriggerFrame = 6;
			fallSpriteNum = 13;
			fallSpriteFrameSpeed = 5;
			attackSpriteFixX = -2;
			attackSpriteFixY = 0;
			fallSpriteFixX = -13;
			fallSpriteFixY = 0;
			break;
		case 3:
			_armyData = army_3_1_Data;
			
			spriteNamePrefix = "Army3";
			walkSpriteNum = 10;
			walkSpriteFrameSpeed = 9;
			attackSpriteNum = 7;
			attackSpriteFrameSpeed = 9;
			attackTriggerFrame = 5;
			fallSpriteNum = 4;
			fallSpriteFrameSpeed = 6;
			attackSpriteFixX = -2;
			attackSpriteFixY = 0;
			fallSpriteFixX = 6;
			fallSpriteFixY = 0;
			break;
		case 4:
			_armyData = army_4_1_Data;
			
			spriteNamePrefix = "Army4";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 12;
			attackSpriteNum = 9;
			attackSpriteFrameSpeed = 8;
			attackTriggerFrame = 6;
			fallSpriteNum = 5;
			fallSpriteFrameSpeed = 5;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = -13;
			break;
		case 5:
			_armyData = army_5_1_Data;
			
			spriteNamePrefix = "Army5";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 9;
			attackSpriteNum = 9;
			attackSpriteFrameSpeed = 9;
			attackTriggerFrame = 6;
			fallSpriteNum = 6;
			fallSpriteFrameSpeed = 6;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			fallSpriteFixX = -5;
			fallSpriteFixY = 0;
			break;
		case 6:
			_armyData = army_6_1_Data;
			
			spriteNamePrefix = "Army6";
			walkSpriteNum = 6;
			walkSpriteFrameSpeed = 8;
			attackSpriteNum = 7;
			attackSpriteFrameSpeed = 8;
			attackTriggerFrame = 5;
			fallSpriteNum = 4;
			fallSpriteFrameSpeed = 5;
			attackSpriteFixX = 2;
			attackSpriteFixY = 0;
			fallSpriteFixX = -5;
			fallSpriteFixY = 0;
			break;
		case 7:
			_armyData = army_7_1_Data;
			
			spriteNamePrefix = "Army7";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 10;
			attackSpriteNum = 11;
			attackSpriteFrameSpeed = 8;
			attackTriggerFrame = 5;
			fallSpriteNum = 6;
			fallSpriteFrameSpeed = 7;
			attackSpriteFixX = -8;
			attackSpriteFixY = 0;
			fallSpriteFixX = -3;
			fallSpriteFixY = 0;
			break;
		case 8:
			_armyData = army_8_1_Data;
			
			spriteNamePrefix = "Army8";
			walkSpriteNum = 5;
			walkSpriteFrameSpeed = 6;
			attackSpriteNum = 7;
			attackSpriteFrameSpeed = 6;
			attackTriggerFrame = 3;
			fallSpriteNum = 7;
			fallSpriteFrameSpeed = 6;
			attackSpriteFixX = -10;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case 9:
			_armyData = army_9_1_Data;
			
			spriteNamePrefix = "Army9";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 10;
			attackSpriteNum = 15;
			attackSpriteFrameSpeed = 10;
			attackTriggerFrame = 8;
			fallSpriteNum = 7;
			fallSpriteFrameSpeed = 10;
			attackSpriteFixX = -3;
			attackSpriteFixY = -12;
			fallSpriteFixX = -8;
			fallSpriteFixY = 0;
			break;
		case 10:
			_armyData = army_10_1_Data;
			
			spriteNamePrefix = "Army10";
			walkSpriteNum = 6;
			walkSpriteFrameSpeed = 8;
			attackSpriteNum = 6;
			attackSpriteFrameSpeed = 8;
			attackTriggerFrame = 3;
			fallSpriteNum = 7;
			fallSpriteFrameSpeed = 8;
			attackSpriteFixX = -14;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case 11:
			_armyData = army_11_1_Data;
			
			spriteNamePrefix = "Army11";
			walkSpriteNum = 6;
			walkSpriteFrameSpeed = 10;
			attackSpriteNum = 15;
			attackSpriteFrameSpeed = 6;
			attackTriggerFrame = 8;
			fallSpriteNum = 7;
			fallSpriteFrameSpeed = 10;
			attackSpriteFixX = -2;
			attackSpriteFixY = -28;
			fallSpriteFixX = -8;
			fallSpriteFixY = 0;
			break;
			
		case 12:
			_armyData = army_12_1_Data;
			
			spriteNamePrefix = "Army12";
			walkSpriteNum = 6;
			walkSpriteFrameSpeed = 16;
			attackSpriteNum = 8;
			attackSpriteFrameSpeed = 12;
			attackTriggerFrame = 5;
			fallSpriteNum = 5;
			fallSpriteFrameSpeed = 16;
			attackSpriteFixX = -10;
			attackSpriteFixY = -6;
			fallSpriteFixX = -5;
			fallSpriteFixY = 0;
			break;
		case 13:
			_armyData = army_13_1_Data;
			
			spriteNamePrefix = "Army13";
			walkSpriteNum = 2;
			walkSpriteFrameSpeed = 12;
			attackSpriteNum = 8;
			attackSpriteFrameSpeed = 12;
			attackTriggerFrame = 5;
			fallSpriteNum = 5;
			fallSpriteFrameSpeed = 8;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		}
		if(_armyData !=null)
		{
		// Upgradable stats come from CDArmyUpgradeManager for this armyType, and the rest come
		// from the table. For example, type 8 gives defense int 1, attack int 3, attackable Y 3,
		// width 42 and range 40, and is not a flying unit.
		InitParams(CDArmyUpgradeManager.GetInstance().GetHPAmount(armyType),IntToDefenseType((int)_armyData[0]),IntToAttackType((int)_armyData[1]),(int)_armyData[2],(int)_armyData[3],
				   CDArmyUpgradeManager.GetInstance().GetMoveSpeedAmount(armyType),CDArmyUpgradeManager.GetInstance().GetAttackAmountMin(armyType),
				   CDArmyUpgradeManager.GetInstance().GetAttackAmountMax(armyType),CDArmyUpgradeManager.GetInstance().GetAttackTimeGap(armyType),_armyData[5],armyType,_armyData[6] != 0);
		}
	}
	/// <summary>
	/// Passes every value to CDMovableUnit.InitParams and records the type.
	/// </summary>
	private void InitParams(int _hp,DefenseType _defenseType,AttackType _attackType,int _attackableY, int _attackableWidth
	               ,float _speed,int _attackMin,int _attackMax,float _attackTimegap,float _attackRange,int _armyType,bool _flyUnitFlag = false)
	{
		base.InitParams(_hp,_defenseType,_attackType,_attackableY,_attackableWidth
	               ,_speed,_attackMin,_attackMax,_attackTimegap,_attackRange,_flyUnitFlag);

		
		armyType = _armyType;
	}
	public void SetArmyType(int type)
	{
		armyType = type;
	}
	/// <summary>
	/// Skips the first two entries of ans, copies the rest as x,y anchor pairs and restarts at
	/// anchor 1. An ans of length 8 gives 6 values and 3 anchors, and an odd leftover value is
	/// dropped by the integer division. ans needs at least 2 entries, or the new array's size is
	/// negative.
	/// </summary>
	public void SetAnchors(int[] ans)
	{
		anchors = new int[ans.Length-2];
		for(int i=0;i<ans.Length-2;i++)
		{
			anchors[i] = ans[i+2];
		}
		
		nextAnchorIndex = 1;
		totalAnchorNum = anchors.Length/2;
	}
	/// <summary>
	/// These offsets are added to every anchor position while the unit walks the path.
	/// </summary>
	public void SetOffsetRadis(int xOffset,int yOffset)
	{
		xOffsetFromAnchor = xOffset;
		yOffsetFromAnchor = yOffset;
	}
	
	 /// <summary>
	 /// The target is in reach when the vertical gap is at most its AttackableYOffset and the
	 /// straight-line distance is at most its AttackableXWidth plus this unit's AttackRange; width
	 /// 15 and range 18 allow 33.
	 /// </summary>
	 public bool CanAttackTarget()
	{
		if(Mathf.Abs(transform.localPosition.y - attackTarget.transform.localPosition.y)>attackTarget.AttackableYOffset)
			return false;
		
	  	float dis = Vector2.Distance(new Vector2(attackTarget.transform.localPosition.x,attackTarget.transform.localPosition.y),
		                             new Vector2(transform.localPosition.x,transform.localPosition.y));
		
		if(dis>attackTarget.AttackableXWidth + AttackRange)
			return false;
		
		return true;
	 }
	/// <summary>
	/// Restarts the anchor path at the first anchor and walks it again.
	/// </summary>
	public override void LoseTarget()
	{
		nextAnchorIndex = 1;
		EnterState(ACTION_STATE_MOV_TO_ANCHOR);
	}
	/// <summary>
	/// Width and height are the sprite transform's localScale, truncated to int; InitHPBar uses the
	/// same scale y to place the bars.
	/// </summary>
	public override int GetSpriteWidth()
	{
		return (int)sprite.transform.localScale.x;
	}
	public override int GetSpriteHeight()
	{
		return (int)sprite.transform.localScale.y;
	}
}
