/*
 * Drives one enemy unit through a battle. It loads per-type stats and sprite data from the encoded
 * enemy type and scales them for the stage mode. A per-tick state machine then walks the unit
 * along a path of anchors, turns it toward army units in range, attacks them or the player base,
 * and plays a fall and fade-out once its hp runs out. SetEnemyType, SetAnchors and SetOffsetRadis
 * need to be called before Start runs, because Start reads the type and the anchor count they set.
 * Each Update refreshes the health bar first, which is where death is detected, then applies the
 * timed ice and tree effects (two of which halt the unit), and only then advances the state.
 * BattleEngine is the shared hub: it finds targets, holds the player base, and is told when this
 * unit dies and when it disappears.
 */
using System;
using UnityEngine;

/// <summary>
/// Fields such as hp, currentHp, attackTarget, frameIndex, attackeeList, the effect flags and
/// timers and the effect sprites are not declared here; they come from the base classes, and this
/// class reads and writes them directly.
/// </summary>
public class CDEnemyUnit : CDMovableUnit
{
	/// <summary>
	/// Background of the health bar. InitHPBar gives it its full length once, and after that
	/// UpdateHPBar only changes its depth.
	/// </summary>
	public UISprite hpBarBg;
	/// <summary>
	/// Red fill drawn 1 unit inside the background. Its X scale is the only part of the bar that
	/// tracks current hp.
	/// </summary>
	public UISprite hpBarFg;

	/// <summary>
	/// Number of enemy kinds, matching the 24 cases handled by both InitParamsForEnemyType and
	/// GetParamsForEnemyType.
	/// </summary>
	public const int ENEMY_TOTAL_TYPE = 24;
	/// <summary>
	/// Spacing between kinds in the encoded type: kind n at level l is (n - 1) * 20 + l. So kind 3
	/// level 2 is 42, and each kind owns a block of 20 codes, of which only levels 1 to 6 are used.
	/// </summary>
	public const int ENEMY_TYPE_GAP = 20;
	public const int ENEMY_UNIT_TYPE_1_LEVEL_1 = 1;
	public const int ENEMY_UNIT_TYPE_1_LEVEL_2 = 2;
	public const int ENEMY_UNIT_TYPE_1_LEVEL_3 = 3;
	public const int ENEMY_UNIT_TYPE_1_LEVEL_4 = 4;
	public const int ENEMY_UNIT_TYPE_1_LEVEL_5 = 5;
	public const int ENEMY_UNIT_TYPE_1_LEVEL_6 = 6;
	public const int ENEMY_UNIT_TYPE_2_LEVEL_1 = 21;
	public const int ENEMY_UNIT_TYPE_2_LEVEL_2 = 22;
	public const int ENEMY_UNIT_TYPE_2_LEVEL_3 = 23;
	public const int ENEMY_UNIT_TYPE_2_LEVEL_4 = 24;
	public const int ENEMY_UNIT_TYPE_2_LEVEL_5 = 25;
	public const int ENEMY_UNIT_TYPE_2_LEVEL_6 = 26;
	public const int ENEMY_UNIT_TYPE_3_LEVEL_1 = 41;
	public const int ENEMY_UNIT_TYPE_3_LEVEL_2 = 42;
	public const int ENEMY_UNIT_TYPE_3_LEVEL_3 = 43;
	public const int ENEMY_UNIT_TYPE_3_LEVEL_4 = 44;
	public const int ENEMY_UNIT_TYPE_3_LEVEL_5 = 45;
	public const int ENEMY_UNIT_TYPE_3_LEVEL_6 = 46;
	public const int ENEMY_UNIT_TYPE_4_LEVEL_1 = 61;
	public const int ENEMY_UNIT_TYPE_4_LEVEL_2 = 62;
	public const int ENEMY_UNIT_TYPE_4_LEVEL_3 = 63;
	public const int ENEMY_UNIT_TYPE_4_LEVEL_4 = 64;
	public const int ENEMY_UNIT_TYPE_4_LEVEL_5 = 65;
	public const int ENEMY_UNIT_TYPE_4_LEVEL_6 = 66;
	public const int ENEMY_UNIT_TYPE_5_LEVEL_1 = 81;
	public const int ENEMY_UNIT_TYPE_5_LEVEL_2 = 82;
	public const int ENEMY_UNIT_TYPE_5_LEVEL_3 = 83;
	public const int ENEMY_UNIT_TYPE_5_LEVEL_4 = 84;
	public const int ENEMY_UNIT_TYPE_5_LEVEL_5 = 85;
	public const int ENEMY_UNIT_TYPE_5_LEVEL_6 = 86;
	public const int ENEMY_UNIT_TYPE_6_LEVEL_1 = 101;
	public const int ENEMY_UNIT_TYPE_6_LEVEL_2 = 102;
	public const int ENEMY_UNIT_TYPE_6_LEVEL_3 = 103;
	public const int ENEMY_UNIT_TYPE_6_LEVEL_4 = 104;
	public const int ENEMY_UNIT_TYPE_6_LEVEL_5 = 105;
	public const int ENEMY_UNIT_TYPE_6_LEVEL_6 = 106;
	public const int ENEMY_UNIT_TYPE_7_LEVEL_1 = 121;
	public const int ENEMY_UNIT_TYPE_7_LEVEL_2 = 122;
	public const int ENEMY_UNIT_TYPE_7_LEVEL_3 = 123;
	public const int ENEMY_UNIT_TYPE_7_LEVEL_4 = 124;
	public const int ENEMY_UNIT_TYPE_7_LEVEL_5 = 125;
	public const int ENEMY_UNIT_TYPE_7_LEVEL_6 = 126;
	public const int ENEMY_UNIT_TYPE_8_LEVEL_1 = 141;
	public const int ENEMY_UNIT_TYPE_8_LEVEL_2 = 142;
	public const int ENEMY_UNIT_TYPE_8_LEVEL_3 = 143;
	public const int ENEMY_UNIT_TYPE_8_LEVEL_4 = 144;
	public const int ENEMY_UNIT_TYPE_8_LEVEL_5 = 145;
	public const int ENEMY_UNIT_TYPE_8_LEVEL_6 = 146;
	public const int ENEMY_UNIT_TYPE_9_LEVEL_1 = 161;
	public const int ENEMY_UNIT_TYPE_9_LEVEL_2 = 162;
	public const int ENEMY_UNIT_TYPE_9_LEVEL_3 = 163;
	public const int ENEMY_UNIT_TYPE_9_LEVEL_4 = 164;
	public const int ENEMY_UNIT_TYPE_9_LEVEL_5 = 165;
	public const int ENEMY_UNIT_TYPE_9_LEVEL_6 = 166;
	public const int ENEMY_UNIT_TYPE_10_LEVEL_1 = 181;
	public const int ENEMY_UNIT_TYPE_10_LEVEL_2 = 182;
	public const int ENEMY_UNIT_TYPE_10_LEVEL_3 = 183;
	public const int ENEMY_UNIT_TYPE_10_LEVEL_4 = 184;
	public const int ENEMY_UNIT_TYPE_10_LEVEL_5 = 185;
	public const int ENEMY_UNIT_TYPE_10_LEVEL_6 = 186;
	public const int ENEMY_UNIT_TYPE_11_LEVEL_1 = 201;
	public const int ENEMY_UNIT_TYPE_11_LEVEL_2 = 202;
	public const int ENEMY_UNIT_TYPE_11_LEVEL_3 = 203;
	public const int ENEMY_UNIT_TYPE_11_LEVEL_4 = 204;
	public const int ENEMY_UNIT_TYPE_11_LEVEL_5 = 205;
	public const int ENEMY_UNIT_TYPE_11_LEVEL_6 = 206;
	public const int ENEMY_UNIT_TYPE_12_LEVEL_1 = 221;
	public const int ENEMY_UNIT_TYPE_12_LEVEL_2 = 222;
	public const int ENEMY_UNIT_TYPE_12_LEVEL_3 = 223;
	public const int ENEMY_UNIT_TYPE_12_LEVEL_4 = 224;
	public const int ENEMY_UNIT_TYPE_12_LEVEL_5 = 225;
	public const int ENEMY_UNIT_TYPE_12_LEVEL_6 = 226;
	public const int ENEMY_UNIT_TYPE_13_LEVEL_1 = 241;
	public const int ENEMY_UNIT_TYPE_13_LEVEL_2 = 242;
	public const int ENEMY_UNIT_TYPE_13_LEVEL_3 = 243;
	public const int ENEMY_UNIT_TYPE_13_LEVEL_4 = 244;
	public const int ENEMY_UNIT_TYPE_13_LEVEL_5 = 245;
	public const int ENEMY_UNIT_TYPE_13_LEVEL_6 = 246;
	public const int ENEMY_UNIT_TYPE_14_LEVEL_1 = 261;
	public const int ENEMY_UNIT_TYPE_14_LEVEL_2 = 262;
	public const int ENEMY_UNIT_TYPE_14_LEVEL_3 = 263;
	public const int ENEMY_UNIT_TYPE_14_LEVEL_4 = 264;
	public const int ENEMY_UNIT_TYPE_14_LEVEL_5 = 265;
	public const int ENEMY_UNIT_TYPE_14_LEVEL_6 = 266;
	public const int ENEMY_UNIT_TYPE_15_LEVEL_1 = 281;
	public const int ENEMY_UNIT_TYPE_15_LEVEL_2 = 282;
	public const int ENEMY_UNIT_TYPE_15_LEVEL_3 = 283;
	public const int ENEMY_UNIT_TYPE_15_LEVEL_4 = 284;
	public const int ENEMY_UNIT_TYPE_15_LEVEL_5 = 285;
	public const int ENEMY_UNIT_TYPE_15_LEVEL_6 = 286;
	public const int ENEMY_UNIT_TYPE_16_LEVEL_1 = 301;
	public const int ENEMY_UNIT_TYPE_16_LEVEL_2 = 302;
	public const int ENEMY_UNIT_TYPE_16_LEVEL_3 = 303;
	public const int ENEMY_UNIT_TYPE_16_LEVEL_4 = 304;
	public const int ENEMY_UNIT_TYPE_16_LEVEL_5 = 305;
	public const int ENEMY_UNIT_TYPE_16_LEVEL_6 = 306;
	public const int ENEMY_UNIT_TYPE_17_LEVEL_1 = 321;
	public const int ENEMY_UNIT_TYPE_17_LEVEL_2 = 322;
	public const int ENEMY_UNIT_TYPE_17_LEVEL_3 = 323;
	public const int ENEMY_UNIT_TYPE_17_LEVEL_4 = 324;
	public const int ENEMY_UNIT_TYPE_17_LEVEL_5 = 325;
	public const int ENEMY_UNIT_TYPE_17_LEVEL_6 = 326;
	public const int ENEMY_UNIT_TYPE_18_LEVEL_1 = 341;
	public const int ENEMY_UNIT_TYPE_18_LEVEL_2 = 342;
	public const int ENEMY_UNIT_TYPE_18_LEVEL_3 = 343;
	public const int ENEMY_UNIT_TYPE_18_LEVEL_4 = 344;
	public const int ENEMY_UNIT_TYPE_18_LEVEL_5 = 345;
	public const int ENEMY_UNIT_TYPE_18_LEVEL_6 = 346;
	public const int ENEMY_UNIT_TYPE_19_LEVEL_1 = 361;
	public const int ENEMY_UNIT_TYPE_19_LEVEL_2 = 362;
	public const int ENEMY_UNIT_TYPE_19_LEVEL_3 = 363;
	public const int ENEMY_UNIT_TYPE_19_LEVEL_4 = 364;
	public const int ENEMY_UNIT_TYPE_19_LEVEL_5 = 365;
	public const int ENEMY_UNIT_TYPE_19_LEVEL_6 = 366;
	public const int ENEMY_UNIT_TYPE_20_LEVEL_1 = 381;
	public const int ENEMY_UNIT_TYPE_20_LEVEL_2 = 382;
	public const int ENEMY_UNIT_TYPE_20_LEVEL_3 = 383;
	public const int ENEMY_UNIT_TYPE_20_LEVEL_4 = 384;
	public const int ENEMY_UNIT_TYPE_20_LEVEL_5 = 385;
	public const int ENEMY_UNIT_TYPE_20_LEVEL_6 = 386;
	public const int ENEMY_UNIT_TYPE_21_LEVEL_1 = 401;
	public const int ENEMY_UNIT_TYPE_21_LEVEL_2 = 402;
	public const int ENEMY_UNIT_TYPE_21_LEVEL_3 = 403;
	public const int ENEMY_UNIT_TYPE_21_LEVEL_4 = 404;
	public const int ENEMY_UNIT_TYPE_21_LEVEL_5 = 405;
	public const int ENEMY_UNIT_TYPE_21_LEVEL_6 = 406;
	public const int ENEMY_UNIT_TYPE_22_LEVEL_1 = 421;
	public const int ENEMY_UNIT_TYPE_22_LEVEL_2 = 422;
	public const int ENEMY_UNIT_TYPE_22_LEVEL_3 = 423;
	public const int ENEMY_UNIT_TYPE_22_LEVEL_4 = 424;
	public const int ENEMY_UNIT_TYPE_22_LEVEL_5 = 425;
	public const int ENEMY_UNIT_TYPE_22_LEVEL_6 = 426;
	public const int ENEMY_UNIT_TYPE_23_LEVEL_1 = 441;
	public const int ENEMY_UNIT_TYPE_23_LEVEL_2 = 442;
	public const int ENEMY_UNIT_TYPE_23_LEVEL_3 = 443;
	public const int ENEMY_UNIT_TYPE_23_LEVEL_4 = 444;
	public const int ENEMY_UNIT_TYPE_23_LEVEL_5 = 445;
	public const int ENEMY_UNIT_TYPE_23_LEVEL_6 = 446;
	public const int ENEMY_UNIT_TYPE_24_LEVEL_1 = 461;
	public const int ENEMY_UNIT_TYPE_24_LEVEL_2 = 462;
	public const int ENEMY_UNIT_TYPE_24_LEVEL_3 = 463;
	public const int ENEMY_UNIT_TYPE_24_LEVEL_4 = 464;
	public const int ENEMY_UNIT_TYPE_24_LEVEL_5 = 465;
	/// <summary>
	/// Highest code in use: kind 24 level 6 is 23 * 20 + 6 = 466.
	/// </summary>
	public const int ENEMY_UNIT_TYPE_24_LEVEL_6 = 466;

	// 困难模式时，怪物血量*1.4
	public const float HARD_MODE_HP_FACTOR = 1.4f;

	// 地狱模式时，怪物血量*1.8
	public const float HELL_MODE_HP_FACTOR = 1.8f;

	// 困难模式时，怪物攻击速度*0.75
	public const float HARD_MODE_ATTACK_SPEED_FACTOR = 0.75f;

	// 地狱模式时，怪物攻击速度*0.5
	public const float HELL_MODE_ATTACK_SPEED_FACTOR = 0.5f;

	// 困难模式时，怪物播放速度*0.75
	public const float HARD_MODE_FRAME_SPEED_FACTOR = 0.75f;

	// 地狱模式时，怪物播放速度*0.5
	public const float HELL_MODE_FRAME_SPEED_FACTOR = 0.5f;

	#region Properties
	/// <summary>
	/// Number of ticks each walk image stays on screen. While ice-slowed, the stored count is
	/// divided by iceSlowFactor, so a factor below 1 makes the count larger and the animation
	/// slower: 8 / 0.5 gives 16. The cast truncates any fraction.
	/// </summary>
	public int WalkSpriteFrameSpeed
	{
		get
		{
			if (iceSlowFlag)
			{
				return (int)((walkSpriteFrameSpeed * 1.0f) / iceSlowFactor);
			}
			
			return walkSpriteFrameSpeed;
		}
	}
	
	/// <summary>
	/// Same slowdown for the attack animation. The attack branches in Update also use this value to
	/// locate the damage tick, so the hit moves along with the slowed animation.
	/// </summary>
	public int AttackSpriteFrameSpeed
	{
		get
		{
			if (iceSlowFlag)
			{
				return (int)((attackSpriteFrameSpeed * 1.0f) / iceSlowFactor);
			}
			
			return attackSpriteFrameSpeed;
		}
	}
	
	/// <summary>
	/// Same slowdown for the fall images played in ACTION_DIE.
	/// </summary>
	public int FallSpriteFrameSpeed
	{
		get
		{
			if (iceSlowFlag)
			{
				return (int)((fallSpriteFrameSpeed * 1.0f) / iceSlowFactor);
			}
			
			return fallSpriteFrameSpeed;
		}
	}
	
	/// <summary>
	/// Distance per second used by every walking branch. Here the stored speed is multiplied by
	/// iceSlowFactor rather than divided, so for a factor below 1 movement and animation slow down
	/// together.
	/// </summary>
	public float Speed
	{
		get
		{
			if (iceSlowFlag)
			{
				return speed * 1.0f * iceSlowFactor;
			}
			
			return speed;
		}
	}
	
	/// <summary>
	/// Seconds to wait after an attack cycle restarts before the next one may begin. It is divided
	/// by iceSlowFactor while slowed, so 2.0 s becomes 4.0 s at a factor of 0.5.
	/// </summary>
	public float AttackTimeGap
	{
		get
		{
			if (iceSlowFlag)
			{
				return (attackTimeGap * 1.0f / iceSlowFactor);
			}
			else
			{
				return attackTimeGap;
			}
		}
	}

	#endregion Properties

	#region Member

	// 当前怪物类型对应的属性数据
	private float[] _enemyData;

	// 运动路线，包含所有锚点的列表，第一对为起点坐标，顺序对应锚点的XY坐标
	private int[] anchors;
	
	// 行走图片序列总数
	private int walkSpriteNum;

	// 行走状态下播放速度
	private int walkSpriteFrameSpeed;
	
	// 攻击图片序列总数
	private int attackSpriteNum;
	
	// 攻击状态下播放速度
	private int attackSpriteFrameSpeed;
	
	// 攻击发生流弹位置
	private int attackTriggerFrame;
	
	// 死亡图片序列数
	private int fallSpriteNum;
	
	// 死亡状态下播放速度
	private int fallSpriteFrameSpeed;
	
	// 攻击图片序列校正偏移量X
	private int attackSpriteFixX;
	
	// 攻击图片序列校正偏移量Y
	private int attackSpriteFixY;
	
	// 死亡图片序列校正偏移量X
	private int fallSpriteFixX;
	
	// 死亡图片序列校正偏移量Y
	private int fallSpriteFixY;
	
	// 贴图
	private UISprite sprite;
	
	// 相对锚点的偏移量
	private int xOffsetFromAnchor;
	/// <summary>
	/// Paired with xOffsetFromAnchor. SetOffsetRadis sets both, and they are added to every anchor,
	/// which lets units sharing one path walk apart from each other.
	/// </summary>
	private int yOffsetFromAnchor;
	
	// 怪物类型
	private int enemyType = CDEnemyUnit.ENEMY_UNIT_TYPE_1_LEVEL_1;

	// 下一个锚点序号（从1开始）
	private int nextAnchorIndex = 1;

	// 锚点总数
	private int totalAnchorNum = 1;
	
	// 贴图前缀
	private string spriteNamePrefix = "Enemy1";

	// 头朝向，1为向左, 2为向右
	// 初始化为向右(默认是向右)
	private int headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
	
	// 怪物默认属性
	private float[] enemy_1_1_Data = new float[]
	{80, 1F, 1, 3, 24, 12F, 8F, 12F, 2.2F, 35F, 0F
	};

	/// <summary>
	/// Each data row holds, by position: hp, defense type code, attack type code, _attackableY,
	/// _attackableWidth, speed, attack min, attack max, attack time gap, attack range, and a fly
	/// flag. InitParamsForEnemyType unpacks the row in that order.
	/// </summary>
	private float[] enemy_2_1_Data = new float[]
	{88, 1F, 1, 3, 18, 18F, 9F, 13F, 2.1F, 21F, 0F
	};

	private float[] enemy_3_1_Data = new float[]
	{96, 3F, 3, 3, 24, 15F, 10F, 14F, 2.1F, 30F, 0F
	};

	private float[] enemy_4_1_Data = new float[]
	{104, 2F, 1, 3, 15, 13F, 11F, 15F, 1.9F, 16F, 0F
	};
	private float[] enemy_5_1_Data = new float[]
	{112, 1F, 2, 3, 32, 30F, 14F, 17F, 1.6F, 36F, 0F
	};

	private float[] enemy_6_1_Data = new float[]
	{120, 3F, 1, 3, 24, 28F, 14F, 18F, 1.8F, 24F, 0F
	};

	/// <summary>
	/// The last entry is 1, so kind 7 is created with the fly flag set.
	/// </summary>
	private float[] enemy_7_1_Data = new float[]
	{128, 3F, 3, 3, 26, 19F, 15F, 19F, 1.9F, 28F, 1F
	};

	private float[] enemy_8_1_Data = new float[]
	{144, 2F, 2, 3, 28, 22F, 16F, 20F, 2.0F, 45F, 0F
	};

	/// <summary>
	/// The fly flag is also set for kind 9.
	/// </summary>
	private float[] enemy_9_1_Data = new float[]
	{160, 2F, 1, 3, 39, 18F, 18F, 22F, 2.2F, 45F, 1F
	};

	private float[] enemy_10_1_Data = new float[]
	{176, 1F, 2, 3, 33, 21F, 20F, 24F, 1.8F, 30F, 0F
	};

	private float[] enemy_11_1_Data = new float[]
	{216, 2F, 3, 3, 30, 20F, 22F, 26F, 1.7F, 30F, 0F
	};

	private float[] enemy_12_1_Data = new float[]
	{234, 1F, 2, 3, 18, 22F, 24F, 28F, 1.6F, 18F, 0F
	};

	private float[] enemy_13_1_Data = new float[]
	{252, 2F, 1, 3, 31, 19F, 26F, 30F, 1.5F, 31F, 0F
	};

	private float[] enemy_14_1_Data = new float[]
	{270, 3F, 2, 3, 40, 25F, 28F, 32F, 1.2F, 40F, 0F
	};

	private float[] enemy_15_1_Data = new float[]
	{288, 3F, 1, 3, 23, 22F, 30F, 34F, 1.3F, 20F, 0F
	};

	private float[] enemy_16_1_Data = new float[]
	{306, 2F, 1, 3, 45, 24F, 32F, 36F, 1.3F, 45F, 0F
	};

	private float[] enemy_17_1_Data = new float[]
	{324, 3F, 1, 3, 35, 35F, 34F, 38F, 1.2F, 35F, 0F
	};

	private float[] enemy_18_1_Data = new float[]
	{360, 2F, 1, 3, 45, 25F, 35F, 41F, 1.15F, 45F, 0F
	};

	private float[] enemy_19_1_Data = new float[]
	{388, 3F, 2, 3, 55, 27F, 37F, 43F, 1.1F, 55F, 0F
	};

	private float[] enemy_20_1_Data = new float[]
	{430, 1F, 3, 3, 33, 28F, 40F, 46F, 1.05F, 30F, 0F
	};

	private float[] enemy_21_1_Data = new float[]
	{460, 1F, 3, 3, 38, 29F, 43F, 49F, 1.0F, 36F, 0F
	};

	private float[] enemy_22_1_Data = new float[]
	{490, 2F, 3, 3, 50, 30F, 45F, 53F, 1.0F, 80F, 0F
	};

	private float[] enemy_23_1_Data = new float[]
	{520, 2F, 3, 3, 45, 25F, 49F, 55F, 0.9F, 42F, 0F
	};

	private float[] enemy_24_1_Data = new float[]
	{550, 2F, 3, 3, 50, 24F, 52F, 57F, 0.8F, 48F, 0F
	};
	#endregion Member

	#region Unity
	/// <summary>
	/// Chooses the first state before the type data are loaded: with anchors left to walk the unit
	/// runs, otherwise it idles. A path holding only its start point (SetAnchors given 2 numbers)
	/// yields 0 anchors and therefore IDLE. EnterState returns early here because sprite is still
	/// null, so no sprite offset is applied yet.
	/// </summary>
	void Start()
	{
		if (nextAnchorIndex <= totalAnchorNum)
		{
			EnterState(CDUnit.ACTION_RUN);
		}
		else
		{
			EnterState(CDUnit.ACTION_IDLE);
		}
		
		// Has to come before any animation runs, since it fills the frame counts and speeds that
		// Update divides by, along with hp and speed through InitParams.
		InitParamsForEnemyType ();
		
		frameIndex = 0;
		
		// The visible image lives on a child named image. Flipping, offsets and fading act on that
		// child, while movement acts on this object's transform.
		sprite = gameObject.transform.FindChild("image").GetComponent(typeof(UISprite)) as UISprite;
		sprite.spriteName = spriteNamePrefix + "_idle";
		sprite.MakePixelPerfect();
		
		// Restarts the path at its first anchor, whatever SetAnchors left there.
		nextAnchorIndex = 1;

		// Runs last because it reads the sprite's height from its scale after the idle image has
		// been applied.
		InitHPBar();
	}

	/// <summary>
	/// Centres the bar over the unit by starting it half its length to the left, at the sprite's
	/// scale height. Its Z comes from this object's Y, so its depth follows the unit's vertical
	/// position the same way the sprite's does. With a bar length of 40, the background starts at
	/// -20 and spans 40, and the fill starts at -19 and spans 38, one unit higher.
	/// </summary>
	public void InitHPBar()
	{
		hpBarBg.transform.localPosition = new Vector3(-hpBarLen / 2, sprite.transform.localScale.y, this.transform.localPosition.y / 10 + BattleStageManager.SPRITE_DEPTH_PLUS_AMOUNT);
		hpBarBg.transform.localScale = new Vector3(hpBarLen, CDUnit.HP_BAR_BASE_HEIGHT, 1);
		
		hpBarFg.transform.localPosition = new Vector3(-hpBarLen / 2 + 1, sprite.transform.localScale.y + 1, this.transform.localPosition.y / 10 + BattleStageManager.SPRITE_DEPTH_PLUS_AMOUNT);
		hpBarFg.transform.localScale = new Vector3(hpBarLen - 2, 2, 1);
		
		hpBarFg.color = new Color(1, 0, 0, 1);
	}

	/// <summary>
	/// Called on every unpaused tick from Update. It is also where death is detected, so a unit
	/// whose hp drops to 0 changes state on the next call, not at the moment of the hit.
	/// </summary>
	public void UpdateHPBar()
	{
		// Zero or negative hp starts the death handling. Once the unit is in ACTION_DIE or
		// ACTION_DIYING, the block returns at once, so the engine and the other units are notified
		// only a single time.
		if (currentHp <= 0 || actionState == CDUnit.ACTION_DIE || actionState == CDUnit.ACTION_DIYING)
		{
			if (actionState == CDUnit.ACTION_DIE || actionState == CDUnit.ACTION_DIYING)
			{
				return;
			}
			
			// Hides both bars for the rest of the unit's life; nothing in this class turns them
			// back on.
			hpBarBg.gameObject.active = false;
			hpBarFg.gameObject.active = false;
		
			EnterState(CDUnit.ACTION_DIE);
			
			BattleEngine.GetInstance().NotifyEnemyDie(this);
			
			// 倒下时如果正在攻击，需要通告攻击目标
			if (attackTarget != null)
			{
				attackTarget.NotifyAttackeeDie(this);
			}
			
			// 倒下时如果本人正在被攻击，需要通知致命攻击者
			foreach (CDMovableUnit attacker in attackeeList)
			{
				attacker.NotifyAttackTargetDie(this);
			}
			
			// Resets the counter so the fall animation in ACTION_DIE begins at its first image.
			frameIndex = 0;
			return;
		}
		
		// Keeps both bars' depth in step with the unit's current Y as it moves. Their X and Y stay
		// where InitHPBar put them.
		hpBarBg.transform.localPosition = new Vector3(hpBarBg.transform.localPosition.x, hpBarBg.transform.localPosition.y, this.transform.localPosition.y / 10 + BattleStageManager.SPRITE_DEPTH_PLUS_AMOUNT);
		hpBarFg.transform.localPosition = new Vector3(hpBarFg.transform.localPosition.x, hpBarFg.transform.localPosition.y, this.transform.localPosition.y / 10 + BattleStageManager.SPRITE_DEPTH_PLUS_AMOUNT);
		// Multiplying before dividing keeps integer precision. With hp 80, currentHp 30 and a bar
		// length of 42, the fill is 30 * 40 / 80 = 15.
		int curLen = currentHp * (hpBarLen - 2) / hp;
		hpBarFg.transform.localScale = new Vector3(curLen, 2, 1);
	}
	
	/// <summary>
	/// Per-tick driver, and its order matters: pause check, health and death check, timed status
	/// effects, then the state machine. Ice freeze and tree freeze return early, so while they last
	/// the unit neither moves, animates nor attacks.
	/// </summary>
	void Update()
	{
		// While paused, the whole tick is skipped, including the health check and the effect
		// animations.
		if (GameEngine.GetInstance().IsGamePause())
		{
			return;
		}

		// Runs before the effects, so a frozen unit can still be moved to ACTION_DIE, though the
		// fall animation only plays once the freeze ends.
		UpdateHPBar ();
		
		// Ice slow does not return. The unit keeps acting, only through the slowed property
		// getters.
		if (iceSlowFlag)
		{
			// attackStateFrameIndex is the animation counter for the effect sprites and is shared
			// with the freeze and tree effects below.
			attackStateFrameIndex++;
			DateTime curTime = DateTime.Now;
			TimeSpan span = curTime.Subtract(iceSlowStartTime);
			// The effect lasts iceSlowTime seconds from iceSlowStartTime, both set outside this
			// class. When it expires, the flag is cleared, which restores the normal getters, and
			// the effect sprite is destroyed.
			if (span.TotalSeconds >= iceSlowTime)
			{
				iceSlowFlag = false;
				if (attacIceSlowStateSprite != null)
				{
					GameObject.Destroy(attacIceSlowStateSprite.gameObject);
				}
			}
			else
			{
				int curFrame = 0;
				// Loops three images of 8 ticks each. Counter 23 gives 23 / 8 + 1 = 3, and counter
				// 24 wraps to 0 and shows IceSlow_1 again.
				curFrame = attackStateFrameIndex / 8;
				if ((curFrame + 1) > 3)
				{
					attackStateFrameIndex = 0;
				}
				
				attacIceSlowStateSprite.spriteName = "IceSlow_" + (attackStateFrameIndex / 8 + 1);
			}
		}
		
		// Ice freeze halts the unit completely, including on the tick it expires, because the
		// return follows both branches.
		if (iceFreezeFlag)
		{
			attackStateFrameIndex++;
			DateTime curTime = DateTime.Now;
			TimeSpan span = curTime.Subtract(iceFreezeStartTime);
			if (span.TotalSeconds >= iceFreezeTime)
			{
				iceFreezeFlag = false;
				if (attacIceFreezeStateSprite != null)
				{
					GameObject.Destroy(attacIceFreezeStateSprite.gameObject);
				}
			}
			else
			{
				int curFrame = 0;
				// Plays seven images of 6 ticks each, then holds the last. Counter 41 gives image
				// 7; counter 42 gives 8, which is not applied, so IceFreezeEffect_7 stays on
				// screen.
				curFrame = attackStateFrameIndex / 6;
				if ((curFrame + 1) <= 7)
				{
					attacIceFreezeStateSprite.spriteName = "IceFreezeEffect_" + (curFrame + 1);
				}
			}
			attacIceFreezeStateSprite.alpha = 0.6F;
			
			return;
		}
		
		// Tree freeze halts the unit the same way, with its own start time and duration.
		if (treeFreezeFlag)
		{
			attackStateFrameIndex++;
			DateTime curTime = DateTime.Now;
			TimeSpan span = curTime.Subtract(treeFreezeStartTime);
			if (span.TotalSeconds >= treeFreezeTime)
			{
				treeFreezeFlag = false;
				if (attacTreeFreezeStateSprite != null)
				{
					GameObject.Destroy(attacTreeFreezeStateSprite.gameObject);
				}
			}
			else
			{
				int curFrame = 0;
				// Nine images of 6 ticks, then holds the last. Counter 53 gives 53 / 6 + 1 = 9,
				// and from 54 on the name stays TreeEffect_9.
				curFrame = attackStateFrameIndex / 6;
				if ((curFrame + 1) <= 9)
				{
					attacTreeFreezeStateSprite.spriteName = "TreeEffect_" + (curFrame + 1);
				}
			}
			
			return;
		}
		
		// Every state animation derives its image from this counter, and it advances only when no
		// freeze is active.
		frameIndex++;
		
		// 检查自己当前是否可以攻击附近的玩家
		// 检查自己是否可以攻击路上的玩家
		// 如果可以，就切换为攻击状态
		switch (actionState)
		{
		// IDLE, RUN, ATTACK, WALK_ATTACK and WALK all look for army units first. A unit from
		// GetArmyNoAttackUnitInRadis is preferred over one from GetArmyUnitInRadis. A hit becomes
		// the target, the state switches to WALK, and the code records which side of this unit the
		// target stands on.
		case CDUnit.ACTION_IDLE:
			{
				// 检查是否有可攻击的玩家单位
				float dis;
				CDMovableUnit armyUnit = BattleEngine.GetInstance().GetArmyNoAttackUnitInRadis(
					this.transform.localPosition.x,
					this.transform.localPosition.y,
					out dis);
				if (armyUnit != null)
				{
					attackTarget = armyUnit;
					
					EnterState(CDUnit.ACTION_WALK);
					
					// attackPosFlag true means the target is to the right, so WALK aims at the
					// target's right edge (x + AttackableXWidth). The unit approaches from the
					// side it is already on instead of walking around the target.
					if (attackTarget.transform.localPosition.x > this.transform.localPosition.x)
					{
						attackPosFlag = true;
					}
					else
					{
						attackPosFlag = false;
					}
					
					// Returning skips the rest of the tick, so the new state is first processed on
					// the next one.
					return;
				}
				
				// 没有没有攻击的玩家单位则检查是否有有攻击的玩家单位
				armyUnit = BattleEngine.GetInstance().GetArmyUnitInRadis(
					this.transform.localPosition.x,
					this.transform.localPosition.y,
					out dis);
				if (armyUnit != null)
				{
					attackTarget = armyUnit;
					
					EnterState(CDUnit.ACTION_WALK);
					
					if (attackTarget.transform.localPosition.x > this.transform.localPosition.x)
					{
						attackPosFlag = true;
					}
					else
					{
						attackPosFlag = false;
					}
					return;
				}
			}
			// An idle unit with nobody in range stays idle; this branch never puts it back on the
			// path.
			break;

		// Path walking. Army units in range take priority, then the player base if
		// PlayerBaseInRadis finds it. Only when neither is found does the unit animate and step
		// along its anchors.
		case CDUnit.ACTION_RUN:
			// 检查是否有可攻击的玩家单位
			{
				float dis;
				CDMovableUnit armyUnit = BattleEngine.GetInstance().GetArmyNoAttackUnitInRadis(
					this.transform.localPosition.x,
					this.transform.localPosition.y,
					out dis);
				if (armyUnit != null)
				{
					attackTarget = armyUnit;
					
					EnterState(CDUnit.ACTION_WALK);
					
					if (attackTarget.transform.localPosition.x > this.transform.localPosition.x)
					{
						attackPosFlag = true;
					}
					else
					{
						attackPosFlag = false;
					}
					
					return;
				}
				
				// 没有没有攻击的玩家单位则检查是否有有攻击的玩家单位
				armyUnit = BattleEngine.GetInstance().GetArmyUnitInRadis(
					this.transform.localPosition.x,
					this.transform.localPosition.y,
					out dis);
				if (armyUnit != null)
				{
					attackTarget = armyUnit;
					
					EnterState(CDUnit.ACTION_WALK);
					
					if (attackTarget.transform.localPosition.x > this.transform.localPosition.x)
					{
						attackPosFlag = true;
					}
					else
					{
						attackPosFlag = false;
					}
					return;
				}
				
				// 没有玩家单位则检查路径终点的基地
				// 有基地则进入攻击状态
				if (BattleEngine.GetInstance().PlayerBaseInRadis(this.transform.localPosition.x,
					this.transform.localPosition.y,
					out dis))
				{
					// Entering WALK_ATTACK rather than ATTACK lets the unit walk into reach first;
					// CanAttackBase decides when the attack itself starts.
					EnterState(CDUnit.ACTION_WALK_ATTACK);

					if (BattleEngine.GetInstance().playerBase.transform.localPosition.x > this.transform.localPosition.x)
					{
						attackPosFlag = true;
					}
					else
					{
						attackPosFlag = false;
					}
					return;
				}

				// 行走状态下播放速度可能变化，所以修改范围为当前播放速度的倍数
				if (frameIndex / WalkSpriteFrameSpeed + 1 > walkSpriteNum)
				{
					frameIndex = 1;
				}
				
				sprite.spriteName = spriteNamePrefix + "_walk_" + (frameIndex / WalkSpriteFrameSpeed + 1);
				sprite.MakePixelPerfect();
				
				// 如果路径没有走完，则继续，否则转换为攻击动画
				if (nextAnchorIndex <= totalAnchorNum)
				{
					// Anchor k (counted from 1) sits at entries 2(k - 1) and 2(k - 1) + 1 of
					// anchors, so anchor 3 is at entries 4 and 5, shifted by this unit's offset.
					Vector3 targetPos = new Vector3(
						(anchors[(nextAnchorIndex - 1) * 2 + 0] + xOffsetFromAnchor),
						(anchors[(nextAnchorIndex - 1) * 2 + 1] + yOffsetFromAnchor),
						0);
					
					// 判断头朝向
					if (targetPos.x < this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_RIGHT)
					{
						// Turning the sprite 180 degrees about Y mirrors it. headDirection records
						// the current facing so the opposite turn is applied only once per change
						// of direction.
						sprite.transform.Rotate(new Vector3(0, 1, 0), 180);
						
						headDirection = CDUnit.HEAD_DIRECTION_LEFT;
					}
					
					if (targetPos.x > this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_LEFT)
					{
						sprite.transform.Rotate(new Vector3(0, 1, 0), -180);
						
						headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
					}
					
					Vector3 dis2 = targetPos - this.transform.localPosition;
					// Near enough to the current anchor: later ticks aim at the next one, while
					// this tick still moves toward the current point.
					if (dis2.sqrMagnitude < this.Speed * Time.deltaTime)
					{
						nextAnchorIndex++;
					}
					
					dis2.Normalize();
					// Step length is speed times frame time, so movement does not depend on frame
					// rate, whereas the animations, counted in ticks, do.
					dis2 *= this.Speed * Time.deltaTime;
					this.transform.localPosition += dis2;

					if (headDirection == CDUnit.HEAD_DIRECTION_LEFT)
					{
						// The sprite's Z follows this object's Y, matching the health bars; its X
						// and Y offset inside the unit are kept.
						sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y, this.transform.localPosition.y / 10 + BattleStageManager.SPRITE_DEPTH_PLUS_AMOUNT);
					}
					else
					{
						sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y, this.transform.localPosition.y / 10 + BattleStageManager.SPRITE_DEPTH_PLUS_AMOUNT);
					}
				}
				else
				{
					// 是否是怪物单位到达了攻击点
					{
						// Path finished: head for the player base, approaching from the side this
						// unit is on.
						EnterState(CDUnit.ACTION_WALK_ATTACK);

						// 初始化已经到达攻击点时方向
						if (BattleEngine.GetInstance().playerBase.transform.localPosition.x > this.transform.localPosition.x)
						{
							attackPosFlag = true;
						}
						else
						{
							attackPosFlag = false;
						}
					}
				}
			}
			break;
			
		// Attacking the player base. Army units in range still interrupt this every tick, so the
		// base is hit only while no army unit is near.
		case CDUnit.ACTION_ATTACK:
		{
			// 检查是否有可攻击的玩家单位
			float dis;
			CDMovableUnit armyUnit = BattleEngine.GetInstance().GetArmyNoAttackUnitInRadis(
				this.transform.localPosition.x,
				this.transform.localPosition.y,
				out dis);
			if (armyUnit != null)
			{
				attackTarget = armyUnit;
				
				EnterState(CDUnit.ACTION_WALK);
				
				if (attackTarget.transform.localPosition.x > this.transform.localPosition.x)
				{
					attackPosFlag = true;
				}
				else
				{
					attackPosFlag = false;
				}
					
				return;
			}
			
			// 没有没有攻击的玩家单位则检查是否有有攻击的玩家单位
			armyUnit = BattleEngine.GetInstance().GetArmyUnitInRadis(
				this.transform.localPosition.x,
				this.transform.localPosition.y,
				out dis);
			if (armyUnit != null)
			{
				attackTarget = armyUnit;
				
				EnterState(CDUnit.ACTION_WALK);
					
				if (attackTarget.transform.localPosition.x > this.transform.localPosition.x)
				{
					attackPosFlag = true;
				}
				else
				{
					attackPosFlag = false;
				}
				return;
			}

			// 判断玩家基地位置，确定头朝向
			// 判断头朝向
			if (BattleEngine.GetInstance().playerBase.transform.localPosition.x < this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_RIGHT)
			{
				sprite.transform.Rotate(new Vector3(0, 1, 0), 180);
				
				headDirection = CDUnit.HEAD_DIRECTION_LEFT;
			}
			
			if (BattleEngine.GetInstance().playerBase.transform.localPosition.x > this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_LEFT)
			{
				sprite.transform.Rotate(new Vector3(0, 1, 0), -180);
				
				headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
			}
					
			// 攻击状态下播放速度可能变化，所以修改范围为当前播放速度的倍数
			if (frameIndex / AttackSpriteFrameSpeed + 1 <= attackSpriteNum)
			{
				sprite.spriteName = spriteNamePrefix + "_attack_" + (frameIndex / AttackSpriteFrameSpeed + 1);
				sprite.MakePixelPerfect();
				
				// 到达攻击触发点，攻击目标
				if (frameIndex == (attackTriggerFrame - 1) * AttackSpriteFrameSpeed)
				{
					// Damage to the base goes through ApplyAttackWithoutDefense, so, unlike the
					// FIGHT branch, no attack type is passed; the camera flash accompanies each
					// hit.
					BattleEngine.GetInstance().playerBase.ApplyAttackWithoutDefense(UnityEngine.Random.Range(this.attackMin, this.attackMax));

					CameraFlash.GetInstance().Flash();
				}
			}
			else
			{
				DateTime curTime = DateTime.Now;
				TimeSpan span = curTime.Subtract(lastAttackTime);
				// lastAttackTime is stamped when the animation restarts. The next restart
				// therefore waits until the animation has finished and AttackTimeGap seconds have
				// passed since the previous restart.
				if (span.TotalSeconds >= this.AttackTimeGap)
				{
					frameIndex = 0;
					
					lastAttackTime = curTime;
				}
			}
		}
		break;
			
		// Fighting attackTarget at close range. Unlike the other active states, this branch
		// searches for no new targets. The unit leaves FIGHT only through EnterState calls made
		// elsewhere, such as LoseTarget, or through death in UpdateHPBar.
		case CDUnit.ACTION_FIGHT:
			if (attackTarget.transform.localPosition.x < this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_RIGHT)
			{
				sprite.transform.Rotate(new Vector3(0, 1, 0), 180);
				
				headDirection = CDUnit.HEAD_DIRECTION_LEFT;
			}
			
			if (attackTarget.transform.localPosition.x > this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_LEFT)
			{
				sprite.transform.Rotate(new Vector3(0, 1, 0), -180);
				
				headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
			}
					
			// 攻击状态下播放速度可能变化，所以修改范围为当前播放速度的倍数
			if (frameIndex / AttackSpriteFrameSpeed + 1 <= attackSpriteNum)
			{
				sprite.spriteName = spriteNamePrefix + "_attack_" + (frameIndex / AttackSpriteFrameSpeed + 1);
				sprite.MakePixelPerfect();
				
				// 到达攻击触发点，攻击目标
				if (frameIndex == (attackTriggerFrame - 1) * AttackSpriteFrameSpeed)
				{
					attackTarget.ApplyAttack(UnityEngine.Random.Range(this.attackMin, this.attackMax), this.attackType);
				}
			}
			else
			{
				DateTime curTime = DateTime.Now;
				TimeSpan span = curTime.Subtract(lastAttackTime);
				if (span.TotalSeconds >= this.AttackTimeGap)
				{
					frameIndex = 0;
					
					lastAttackTime = curTime;
				}
			}
			break;
			
		case CDUnit.ACTION_DIE:
			// 死亡状态下播放速度可能变化，所以修改范围为当前播放速度的倍数
			if (frameIndex / FallSpriteFrameSpeed + 1 <= fallSpriteNum)
			{
				sprite.spriteName = spriteNamePrefix + "_fall_" + (frameIndex / FallSpriteFrameSpeed + 1);
				sprite.MakePixelPerfect();
			}
			else
			{
				EnterState(CDUnit.ACTION_DIYING);
			}
			break;
			
		case CDUnit.ACTION_DIYING:
			// Fades by a fixed step every tick. When alpha reaches zero, the object is destroyed
			// and the engine is told it has disappeared, a separate notice from the death notice
			// sent in UpdateHPBar.
			sprite.alpha -= DIYING_ALPHA_DISAPPEAR_STEP;
			if (sprite.alpha <= 0)
			{
				GameObject.Destroy (this.gameObject);
				
				BattleEngine.GetInstance().NotifyEnemyDisappeared();
			}
			break;

		case CDUnit.ACTION_WALK_ATTACK:
			// As soon as CanAttackBase holds, the attack cycle starts from its first image, with
			// the gap timer stamped now.
			if (CanAttackBase () == true)
			{
				frameIndex = 0;
				
				EnterState(CDUnit.ACTION_ATTACK);
				
				lastAttackTime = DateTime.Now;
				return;
			}
				
			// 检查是否有可攻击的玩家单位
			{
				float dis;
				CDMovableUnit armyUnit = BattleEngine.GetInstance().GetArmyNoAttackUnitInRadis(
					this.transform.localPosition.x,
					this.transform.localPosition.y,
					out dis);
				if (armyUnit != null)
				{
					attackTarget = armyUnit;
					
					EnterState(CDUnit.ACTION_WALK);
					
					if (attackTarget.transform.localPosition.x > this.transform.localPosition.x)
					{
						attackPosFlag = true;
					}
					else
					{
						attackPosFlag = false;
					}
					
					return;
				}
				
				// 没有没有攻击的玩家单位则检查是否有有攻击的玩家单位
				armyUnit = BattleEngine.GetInstance().GetArmyUnitInRadis(
					this.transform.localPosition.x,
					this.transform.localPosition.y,
					out dis);
				if (armyUnit != null)
				{
					attackTarget = armyUnit;
					
					EnterState(CDUnit.ACTION_WALK);
					
					if (attackTarget.transform.localPosition.x > this.transform.localPosition.x)
					{
						attackPosFlag = true;
					}
					else
					{
						attackPosFlag = false;
					}
					return;
				}
			}

			// 行走状态下播放速度可能变化，所以修改范围为当前播放速度的倍数
			if (frameIndex / WalkSpriteFrameSpeed + 1 > walkSpriteNum)
			{
				frameIndex = 1;
			}
			
			sprite.spriteName = spriteNamePrefix + "_walk_" + (frameIndex / WalkSpriteFrameSpeed + 1);
			sprite.MakePixelPerfect();
			
			Vector3 targetPosition;
			
			// The aim point is the base's left or right edge, chosen by attackPosFlag as it was
			// set when this state was entered.
			if (!attackPosFlag)
			{
				targetPosition = new Vector3(BattleEngine.GetInstance().playerBase.transform.localPosition.x - BattleEngine.GetInstance().playerBase.AttackableXWidth, BattleEngine.GetInstance().playerBase.transform.localPosition.y, 0);
			}
			else
			{
				targetPosition = new Vector3(BattleEngine.GetInstance().playerBase.transform.localPosition.x + BattleEngine.GetInstance().playerBase.AttackableXWidth, BattleEngine.GetInstance().playerBase.transform.localPosition.y, 0);
			}
			
			if (targetPosition.x < this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_RIGHT)
			{
				sprite.transform.Rotate(new Vector3(0, 1, 0), 180);
			
				headDirection = CDUnit.HEAD_DIRECTION_LEFT;
			}
			
			if (targetPosition.x > this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_LEFT)
			{
				sprite.transform.Rotate(new Vector3(0, 1, 0), -180);
			
				headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
			}
				
			Vector3 dis3 = targetPosition - this.transform.localPosition;
			if (dis3.sqrMagnitude < this.Speed * Time.deltaTime)
			{
				EnterState(CDUnit.ACTION_FIGHT);

				lastAttackTime = DateTime.Now;
			}
			
			dis3.Normalize();
			dis3 *= this.Speed * Time.deltaTime;
			this.transform.localPosition += dis3;

			if (headDirection == CDUnit.HEAD_DIRECTION_LEFT)
			{
				sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y, this.transform.localPosition.y / 10 + BattleStageManager.SPRITE_DEPTH_PLUS_AMOUNT);
			}
			else
			{
				sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y, this.transform.localPosition.y / 10 + BattleStageManager.SPRITE_DEPTH_PLUS_AMOUNT);
			}
			break;
			
		case CDUnit.ACTION_WALK:
			// A target that died while being approached is dropped through the base class's
			// NotifyAttackTargetDie before anything else reads it.
			if (attackTarget.IsDied() == true)
			{
				NotifyAttackTargetDie(attackTarget);
				return;
			}
			
			// In reach: the fight starts from the first attack image, and the target is told this
			// unit is attacking it.
			if (CanAttackTarget() == true)
			{
				frameIndex = 0;
				
				EnterState(CDUnit.ACTION_FIGHT);
				
				attackTarget.NotifyAttacked(this);
				
				lastAttackTime = DateTime.Now;
				return;
			}
				
			// 检查是否有可攻击的玩家单位
			{
				float dis;
				CDMovableUnit armyUnit = BattleEngine.GetInstance().GetArmyNoAttackUnitInRadis(
					this.transform.localPosition.x,
					this.transform.localPosition.y,
					out dis);
				// The Equals check stops the current target from being picked again, which would
				// otherwise re-enter WALK every tick. Only a different unit causes a switch.
				if (armyUnit != null && armyUnit.Equals(attackTarget) == false)
				{
					attackTarget = armyUnit;
					
					EnterState(CDUnit.ACTION_WALK);
					
					if (attackTarget.transform.localPosition.x > this.transform.localPosition.x)
					{
						attackPosFlag = true;
					}
					else
					{
						attackPosFlag = false;
					}
					
					return;
				}
				
				// 没有没有攻击的玩家单位则检查是否有有攻击的玩家单位
				armyUnit = BattleEngine.GetInstance().GetArmyUnitInRadis(
					this.transform.localPosition.x,
					this.transform.localPosition.y,
					out dis);
				if (armyUnit != null && armyUnit.Equals(attackTarget) == false)
				{
					attackTarget = armyUnit;
					
					EnterState(CDUnit.ACTION_WALK);
					
					if (attackTarget.transform.localPosition.x > this.transform.localPosition.x)
					{
						attackPosFlag = true;
					}
					else
					{
						attackPosFlag = false;
					}
					return;
				}
			}

			// 行走状态下播放速度可能变化，所以修改范围为当前播放速度的倍数
			if (frameIndex / WalkSpriteFrameSpeed + 1 > walkSpriteNum)
			{
				frameIndex = 1;
			}
			
			sprite.spriteName = spriteNamePrefix + "_walk_" + (frameIndex / WalkSpriteFrameSpeed + 1);
			sprite.MakePixelPerfect();
			
			Vector3 targetPosition2;
			
			if (!attackPosFlag)
			{
				// AttackableXWidth belongs to the target, so wider units are met further from
				// their centre.
				targetPosition2 = new Vector3(attackTarget.transform.localPosition.x - attackTarget.AttackableXWidth, attackTarget.transform.localPosition.y, 0);
			}
			else
			{
				targetPosition2 = new Vector3(attackTarget.transform.localPosition.x + attackTarget.AttackableXWidth, attackTarget.transform.localPosition.y, 0);
			}
			
			if (targetPosition2.x < this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_RIGHT)
			{
				sprite.transform.Rotate(new Vector3(0, 1, 0), 180);
			
				headDirection = CDUnit.HEAD_DIRECTION_LEFT;
			}
			
			if (targetPosition2.x > this.transform.localPosition.x && headDirection == CDUnit.HEAD_DIRECTION_LEFT)
			{
				sprite.transform.Rotate(new Vector3(0, 1, 0), -180);
			
				headDirection = CDUnit.HEAD_DIRECTION_RIGHT;
			}
				
			Vector3 dis4 = targetPosition2 - this.transform.localPosition;
			// Reaching the edge point also starts the fight and notifies the target, the same as
			// the reach check above.
			if (dis4.sqrMagnitude < this.Speed * Time.deltaTime)
			{
				EnterState(CDUnit.ACTION_FIGHT);

				attackTarget.NotifyAttacked(this);
				
				lastAttackTime = DateTime.Now;
			}
			
			dis4.Normalize();
			dis4 *= this.Speed * Time.deltaTime;
			this.transform.localPosition += dis4;

			if (headDirection == CDUnit.HEAD_DIRECTION_LEFT)
			{
				sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y, this.transform.localPosition.y / 10 + BattleStageManager.SPRITE_DEPTH_PLUS_AMOUNT);
			}
			else
			{
				sprite.transform.localPosition = new Vector3(sprite.transform.localPosition.x, sprite.transform.localPosition.y, this.transform.localPosition.y / 10 + BattleStageManager.SPRITE_DEPTH_PLUS_AMOUNT);
			}
			break;
		}
	}
	#endregion Unity
	
	#region CDUnit
	// 进入某个状态有些状态进入后需要初始化某些变量，因此单独实现这个函数
	public override void EnterState(int targetState)
	{
		// Base bookkeeping runs first, so the state changes even when the sprite is not ready yet.
		base.EnterState(targetState);
		
		// sprite is null until Start finds the image child, and Start calls EnterState before
		// that. This guard is what lets that first call succeed.
		if (sprite == null)
		{
			return;
		}
		
		switch (targetState)
		{
		case CDUnit.ACTION_IDLE:
		case CDUnit.ACTION_RUN:
		case CDUnit.ACTION_WALK:
			// Walking and idle states put the sprite back at the unit's origin, dropping any
			// attack or fall offset; only Z is kept.
			sprite.transform.localPosition = new Vector3(0, 0, sprite.transform.localPosition.z);
			break;
		case CDUnit.ACTION_FIGHT:
			{
				if (headDirection == CDUnit.HEAD_DIRECTION_LEFT)
				{
					// Correction offsets are given for a left-facing sprite. When the sprite is
					// mirrored to face right, the X offset is negated, so kind 8's attack fix of
					// -6 becomes +6.
					sprite.transform.localPosition = new Vector3(attackSpriteFixX, attackSpriteFixY, sprite.transform.localPosition.z);
				}
				else
				{
					sprite.transform.localPosition = new Vector3(-attackSpriteFixX, attackSpriteFixY, sprite.transform.localPosition.z);
				}
			}
			break;
		case CDUnit.ACTION_DIE:
		// Both fall states use the fall correction. ATTACK and WALK_ATTACK are not listed, so they
		// leave the sprite's current position unchanged.
		case CDUnit.ACTION_DIYING:
			{
				if (headDirection == CDUnit.HEAD_DIRECTION_LEFT)
				{
					sprite.transform.localPosition = new Vector3(fallSpriteFixX, fallSpriteFixY, sprite.transform.localPosition.z);
				}
				else
				{
					sprite.transform.localPosition = new Vector3(-fallSpriteFixX, fallSpriteFixY, sprite.transform.localPosition.z);
				}
			}
			break;
		}
	}

	// 根据敌人类型获取对应的属性
	public static void GetParamsForEnemyType(int eType,
		out float oAttackTimeGap,
		out string oSpriteNamePrefix,
		out int oWalkSpriteNum,
		out int oWalkSpriteFrameSpeed,
		out int oAttackSpriteNum,
		out int oAttackSpriteFrameSpeed,
		out int oAttackSpriteFixX,
		out int oAttackSpriteFixY,
		out AttackType oAttackType,
		out DefenseType oDefeseType,
		out int oAttackMin,
		out int oAttackMax,
		out int oHp)
	{
		// Static lookup that needs no instance. eType is the plain kind number 1 to 24, not the
		// encoded type. Every output starts from these defaults, which an unknown kind gets back
		// unchanged. The table is separate from the data rows and from InitParamsForEnemyType, and
		// no stage-mode scaling is applied here.
		oSpriteNamePrefix = String.Empty;
		oWalkSpriteNum = oWalkSpriteFrameSpeed = oAttackSpriteNum = oAttackSpriteFrameSpeed = 1;
		oAttackSpriteFixX = oAttackSpriteFixY = 0;
		oDefeseType = DefenseType.DEFENSE_TYPE_NORMAL;
		oAttackType = AttackType.ATTACK_TYPE_NORMAL;
		oAttackMin = 6;
		oAttackMax = 9;
		oHp = 120;
		oAttackTimeGap = 2.0F;
		
		switch (eType)
		{
		case 1:
			oSpriteNamePrefix = "Enemy1";
			oWalkSpriteNum = 6;
			oWalkSpriteFrameSpeed = 8;
			oAttackSpriteNum = 11;
			oAttackSpriteFrameSpeed = 8;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_LIGHT;
			oAttackType = AttackType.ATTACK_TYPE_NORMAL;
			oAttackMin = 8;
			oAttackMax = 12;
			oHp = 80;
			oAttackTimeGap = 2.2F;
			break;
		case 2:
			oSpriteNamePrefix = "Enemy2";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 7;
			oAttackSpriteNum = 13;
			oAttackSpriteFrameSpeed = 7;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_LIGHT;
			oAttackType = AttackType.ATTACK_TYPE_NORMAL;
			oAttackMin = 9;
			oAttackMax = 13;
			oHp = 88;
			oAttackTimeGap = 2.1F;
			break;
		case 3:
			oSpriteNamePrefix = "Enemy3";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 8;
			oAttackSpriteNum = 12;
			oAttackSpriteFrameSpeed = 6;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_NORMAL;
			oAttackType = AttackType.ATTACK_TYPE_MAGIC;
			oAttackMin = 10;
			oAttackMax = 14;
			oHp = 96;
			oAttackTimeGap = 2.1F;
			break;
		case 4:
			oSpriteNamePrefix = "Enemy4";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 9;
			oAttackSpriteNum = 16;
			oAttackSpriteFrameSpeed = 6;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_HEVY;
			oAttackType = AttackType.ATTACK_TYPE_NORMAL;
			oAttackMin = 11;
			oAttackMax = 15;
			oHp = 105;
			oAttackTimeGap = 1.9F;
			break;
		case 5:
			oSpriteNamePrefix = "Enemy5";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 5;
			oAttackSpriteNum = 8;
			oAttackSpriteFrameSpeed = 5;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_LIGHT;
			oAttackType = AttackType.ATTACK_TYPE_LIGHT;
			oAttackMin = 14;
			oAttackMax = 17;
			oHp = 112;
			oAttackTimeGap = 1.6F;
			break;
		case 6:
			oSpriteNamePrefix = "Enemy6";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 6;
			oAttackSpriteNum = 10;
			oAttackSpriteFrameSpeed = 6;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_NORMAL;
			oAttackType = AttackType.ATTACK_TYPE_NORMAL;
			oAttackMin = 14;
			oAttackMax = 18;
			oHp = 120;
			oAttackTimeGap = 1.8F;
			break;
		case 7:
			oSpriteNamePrefix = "Enemy7";
			oWalkSpriteNum = 12;
			oWalkSpriteFrameSpeed = 8;
			oAttackSpriteNum = 9;
			oAttackSpriteFrameSpeed = 6;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_NORMAL;
			oAttackType = AttackType.ATTACK_TYPE_MAGIC;
			oAttackMin = 15;
			oAttackMax = 19;
			oHp = 128;
			oAttackTimeGap = 1.9F;
			break;
		case 8:
			oSpriteNamePrefix = "Enemy8";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 7;
			oAttackSpriteNum = 16;
			oAttackSpriteFrameSpeed = 5;
			oAttackSpriteFixX = -6;
			oAttackSpriteFixY = -16;
			oDefeseType = DefenseType.DEFENSE_TYPE_HEVY;
			oAttackType = AttackType.ATTACK_TYPE_LIGHT;
			oAttackMin = 16;
			oAttackMax = 20;
			oHp = 144;
			oAttackTimeGap = 2.0F;
			break;
		case 9:
			oSpriteNamePrefix = "Enemy9";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 10;
			oAttackSpriteNum = 10;
			oAttackSpriteFrameSpeed = 8;
			oAttackSpriteFixX = -13;
			oAttackSpriteFixY = -10;
			oDefeseType = DefenseType.DEFENSE_TYPE_HEVY;
			oAttackType = AttackType.ATTACK_TYPE_NORMAL;
			oAttackMin = 18;
			oAttackMax = 22;
			oHp = 160;
			oAttackTimeGap = 2.2F;
			break;
		case 10:
			oSpriteNamePrefix = "Enemy10";
			oWalkSpriteNum = 9;
			oWalkSpriteFrameSpeed = 6;
			oAttackSpriteNum = 7;
			oAttackSpriteFrameSpeed = 6;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_LIGHT;
			oAttackType = AttackType.ATTACK_TYPE_LIGHT;
			oAttackMin = 20;
			oAttackMax = 24;
			oHp = 176;
			oAttackTimeGap = 1.8F;
			break;
		case 11:
			oSpriteNamePrefix = "Enemy11";
			oWalkSpriteNum = 10;
			oWalkSpriteFrameSpeed = 8;
			oAttackSpriteNum = 16;
			oAttackSpriteFrameSpeed = 6;
			oAttackSpriteFixX = -10;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_HEVY;
			oAttackType = AttackType.ATTACK_TYPE_MAGIC;
			oAttackMin = 22;
			oAttackMax = 26;
			oHp = 216;
			oAttackTimeGap = 1.7F;
			break;
		case 12:
			oSpriteNamePrefix = "Enemy12";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 8;
			oAttackSpriteNum = 10;
			oAttackSpriteFrameSpeed = 8;
			oAttackSpriteFixX = -16;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_LIGHT;
			oAttackType = AttackType.ATTACK_TYPE_LIGHT;
			oAttackMin = 24;
			oAttackMax = 28;
			oHp = 234;
			oAttackTimeGap = 1.6F;
			break;
		case 13:
			oSpriteNamePrefix = "Enemy13";
			oWalkSpriteNum = 6;
			oWalkSpriteFrameSpeed = 10;
			oAttackSpriteNum = 7;
			oAttackSpriteFrameSpeed = 8;
			oAttackSpriteFixX = -7;
			oAttackSpriteFixY = -14;
			oDefeseType = DefenseType.DEFENSE_TYPE_HEVY;
			oAttackType = AttackType.ATTACK_TYPE_NORMAL;
			oAttackMin = 26;
			oAttackMax = 30;
			oHp = 252;
			oAttackTimeGap = 1.6F;
			break;
		case 14:
			oSpriteNamePrefix = "Enemy14";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 8;
			oAttackSpriteNum = 9;
			oAttackSpriteFrameSpeed = 8;
			oAttackSpriteFixX = 30;
			oAttackSpriteFixY = -40;
			oDefeseType = DefenseType.DEFENSE_TYPE_NORMAL;
			oAttackType = AttackType.ATTACK_TYPE_LIGHT;
			oAttackMin = 28;
			oAttackMax = 32;
			oHp = 270;
			oAttackTimeGap = 1.2F;
			break;
		case 15:
			oSpriteNamePrefix = "Enemy15";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 8;
			oAttackSpriteNum = 15;
			oAttackSpriteFrameSpeed = 6;
			oAttackSpriteFixX = -5;
			oAttackSpriteFixY = -20;
			oDefeseType = DefenseType.DEFENSE_TYPE_NORMAL;
			oAttackType = AttackType.ATTACK_TYPE_NORMAL;
			oAttackMin = 30;
			oAttackMax = 34;
			oHp = 288;
			oAttackTimeGap = 1.5F;
			break;
		case 16:
			oSpriteNamePrefix = "Enemy16";
			oWalkSpriteNum = 7;
			oWalkSpriteFrameSpeed = 11;
			oAttackSpriteNum = 5;
			oAttackSpriteFrameSpeed = 11;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_HEVY;
			oAttackType = AttackType.ATTACK_TYPE_NORMAL;
			oAttackMin = 32;
			oAttackMax = 36;
			oHp = 306;
			oAttackTimeGap = 2.0F;
			break;
		case 17:
			oSpriteNamePrefix = "Enemy17";
			oWalkSpriteNum = 6;
			oWalkSpriteFrameSpeed = 6;
			oAttackSpriteNum = 14;
			oAttackSpriteFrameSpeed = 6;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_NORMAL;
			oAttackType = AttackType.ATTACK_TYPE_NORMAL;
			oAttackMin = 34;
			oAttackMax = 38;
			oHp = 324;
			oAttackTimeGap = 1.8F;
			break;
		case 18:
			oSpriteNamePrefix = "Enemy18";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 14;
			oAttackSpriteNum = 9;
			oAttackSpriteFrameSpeed = 9;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_HEVY;
			oAttackType = AttackType.ATTACK_TYPE_NORMAL;
			oAttackMin = 35;
			oAttackMax = 41;
			oHp = 360;
			oAttackTimeGap = 2.1F;
			break;
		case 19:
			oSpriteNamePrefix = "Enemy19";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 8;
			oAttackSpriteNum = 15;
			oAttackSpriteFrameSpeed = 8;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_NORMAL;
			oAttackType = AttackType.ATTACK_TYPE_LIGHT;
			oAttackMin = 37;
			oAttackMax = 43;
			oHp = 388;
			oAttackTimeGap = 1.7F;
			break;
		case 20:
			oSpriteNamePrefix = "Enemy20";
			oWalkSpriteNum = 4;
			oWalkSpriteFrameSpeed = 12;
			oAttackSpriteNum = 11;
			oAttackSpriteFrameSpeed = 12;
			oAttackSpriteFixX = -20;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_LIGHT;
			oAttackType = AttackType.ATTACK_TYPE_MAGIC;
			oAttackMin = 40;
			oAttackMax = 46;
			oHp = 430;
			oAttackTimeGap = 1.6F;
			break;
		case 21:
			oSpriteNamePrefix = "Enemy21";
			oWalkSpriteNum = 4;
			oWalkSpriteFrameSpeed = 12;
			oAttackSpriteNum = 4;
			oAttackSpriteFrameSpeed = 12;
			oAttackSpriteFixX = 0;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_LIGHT;
			oAttackType = AttackType.ATTACK_TYPE_MAGIC;
			oAttackMin = 43;
			oAttackMax = 49;
			oHp = 460;
			oAttackTimeGap = 1.5F;
			break;
		case 22:
			oSpriteNamePrefix = "Enemy22";
			oWalkSpriteNum = 8;
			oWalkSpriteFrameSpeed = 8;
			oAttackSpriteNum = 16;
			oAttackSpriteFrameSpeed = 6;
			oAttackSpriteFixX = -40;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_HEVY;
			oAttackType = AttackType.ATTACK_TYPE_MAGIC;
			oAttackMin = 45;
			oAttackMax = 53;
			oHp = 490;
			oAttackTimeGap = 1.6F;
			break;
		case 23:
			oSpriteNamePrefix = "Enemy23";
			oWalkSpriteNum = 10;
			oWalkSpriteFrameSpeed = 12;
			oAttackSpriteNum = 11;
			oAttackSpriteFrameSpeed = 9;
			oAttackSpriteFixX = -25;
			oAttackSpriteFixY = -20;
			oDefeseType = DefenseType.DEFENSE_TYPE_HEVY;
			oAttackType = AttackType.ATTACK_TYPE_MAGIC;
			oAttackMin = 49;
			oAttackMax = 55;
			oHp = 520;
			oAttackTimeGap = 1.8F;
			break;
		case 24:
			oSpriteNamePrefix = "Enemy24";
			oWalkSpriteNum = 7;
			oWalkSpriteFrameSpeed = 12;
			oAttackSpriteNum = 13;
			oAttackSpriteFrameSpeed = 10;
			oAttackSpriteFixX = -35;
			oAttackSpriteFixY = 0;
			oDefeseType = DefenseType.DEFENSE_TYPE_HEVY;
			oAttackType = AttackType.ATTACK_TYPE_MAGIC;
			oAttackMin = 52;
			oAttackMax = 57;
			oHp = 550;
			oAttackTimeGap = 1.6F;
			break;
		}
	}
	
	private void InitParamsForEnemyType()
	{
		// Cleared first so an enemyType outside every case is noticed below and InitParams is
		// skipped; the sprite fields then keep their earlier values.
		_enemyData = null;
		
		// All six levels of a kind share one data row and one set of sprite numbers, so the level
		// changes nothing set here.
		switch (enemyType)
		{
		case CDEnemyUnit.ENEMY_UNIT_TYPE_1_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_1_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_1_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_1_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_1_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_1_LEVEL_6:
			_enemyData = enemy_1_1_Data;
			spriteNamePrefix = "Enemy1";
			walkSpriteNum = 6;
			walkSpriteFrameSpeed = 8;
			attackSpriteNum = 11;
			attackSpriteFrameSpeed = 8;
			// attackTriggerFrame is the 1-based attack image whose first tick deals the damage. It
			// has to stay within attackSpriteNum, or the hit never happens.
			attackTriggerFrame = 5;
			fallSpriteNum = 4;
			fallSpriteFrameSpeed = 5;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			// Fall corrections are zero for most kinds; only kinds 11, 13 and 14 set them.
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_2_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_2_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_2_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_2_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_2_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_2_LEVEL_6:
			_enemyData = enemy_2_1_Data;
			spriteNamePrefix = "Enemy2";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 7;
			attackSpriteNum = 13;
			attackSpriteFrameSpeed = 7;
			attackTriggerFrame = 10;
			fallSpriteNum = 3;
			fallSpriteFrameSpeed = 5;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_3_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_3_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_3_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_3_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_3_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_3_LEVEL_6:
			_enemyData = enemy_3_1_Data;
			spriteNamePrefix = "Enemy3";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 8;
			attackSpriteNum = 12;
			attackSpriteFrameSpeed = 6;
			attackTriggerFrame = 6;
			fallSpriteNum = 6;
			fallSpriteFrameSpeed = 8;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_4_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_4_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_4_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_4_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_4_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_4_LEVEL_6:
			_enemyData = enemy_4_1_Data;
			spriteNamePrefix = "Enemy4";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 9;
			attackSpriteNum = 16;
			attackSpriteFrameSpeed = 6;
			attackTriggerFrame = 9;
			fallSpriteNum = 9;
			fallSpriteFrameSpeed = 10;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_5_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_5_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_5_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_5_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_5_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_5_LEVEL_6:
			_enemyData = enemy_5_1_Data;
			spriteNamePrefix = "Enemy5";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 5;
			attackSpriteNum = 8;
			attackSpriteFrameSpeed = 5;
			attackTriggerFrame = 5;
			fallSpriteNum = 4;
			fallSpriteFrameSpeed = 8;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_6_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_6_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_6_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_6_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_6_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_6_LEVEL_6:
			_enemyData = enemy_6_1_Data;
			spriteNamePrefix = "Enemy6";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 6;
			attackSpriteNum = 10;
			attackSpriteFrameSpeed = 6;
			attackTriggerFrame = 6;
			fallSpriteNum = 8;
			fallSpriteFrameSpeed = 5;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_7_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_7_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_7_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_7_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_7_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_7_LEVEL_6:
			_enemyData = enemy_7_1_Data;
			spriteNamePrefix = "Enemy7";
			walkSpriteNum = 12;
			walkSpriteFrameSpeed = 8;
			attackSpriteNum = 9;
			attackSpriteFrameSpeed = 6;
			attackTriggerFrame = 5;
			fallSpriteNum = 7;
			fallSpriteFrameSpeed = 4;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_8_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_8_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_8_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_8_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_8_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_8_LEVEL_6:
			_enemyData = enemy_8_1_Data;
			spriteNamePrefix = "Enemy8";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 7;
			attackSpriteNum = 16;
			attackSpriteFrameSpeed = 5;
			attackTriggerFrame = 8;
			fallSpriteNum = 5;
			fallSpriteFrameSpeed = 9;
			attackSpriteFixX = -6;
			attackSpriteFixY = -16;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_9_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_9_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_9_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_9_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_9_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_9_LEVEL_6:
			_enemyData = enemy_9_1_Data;
			spriteNamePrefix = "Enemy9";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 10;
			attackSpriteNum = 10;
			attackSpriteFrameSpeed = 8;
			attackTriggerFrame = 7;
			fallSpriteNum = 6;
			fallSpriteFrameSpeed = 12;
			attackSpriteFixX = -13;
			attackSpriteFixY = -10;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_10_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_10_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_10_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_10_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_10_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_10_LEVEL_6:
			_enemyData = enemy_10_1_Data;
			spriteNamePrefix = "Enemy10";
			walkSpriteNum = 9;
			walkSpriteFrameSpeed = 6;
			attackSpriteNum = 7;
			attackSpriteFrameSpeed = 6;
			attackTriggerFrame = 5;
			fallSpriteNum = 6;
			fallSpriteFrameSpeed = 6;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_11_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_11_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_11_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_11_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_11_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_11_LEVEL_6:
			_enemyData = enemy_11_1_Data;
			spriteNamePrefix = "Enemy11";
			walkSpriteNum = 10;
			walkSpriteFrameSpeed = 8;
			attackSpriteNum = 16;
			attackSpriteFrameSpeed = 6;
			attackTriggerFrame = 12;
			fallSpriteNum = 9;
			fallSpriteFrameSpeed = 7;
			attackSpriteFixX = -10;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = -20;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_12_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_12_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_12_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_12_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_12_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_12_LEVEL_6:
			_enemyData = enemy_12_1_Data;
			spriteNamePrefix = "Enemy12";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 8;
			attackSpriteNum = 10;
			attackSpriteFrameSpeed = 8;
			attackTriggerFrame = 7;
			fallSpriteNum = 6;
			fallSpriteFrameSpeed = 5;
			attackSpriteFixX = -16;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_13_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_13_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_13_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_13_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_13_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_13_LEVEL_6:
			_enemyData = enemy_13_1_Data;
			spriteNamePrefix = "Enemy13";
			walkSpriteNum = 6;
			walkSpriteFrameSpeed = 10;
			attackSpriteNum = 7;
			attackSpriteFrameSpeed = 8;
			attackTriggerFrame = 3;
			fallSpriteNum = 4;
			fallSpriteFrameSpeed = 10;
			attackSpriteFixX = -7;
			attackSpriteFixY = -14;
			fallSpriteFixX = -13;
			fallSpriteFixY = -6;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_14_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_14_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_14_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_14_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_14_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_14_LEVEL_6:
			_enemyData = enemy_14_1_Data;
			spriteNamePrefix = "Enemy14";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 8;
			attackSpriteNum = 9;
			attackSpriteFrameSpeed = 8;
			attackTriggerFrame = 6;
			fallSpriteNum = 4;
			fallSpriteFrameSpeed = 5;
			attackSpriteFixX = 30;
			attackSpriteFixY = -40;
			fallSpriteFixX = -8;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_15_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_15_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_15_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_15_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_15_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_15_LEVEL_6:
			_enemyData = enemy_15_1_Data;
			spriteNamePrefix = "Enemy15";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 8;
			attackSpriteNum = 15;
			attackSpriteFrameSpeed = 6;
			attackTriggerFrame = 9;
			fallSpriteNum = 4;
			fallSpriteFrameSpeed = 6;
			attackSpriteFixX = -5;
			attackSpriteFixY = -20;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_16_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_16_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_16_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_16_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_16_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_16_LEVEL_6:
			_enemyData = enemy_16_1_Data;
			spriteNamePrefix = "Enemy16";
			walkSpriteNum = 7;
			walkSpriteFrameSpeed = 11;
			attackSpriteNum = 5;
			attackSpriteFrameSpeed = 11;
			attackTriggerFrame = 4;
			fallSpriteNum = 3;
			fallSpriteFrameSpeed = 12;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_17_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_17_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_17_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_17_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_17_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_17_LEVEL_6:
			_enemyData = enemy_17_1_Data;
			spriteNamePrefix = "Enemy17";
			walkSpriteNum = 6;
			walkSpriteFrameSpeed = 6;
			attackSpriteNum = 14;
			attackSpriteFrameSpeed = 6;
			attackTriggerFrame = 9;
			fallSpriteNum = 4;
			fallSpriteFrameSpeed = 12;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_18_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_18_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_18_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_18_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_18_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_18_LEVEL_6:
			_enemyData = enemy_18_1_Data;
			spriteNamePrefix = "Enemy18";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 14;
			attackSpriteNum = 9;
			attackSpriteFrameSpeed = 9;
			attackTriggerFrame = 5;
			fallSpriteNum = 9;
			fallSpriteFrameSpeed = 12;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_19_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_19_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_19_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_19_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_19_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_19_LEVEL_6:
			_enemyData = enemy_19_1_Data;
			spriteNamePrefix = "Enemy19";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 8;
			attackSpriteNum = 15;
			attackSpriteFrameSpeed = 8;
			attackTriggerFrame = 10;
			fallSpriteNum = 6;
			fallSpriteFrameSpeed = 8;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_20_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_20_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_20_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_20_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_20_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_20_LEVEL_6:
			_enemyData = enemy_20_1_Data;
			spriteNamePrefix = "Enemy20";
			walkSpriteNum = 4;
			walkSpriteFrameSpeed = 12;
			attackSpriteNum = 11;
			attackSpriteFrameSpeed = 12;
			attackTriggerFrame = 7;
			fallSpriteNum = 4;
			fallSpriteFrameSpeed = 12;
			attackSpriteFixX = -20;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_21_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_21_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_21_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_21_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_21_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_21_LEVEL_6:
			_enemyData = enemy_21_1_Data;
			spriteNamePrefix = "Enemy21";
			walkSpriteNum = 4;
			walkSpriteFrameSpeed = 12;
			attackSpriteNum = 4;
			attackSpriteFrameSpeed = 12;
			attackTriggerFrame = 3;
			fallSpriteNum = 5;
			fallSpriteFrameSpeed = 9;
			attackSpriteFixX = 0;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_22_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_22_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_22_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_22_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_22_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_22_LEVEL_6:
			_enemyData = enemy_22_1_Data;
			spriteNamePrefix = "Enemy22";
			walkSpriteNum = 8;
			walkSpriteFrameSpeed = 8;
			attackSpriteNum = 16;
			attackSpriteFrameSpeed = 6;
			attackTriggerFrame = 10;
			fallSpriteNum = 4;
			fallSpriteFrameSpeed = 8;
			attackSpriteFixX = -40;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_23_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_23_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_23_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_23_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_23_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_23_LEVEL_6:
			_enemyData = enemy_23_1_Data;
			spriteNamePrefix = "Enemy23";
			walkSpriteNum = 10;
			walkSpriteFrameSpeed = 12;
			attackSpriteNum = 11;
			attackSpriteFrameSpeed = 9;
			attackTriggerFrame = 6;
			fallSpriteNum = 4;
			fallSpriteFrameSpeed = 12;
			attackSpriteFixX = -25;
			attackSpriteFixY = -20;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		case CDEnemyUnit.ENEMY_UNIT_TYPE_24_LEVEL_1:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_24_LEVEL_2:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_24_LEVEL_3:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_24_LEVEL_4:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_24_LEVEL_5:
		case CDEnemyUnit.ENEMY_UNIT_TYPE_24_LEVEL_6:
			_enemyData = enemy_24_1_Data;
			spriteNamePrefix = "Enemy24";
			walkSpriteNum = 7;
			walkSpriteFrameSpeed = 12;
			attackSpriteNum = 13;
			attackSpriteFrameSpeed = 10;
			attackTriggerFrame = 9;
			fallSpriteNum = 5;
			fallSpriteFrameSpeed = 12;
			attackSpriteFixX = -35;
			attackSpriteFixY = 0;
			fallSpriteFixX = 0;
			fallSpriteFixY = 0;
			break;
		}
		
		// 困难模式时，怪物播放速度*0.75
		if (UserManager.GetInstance().StageMode == StageManager.STAGE_HARD)
		{
			// Frame speeds are tick counts, so multiplying by 0.75 shortens each image and speeds
			// the animation up. The cast truncates, so 5 becomes 3 and 8 becomes 6.
			walkSpriteFrameSpeed = (int)(walkSpriteFrameSpeed * CDEnemyUnit.HARD_MODE_FRAME_SPEED_FACTOR);
			attackSpriteFrameSpeed = (int)(attackSpriteFrameSpeed * CDEnemyUnit.HARD_MODE_FRAME_SPEED_FACTOR);
			fallSpriteFrameSpeed = (int)(fallSpriteFrameSpeed * CDEnemyUnit.HARD_MODE_FRAME_SPEED_FACTOR);
		}
		
		// 地狱模式时，怪物播放速度*0.5
		if (UserManager.GetInstance().StageMode == StageManager.STAGE_HELL)
		{
			// Hell halves the counts, so 8 becomes 4 and 5 becomes 2. The smallest count in the
			// tables is 4, which becomes 2, so no count reaches zero for the divisions in Update.
			// Only one of the two mode blocks can match.
			walkSpriteFrameSpeed = (int)(walkSpriteFrameSpeed * CDEnemyUnit.HELL_MODE_FRAME_SPEED_FACTOR);
			attackSpriteFrameSpeed = (int)(attackSpriteFrameSpeed * CDEnemyUnit.HELL_MODE_FRAME_SPEED_FACTOR);
			fallSpriteFrameSpeed = (int)(fallSpriteFrameSpeed * CDEnemyUnit.HELL_MODE_FRAME_SPEED_FACTOR);
		}
		
		if (_enemyData != null)
		{
			// Unpacks the row by position. The last entry is a flag where any non-zero value means
			// flying. enemyType is passed through so InitParams stores it again.
			InitParams((int)_enemyData[0], IntToDefenseType((int)_enemyData[1]), IntToAttackType ((int)_enemyData[2]), (int)_enemyData[3], (int)_enemyData[4], _enemyData[5], (int)_enemyData[6], (int)_enemyData[7], _enemyData[8], _enemyData[9], enemyType, _enemyData[10] == 0 ? false : true);
		}
	}
	
	/// <summary>
	/// Scales the row's values for the stage mode before passing them to the base class. Hard
	/// multiplies hp by 1.4 and the attack gap by 0.75, so kind 2's 88 hp and 2.1 s become 123 and
	/// about 1.58 s. Hell uses 1.8 and 0.5, giving 158 and 1.05 s. The hp cast truncates any
	/// fraction.
	/// </summary>
	private void InitParams(int _hp, DefenseType _defenseType, AttackType _attackType, int _attackableY, int _attackableWidth, float _speed, int _attackMin, int _attackMax, float _attackTimegap, float _attackRange, int _enemyType, bool _flyUnitFlag = false)
	{
		// 困难模式时，怪物血量*1.4
		if (UserManager.GetInstance().StageMode == StageManager.STAGE_HARD)
		{
			_hp = (int)(_hp * HARD_MODE_HP_FACTOR);
			_speed *= HARD_MODE_HP_FACTOR;
			_attackTimegap *= HARD_MODE_ATTACK_SPEED_FACTOR;
		}
		// 地狱模式时，怪物血量*1.8
		else if (UserManager.GetInstance().StageMode == StageManager.STAGE_HELL)
		{
			_hp = (int)(_hp * HELL_MODE_HP_FACTOR);
			_speed *= HELL_MODE_HP_FACTOR;
			_attackTimegap *= HELL_MODE_ATTACK_SPEED_FACTOR;
		}
		
		base.InitParams (_hp, _defenseType, _attackType, _attackableY, _attackableWidth, _speed, _attackMin, _attackMax, _attackTimegap, _attackRange, _flyUnitFlag);
		
		// Overwrites enemyType with the same value InitParamsForEnemyType passed in.
		enemyType = _enemyType;
	}
	
	/// <summary>
	/// Takes the encoded type, kind and level together (for example 42). It has effect only if
	/// called before Start, which is the only place that reads it to load the type data.
	/// </summary>
	public void SetEnemyType(int type)
	{
		enemyType = type;
	}

	// 用int数组直接赋值
	public void SetAnchors(int[] ans)
	{
		// 要去掉开头两个数字（起点坐标）
		anchors = new int[ans.Length - 2];
		// ans holds X, Y pairs with the start point first. 8 numbers give 6 stored values and so 3
		// anchors. Fewer than 2 numbers make the array length above negative, and that allocation
		// throws.
		for (int i = 0; i < ans.Length - 2; ++i)
		{
			anchors[i] = ans[i + 2];
		}
		
		// Restarts at the first anchor; Start does the same.
		nextAnchorIndex = 1;
		// Integer halving means an odd count leaves one trailing value that no anchor uses.
		totalAnchorNum = anchors.Length / 2;
	}
	
	/// <summary>
	/// The offsets are added to every anchor when it is aimed at in RUN. The dropped start point is
	/// never read by this class.
	/// </summary>
	public void SetOffsetRadis(int xOffset, int yOffset)
	{
		xOffsetFromAnchor = xOffset;
		yOffsetFromAnchor = yOffset;
	}
	
	/// <summary>
	/// Two tests. The vertical gap must not exceed the base's AttackableYOffset, and the
	/// straight-line distance between centres must not exceed the base's AttackableXWidth plus this
	/// unit's AttackRange. Base at (100, 50), unit at (160, 58), offset 10, width 30, range 35: 8
	/// &lt;= 10 and about 60.5 &lt;= 65, so true.
	/// </summary>
	public bool CanAttackBase()
	{
		CDPlayerBase playerBase = BattleEngine.GetInstance().playerBase;
		
		// 检查y距离
		if (Mathf.Abs(this.transform.localPosition.y - playerBase.transform.localPosition.y) > playerBase.AttackableYOffset)
		{
			return false;
		}

		// 检查xy距离和是否小于当前的攻击距离
		float dis = Vector2.Distance(new Vector2(playerBase.transform.localPosition.x, playerBase.transform.localPosition.y),
			new Vector2(this.transform.localPosition.x, this.transform.localPosition.y));
		if (dis > (playerBase.AttackableXWidth + this.AttackRange))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Same two tests against attackTarget, using the target's own AttackableYOffset and
	/// AttackableXWidth. attackTarget has to be non-null, as it is in WALK, where this is called.
	/// </summary>
	public bool CanAttackTarget()
	{
		// 检查y距离
		if (Mathf.Abs(this.transform.localPosition.y - attackTarget.transform.localPosition.y) > attackTarget.AttackableYOffset)
		{
			return false;
		}

		// 检查xy距离和是否小于当前的攻击距离
		float dis = Vector2.Distance(new Vector2(attackTarget.transform.localPosition.x, attackTarget.transform.localPosition.y),
			new Vector2(this.transform.localPosition.x, this.transform.localPosition.y));
		if (dis > (attackTarget.AttackableXWidth + this.AttackRange))
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Resumes path walking with nextAnchorIndex as it was, so the unit continues toward the anchor
	/// it was heading for; a finished path sends it to WALK_ATTACK on the next RUN tick.
	/// </summary>
	public override void LoseTarget()
	{
		EnterState(CDUnit.ACTION_RUN);
	}

	/// <summary>
	/// Size is read from the sprite's scale, the same value InitHPBar uses as the sprite's height;
	/// the int cast truncates any fraction.
	/// </summary>
	public override int GetSpriteWidth()
	{
		return (int)sprite.transform.localScale.x;
	}

	public override int GetSpriteHeight()
	{
		return (int)sprite.transform.localScale.y;
	}
	#endregion CDUnit
}
