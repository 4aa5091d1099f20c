/*
 * Fills a description panel for either an enemy type or a player army unit. A caller picks the
 * mode and index through SetEnemyIndex or SetArmyIndex, and Start then sets the name, attack
 * range, HP and attack interval, and maps attack and defense types to icon sprite names. Enemy
 * stats all come from CDEnemyUnit.GetParamsForEnemyType. Army stats come from
 * CDArmyUpgradeManager, while CDPlayerArmyUnit supplies only the type icons. Labels are filled
 * only in Start, so a setter called later changes the preview script but not the text.
 */
using UnityEngine;

public class EnemyDescWindow : MonoBehaviour {
	
	/// <summary>
	/// Preview that both index setters update along with the mode.
	/// </summary>
	public CDEnemyDescScript 	enemyScript;
	public UILabel				titleLabel;
	public UILabel				enemyNameLabel;
	
	public UILabel				attackLabel;
	public UILabel				hpLabel;
	public UILabel				attackSpeedLabel;
	
	public UISprite				_attackIcon;
	public UISprite				_defenseIcon;
	
	/// <summary>
	/// Index used by both modes; stays 1 if no setter runs before Start.
	/// </summary>
	private int					_enemyIndex = 1;
	
	/// <summary>
	/// True selects enemy mode, false army mode; only the two index setters change it.
	/// </summary>
	private bool				enemyFlag = true;
	
	// Use this for initialization
	void Start () {
		
		if(enemyFlag){
			enemyNameLabel.text = CDEnemyManager.GetInstance().GetEnemyNameByIndex(_enemyIndex);
		
			float	attackTime;
			string	bundle;
			int		deathScore;
			int		numOfUnits;
			int		armorValue;
			int		victoryRubyBonus;
			int		seBeforeAttack ;
			int		seAfterAttack;
			CDUnit.AttackType	atkType;
			CDUnit.DefenseType	deType;
			int		atkValMin ;
			int		atkValMax ;
			int		hpVal ;
			
			// Of these outputs only the attack and defense types, the attack range, HP and attack
			// time are shown; the rest are required out parameters.
			CDEnemyUnit.GetParamsForEnemyType(_enemyIndex
											, out attackTime
											, out bundle
											, out deathScore
											, out numOfUnits
											, out armorValue
											, out victoryRubyBonus
											, out seBeforeAttack
											, out seAfterAttack
											, out atkType
											, out deType
											, out atkValMin
											, out atkValMax
											, out hpVal);
			
			attackLabel.text = atkValMin + " - " + atkValMax;
			hpLabel.text = hpVal.ToString() ;
			// Attack time is shown with two decimals, so 1.5 becomes "1.50s".
			attackSpeedLabel.text = attackTime.ToString("0.00") + "s";
		
			// NONE shares the AttackType1 icon with NORMAL, and an unlisted value leaves the
			// sprite unchanged.
			switch(atkType){
			case CDUnit.AttackType.ATTACK_TYPE_LIGHT:
				_attackIcon.spriteName = "AttackType3";
				break;
			case CDUnit.AttackType.ATTACK_TYPE_MAGIC:
				_attackIcon.spriteName = "AttackType2";
				break;
			case CDUnit.AttackType.ATTACK_TYPE_NORMAL:
				_attackIcon.spriteName = "AttackType1";
				break;
			case CDUnit.AttackType.ATTACK_TYPE_HOLY:
				_attackIcon.spriteName = "AttackType4";
				break;
			case CDUnit.AttackType.ATTACK_TYPE_NONE:
				_attackIcon.spriteName = "AttackType1";
				break;
			default:
				break;
			}
			
			// LIGHT shares DefenseType1 with NONE, NORMAL maps to DefenseType3 and HEVY to
			// DefenseType2.
			switch(deType){
				case CDUnit.DefenseType.DEFENSE_TYPE_NONE:
					_defenseIcon.spriteName = "DefenseType1";
					break;
				case CDUnit.DefenseType.DEFENSE_TYPE_NORMAL:
					_defenseIcon.spriteName = "DefenseType3";
					break;
				case CDUnit.DefenseType.DEFENSE_TYPE_LIGHT:
					_defenseIcon.spriteName = "DefenseType1";
					break;
				case CDUnit.DefenseType.DEFENSE_TYPE_HEVY:
					_defenseIcon.spriteName = "DefenseType2";
					break;
				default:
					break;
			}
		}else{
			
			// Army mode takes name and stats from CDArmyUpgradeManager instead of the unit
			// parameter table.
			enemyNameLabel.text = CDArmyUpgradeManager.GetInstance().GetArmyName(_enemyIndex);
			
			attackLabel.text = CDArmyUpgradeManager.GetInstance().GetAttackAmountMin(_enemyIndex) + " - " + CDArmyUpgradeManager.GetInstance().GetAttackAmountMax(_enemyIndex);
			hpLabel.text = CDArmyUpgradeManager.GetInstance().GetHPAmount(_enemyIndex).ToString() ;
			attackSpeedLabel.text = CDArmyUpgradeManager.GetInstance().GetAttackTimeGap(_enemyIndex).ToString("0.00") + "s";
		
		
			float	attackTime;
			string	bundle;
			int		deathScore;
			int		numOfUnits;
			int		armorValue;
			int		victoryRubyBonus;
			int		seBeforeAttack ;
			int		seAfterAttack;
			CDUnit.AttackType	atkType;
			CDUnit.DefenseType	deType;
			
			// This lookup is used here only for the two type values that pick the icons.
			CDPlayerArmyUnit.GetParamsForEnemyType(_enemyIndex
							, out attackTime
							, out bundle
							, out deathScore
							, out numOfUnits
							, out armorValue
							, out victoryRubyBonus
							, out seBeforeAttack
							, out seAfterAttack
							, out atkType
							, out deType);
		
			// Same icon mapping as in enemy mode, so a change to one table must be repeated in the
			// other.
			switch(atkType){
			case CDUnit.AttackType.ATTACK_TYPE_LIGHT:
				_attackIcon.spriteName = "AttackType3";
				break;
			case CDUnit.AttackType.ATTACK_TYPE_MAGIC:
				_attackIcon.spriteName = "AttackType2";
				break;
			case CDUnit.AttackType.ATTACK_TYPE_NORMAL:
				_attackIcon.spriteName = "AttackType1";
				break;
			case CDUnit.AttackType.ATTACK_TYPE_HOLY:
				_attackIcon.spriteName = "AttackType4";
				break;
			case CDUnit.AttackType.ATTACK_TYPE_NONE:
				_attackIcon.spriteName = "AttackType1";
				break;
			default:
				break;
			}
			
			switch(deType)
			{
				case CDUnit.DefenseType.DEFENSE_TYPE_NONE:
					_defenseIcon.spriteName = "DefenseType1";
					break;
				case CDUnit.DefenseType.DEFENSE_TYPE_NORMAL:
					_defenseIcon.spriteName = "DefenseType3";
					break;
				case CDUnit.DefenseType.DEFENSE_TYPE_LIGHT:
					_defenseIcon.spriteName = "DefenseType1";
					break;
				case CDUnit.DefenseType.DEFENSE_TYPE_HEVY:
					_defenseIcon.spriteName = "DefenseType2";
					break;
				default:
					break;
			}
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void SetEnemyIndex(int index){
		enemyFlag = true;
		// Mode flag and index are set together, so Start reads a matching pair.
		enemyScript.SetEnemyType (index);
		_enemyIndex = index;
	}
	
	public void SetArmyIndex(int index){
		enemyFlag = false;
		enemyScript.SetArmyType (index);
		_enemyIndex = index;
	}
	
	public void SetTitle(string title){
		titleLabel.text = title;
	}
}
