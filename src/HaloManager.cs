/*
 * Holds combat bonus values for the player character and for the AI side in a lazily created
 * singleton, and answers per-hit rolls from them. Dodge and critical checks draw an integer from 0
 * to 999 and compare it with the rate times 1000. A rate of 0.25 therefore succeeds on draws 0 to
 * 249, a 25% chance. Superimposed attack bonuses build up: each CharacterAttack or AIAttack call
 * adds the base amount to a running current value. The Reset methods zero the base values but not
 * those running totals.
 */
using UnityEngine;

public class HaloManager {
	//template (do not change this)
	public const int HALO_CRITICAL = 1;
	public const int HALO_VAMPIRE = 2;
	public const int HALO_DODGE = 3;
	public const int HALO_ATTACK_PLUS = 4;
	public const int HALO_ATTACK_SUPERIMPOSED = 5;


	private static HaloManager _instance = null;

	private float critRate = 0f;
	private float critAmt = 0f;
	private float vampireAmt = 0f;
	private float dodgeAmt = 0f;
	private int attackPlusAmt = 0;
	private int attackSuperimposedAmt = 0;
	private int attackSuperimposedAmtCurrent = 0;
	private float protectionAmt = 0f;

	private float aiCritRate = 0f;
	private float aiCritAmt = 0f;
	private float aiVampireAmt = 0f;
	private float aiDodgeAmt = 0f;
	private int aiAttackPlusAmt = 0;
	private int aiAttackSuperimposedAmt = 0;
	private int aiAttackSuperimposedAmtCurrent = 0;
	private float aiProtectionAmt = 0f;

	private HaloManager ()
	{
	}

	public static HaloManager GetInstance(){
		if(_instance == null){
			_instance = new HaloManager();
		}
		return _instance;
	}

	public void InitCharacterHalo(){
		Debug.Log ("InitCharacterHalo dodgeAmt =" + dodgeAmt);
		UpdateCharacterHalo ();
	}

	public void InitAIHalo(){
		UpdateAIHalo ();
	}
	
	public void UpdateCharacterHalo(){
    }

	public void UpdateAIHalo(){
    }

	public void ResetCharacterHalo(){
		critRate = 0f;
		critAmt = 0f;
		vampireAmt = 0f;
		dodgeAmt = 0f;
		attackPlusAmt = 0;
		attackSuperimposedAmt = 0;
		protectionAmt = 0f;
	}

	public void ResetAIHalo(){
		aiCritRate = 0f;
		aiCritAmt = 0f;
		aiVampireAmt = 0f;
		aiDodgeAmt = 0f;
		aiAttackPlusAmt = 0;
		aiAttackSuperimposedAmt = 0;
		aiProtectionAmt = 0f;
	}


	public bool AIHaloDodge(){
		// A dodge amount of zero or less never dodges, without drawing a random number.
		if (aiDodgeAmt <= 0f) {
			return false;
		}
		if (Random.Range (0, 1000) < aiDodgeAmt * 1000) {
			return true;
		}
		return false;
	}

	public bool CharacterHaloDodge(){
		if (dodgeAmt <= 0f) {
			return false;
		}
		if (Random.Range (0, 1000) < dodgeAmt * 1000) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the damage multiplier. It is 1 when the crit amount is at most 1 or the rate is not
	/// positive, and otherwise the crit amount on a successful roll. For example, an amount of 2.0
	/// at rate 0.1 returns 2.0 on about one hit in ten.
	/// </summary>
	public float AIHaloCritical(){
		if (aiCritAmt <= 1f) {
			return 1f;
		}
		if (aiCritRate <= 0f) {
			return 1f;
		}
		if (Random.Range (0, 1000) < aiCritRate * 1000) {
			return aiCritAmt;
		}
		return 1f;
	}
	
	public float CharacterHaloCritical(){
		if (critAmt <= 1f) {
			return 1f;
		}
		if (critRate <= 0f) {
			return 1f;
		}
		if (Random.Range (0, 1000) < critRate * 1000) {
			return critAmt;
		}
		return 1f;
	}

	public float AIVampire(){
		return aiVampireAmt;
	}

	public float CharacterVampire(){
		return vampireAmt;
	}

	public int AIAttackPlusAmt(){
		return aiAttackPlusAmt;
	}

	public int CharacterAttackPlusAmt(){
		return attackPlusAmt;
	}

	/// <summary>
	/// Both superimposed getters return the accumulated value, not the base added per attack.
	/// </summary>
	public int AIAttackSuperimposedAmt(){
		return aiAttackSuperimposedAmtCurrent;
	}

	public int CharacterAttackSuperimposedAmt(){
		return attackSuperimposedAmtCurrent;
	}

	public void CharacterAttack(){
		attackSuperimposedAmtCurrent += attackSuperimposedAmt;
	}

	public float AIProtectionAmt(){
		return aiProtectionAmt;
	}

	public float CharacterProtectionAmt(){
		return protectionAmt;
	}

	public void AIAttack(){
		aiAttackSuperimposedAmtCurrent += aiAttackSuperimposedAmt;
	}
}
