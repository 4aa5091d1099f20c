/*
 * Base battle unit: holds hit points, defense type, damage state and the lists of units attacking
 * or watching it, and turns incoming hits into HP loss. ApplyAttack scales damage by the static
 * attack-versus-defense percentage table, while the other Apply methods subtract directly from
 * currentHp; hp keeps the starting value.
 */
using UnityEngine;
using System.Collections;

public class CDUnit : MonoBehaviour {
	public const int HEAD_DIRECTION_LEFT = 1;
	public const int HEAD_DIRECTION_RIGHT = 2;
	// Enemy action states. They take the values of the matching CDMovableUnit.ACTION_STATE_*, so
	// IsDied holds for a falling (DIE) or fading (DIYING) enemy.
	public const int ACTION_IDLE = 1;
	public const int ACTION_RUN = 2;
	public const int ACTION_FIGHT = 3;
	public const int ACTION_DIE = 4;
	public const int ACTION_DIYING = 5;
	public const int ACTION_WALK = 6;
	public const int ACTION_ATTACK = 9;
	public const int ACTION_WALK_ATTACK = 10;
	public const int HP_BAR_BASE_LENGTH = 28;
	public const int HP_BAR_BASE_DEV_FACTOR = 50;
	public const int HP_BAR_BASE_HEIGHT = 4;
	
	public enum DefenseType {
		DEFENSE_TYPE_NONE = 0,
		DEFENSE_TYPE_LIGHT = 1,
		DEFENSE_TYPE_HEVY = 2,
		DEFENSE_TYPE_NORMAL = 3		
	};
	
	public enum AttackType {
		ATTACK_TYPE_NONE = 0,
		ATTACK_TYPE_NORMAL = 1,
		ATTACK_TYPE_MAGIC = 2,
		ATTACK_TYPE_LIGHT = 3,
		ATTACK_TYPE_HOLY = 4
	};
	
	public enum DamageState {
		DAMAGE_STATE_NONE = 0,
		DAMAGE_STATE_FIRE = 1,
		DAMAGE_STATE_TREE = 2,
		DAMAGE_STATE_FREEZE = 3,
		DAMAGE_STATE_POISON =4,
		DAMAGE_STATE_SLOW = 5,
		DAMAGE_STATE_MISS = 6
	};
	
	// 防御伤害系数。DemageFactor[i,j] 表示第i种冲击对第j种防御的伤害系数
	// i = 冲击 = NORMAL,MAGIC,LIGHT,HOLY
	// j 防御 = NONE,LIGHT,HEVY,NORMAL
	public static int[,] demageFactor = new int[,]{{100,125,50, 75}, {100, 75,150,100}, {125,100, 75, 125}, {150, 150, 150, 150}};
	/// <summary>
	/// Rows follow attack types NORMAL to HOLY, so the attack value is shifted down by one; columns
	/// follow defense values 0 to 3. Example: MAGIC against HEVY reads row 1, column 2, giving 150.
	/// ATTACK_TYPE_NONE maps to row -1 and throws.
	/// </summary>
	public static int GetDamageFactor(DefenseType d, AttackType a) {
		return demageFactor[AttackTypeToIntEx(a)-1, DefenseTypeToIntEx(d)];
	}

	/// <summary>
	/// The static and instance converters share one mapping; values outside the enum fall back to
	/// 0.
	/// </summary>
	public static int DefenseTypeToIntEx(DefenseType dt) {
		switch (dt) {
		case DefenseType.DEFENSE_TYPE_NONE:
			return 0;
		case DefenseType.DEFENSE_TYPE_LIGHT:
			return 1;
		case DefenseType.DEFENSE_TYPE_HEVY:
			return 2;
		case DefenseType.DEFENSE_TYPE_NORMAL:
			return 3;
		default:
			return 0;
		}	
	}
	
	public int DefenseTypeToInt(DefenseType dt) {
		switch (dt) {
		case DefenseType.DEFENSE_TYPE_NONE:
			return 0;
		case DefenseType.DEFENSE_TYPE_LIGHT:
			return 1;
		case DefenseType.DEFENSE_TYPE_HEVY:
			return 2;
		case DefenseType.DEFENSE_TYPE_NORMAL:
			return 3;
		default:
			return 0;
		}	
	}
	
	public DefenseType IntToDefenseType(int t) {
		switch (t) {
		case 0:
			return DefenseType.DEFENSE_TYPE_NONE;
		case 1:
			return DefenseType.DEFENSE_TYPE_LIGHT;
		case 2:
			return DefenseType.DEFENSE_TYPE_HEVY;
		case 3:
			return DefenseType.DEFENSE_TYPE_NORMAL;
		default:
			return DefenseType.DEFENSE_TYPE_NONE;
		}			
	}
		
	public static int AttackTypeToIntEx(AttackType dt) {
		switch (dt) {
		case AttackType.ATTACK_TYPE_NONE:
			return 0;
		case AttackType.ATTACK_TYPE_NORMAL:
			return 1;
		case AttackType.ATTACK_TYPE_MAGIC:
			return 2;
		case AttackType.ATTACK_TYPE_LIGHT:
			return 3;
		case AttackType.ATTACK_TYPE_HOLY:
			return 4;
		default:
			return 0;
		}	
	}
	
	public int AttackTypeToInt(AttackType dt) {
		switch (dt) {
		case AttackType.ATTACK_TYPE_NONE:
			return 0;
		case AttackType.ATTACK_TYPE_NORMAL:
			return 1;
		case AttackType.ATTACK_TYPE_MAGIC:
			return 2;
		case AttackType.ATTACK_TYPE_LIGHT:
			return 3;
		case AttackType.ATTACK_TYPE_HOLY:
			return 4;
		default:
			return 0;
		}	
	}
	
	/// <summary>
	/// An unknown number maps to NORMAL here, whereas IntToDefenseType falls back to NONE.
	/// </summary>
	public AttackType IntToAttackType(int t) {
		switch (t) {
		case 0:
			return AttackType.ATTACK_TYPE_NONE;
		case 1:
			return AttackType.ATTACK_TYPE_NORMAL;
		case 2:
			return AttackType.ATTACK_TYPE_MAGIC;
		case 3:
			return AttackType.ATTACK_TYPE_LIGHT;
		case 4:
			return AttackType.ATTACK_TYPE_HOLY;
		default:
			return AttackType.ATTACK_TYPE_NORMAL;
		}			
	}	

	protected bool flyUnitFlag;
	protected DefenseType defenseType;
	protected DamageState damageState;
	protected int hp = 100;
	protected int frameIndex;
	protected CDMovableUnit attackTarget;
	/// <summary>
	/// The count methods treat a null list as empty, but NotifyAttacked and NotifyWatched need both
	/// lists to exist.
	/// </summary>
	protected System.Collections.ArrayList attackeeList;
	protected System.Collections.ArrayList watcheeList;
	
	protected int attackableYOffset = 10;
	protected int attackableXWidth = 10;
	
	protected CDMovableUnit firstEnemy;
	protected int currentHp;
	protected int hpBarLen;
	
	public int HP {
		get { return hp; }
	}
	
	public int CurrentHP {
		get {return currentHp;}			
	}
	
	public int AttackableYOffset {
		get { return attackableYOffset; }
	}
	
	public int AttackableXWidth {
		get { return attackableXWidth; }
	}
	
	protected bool attackPosFlag = true;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public virtual void UnitRandomSniff() {
	}
		
	public void InitParams(int _hp, DefenseType _dt, int _attackableY, int _attackableWidth, bool _flyUnitFlag = false) {
			damageState = DamageState.DAMAGE_STATE_NONE;
			// Resets current HP to full, so calling this again on a damaged unit heals it. The HP
			// bar grows one unit per 50 HP in integer steps: 500 HP gives 28 + 10 = 38.
			currentHp = hp = _hp;
			hpBarLen = HP_BAR_BASE_LENGTH + hp /HP_BAR_BASE_DEV_FACTOR;
			defenseType = _dt;
			attackableYOffset = _attackableY;
			attackableXWidth = _attackableWidth;
			flyUnitFlag = _flyUnitFlag;
	}
	
	public CDUnit GetAttackTarget() {
		return attackTarget;
	}
	
	public int GetAttackeeCount() {
		if(attackeeList == null)
			return 0;
		return attackeeList.Count;
	}
	
	public int GetWatcheeCount() {
		if(watcheeList == null)
			return 0;
		return watcheeList.Count;
	}
	
	public void NotifyAttacked(CDUnit a) {
		// Moves a unit from the watcher list to the attacker list; ArrayList.Remove does nothing
		// if it was not watching.
		attackeeList.Add(a);
		watcheeList.Remove(a);
	}
	
	public void NotifyWatched(CDUnit a) {
		watcheeList.Add(a);
	}
	
	public void ApplyAttackWithoutDefense(int attackAmount) {
				currentHp -= attackAmount;
				if(currentHp < 0)
					currentHp = 0;
	}
	
	public void ApplyAttack(int attackAmount, AttackType aType) {
				// Multiplying before dividing keeps integer precision: 40 NORMAL damage on LIGHT
				// defense is 40 * 125 / 100 = 50.
				int tmp  = attackAmount * CDUnit.GetDamageFactor(defenseType, aType)/100;
				currentHp -= tmp;
				if(currentHp < 0)
					currentHp = 0;
	}
	
	// applied when killed by spell
	public void ApplyKillEnemy() {
		currentHp = 0;
	}
	
	// applied when my tower attack hero
	public void ApplyHeroAttack(int attackAmount) {
		currentHp -= attackAmount;
		if(currentHp < 0)
			currentHp = 0;
	}
	
	public void ApplyPercentAttack(float amt) {
		if (amt>1) {
			amt=1;
		}
		// Takes a share of current, not full, HP, truncated toward zero: 80 HP at 0.25 loses 20,
		// but 3 HP at 0.25 loses nothing. Capping the share at 1 keeps HP from going negative.
		currentHp -= (int)(currentHp * amt);
	}
}
