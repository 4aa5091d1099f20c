/*
 * Shows details for one of twelve armies, chosen by clicking its icon, and refreshes the lock
 * badges and affordability warnings for all of them. Start finds a warning object next to each
 * lock sprite, then UpdateDataStatus fills the panel. NotifyArmyIconClicked stores the 1-based
 * index, moves the focus sprite and calls UpdateDataStatus. That method reads every value from the
 * CDArmyUpgradeManager singleton and the diamond balance from UserManager. Locked armies get a
 * dimmed stat panel and an unlock prompt; unlocked ones get costs and an upgrade button.
 */
using UnityEngine;


public class ArmyRoomWindow : MonoBehaviour {
	/// <summary>
	/// Alpha given to a locked army's stat icons and labels, so they stay readable but dimmed
	/// instead of hidden.
	/// </summary>
	public const float	UNLOCK_DESC_TEXT_ALPHA = 0.7f;

	public UISprite _heroIconFocusSprite;
	public CDEnemyDescScript _enemyScript;
	
	/// <summary>
	/// Expected to hold twelve sprites in army order; Start also uses each one's parent to find
	/// that army's warning object.
	/// </summary>
	public UISprite[] _lockSprites = null;
	public GameObject[] heroWarningObjs;
	
	public UILabel _armyNameLabel;	
	public UILabel _armyLevelLabel;
	
	public UISprite _attackIcon;
	public UILabel _attackLabel;	
	public UILabel _nextAttackLabel;	
	
	public UISprite _hpIcon;
	public UILabel _hpLabel;
	public UILabel _nextHpLabel;
	
	public UISprite _attackSpeedIcon;
	public UILabel _attackSpeedLabel;
	public UILabel _nextAttackSpeedLabel;	
	
	public UISprite _defenseIcon;
	public UILabel _defenseLabel;
	
	public UILabel _unlockLabel;
	
	public GameObject _buttonObj;
	public UISprite _buttonRubyIcon;
	public UILabel _buttonRubyNumLabel;
	public UILabel _buttonTextLabel;

	/// <summary>
	/// Holds the six resource cost labels and is shown only while the selected army is unlocked.
	/// </summary>
	public GameObject resourceObj = null;
	public UILabel[] _resourceLabels;

	/// <summary>
	/// Diamond cost cached by UpdateDataStatus and exposed through UpgradeCost; it is only
	/// rewritten when the selected army is unlocked.
	/// </summary>
	int upgradeCost = 0;
	
	/// <summary>
	/// 1-based army index in the range 1 to 12, so array slots are read at index minus one.
	/// </summary>
	int _selectedArmyIndex = 1;
	public int UpgradeCost
	{
		get{
			return upgradeCost;
		}
	}	
	public int SelectedArmyIndex {
		get{
			return _selectedArmyIndex;//now focus hero index
		}
	}


	// Use this for initialization
	void Start () {	
		// Rebuilds the array on each Start, so anything assigned in the inspector is replaced.
		heroWarningObjs = new GameObject[12];
		for( int i = 0; i < 12; ++i)
		{
			// Needs at least twelve lock sprites, each with a sibling named upgradeWarningObj;
			// otherwise this throws before the panel is filled.
			heroWarningObjs[i] = _lockSprites[i].transform.parent.FindChild("upgradeWarningObj").gameObject;
		}
		UpdateDataStatus();
	}

	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// armyIndex is the 1-based army index. The focus sprite is reparented onto the clicked icon and
	/// centred on it.
	/// </summary>
	public void NotifyArmyIconClicked(int armyIndex, GameObject iconObj)
	{
		_selectedArmyIndex = armyIndex;
		_heroIconFocusSprite.transform.parent = iconObj.transform;
		_heroIconFocusSprite.transform.localPosition = new Vector3(0, 0, 0);
		UpdateDataStatus();
	}
	public void UpdateWarningIcons()
	{
		for(int i = 1; i < 13; ++ i)
		{
			if(CDArmyUpgradeManager.GetInstance().IsArmyUnlocked(i) == false)
			{
				heroWarningObjs[i - 1].active = false;
			}
			else
			{
				// A badge shows only when the army is unlocked and its cost fits the diamond
				// balance: with cost 50 and 50 diamonds it shows, and with 49 it does not.
				if(CDArmyUpgradeManager.GetInstance().GetUpgradeCost(i) <= UserManager.GetInstance().Diamonds)
				{
					heroWarningObjs[i - 1].active = true;
				}
				else
				{
					heroWarningObjs[i - 1].active = false;
				}
			}
		}
	}
	public void UpdateDataStatus()
	{

		// The enemy script must get the army type and be reinitialized first, because AttackType
		// and DefenseType are read from it further down.
		_enemyScript.SetArmyType(_selectedArmyIndex);
		_enemyScript.ReinitData();

		for(int i = 1; i < 13; ++ i)
		{
			if(CDArmyUpgradeManager.GetInstance().IsArmyUnlocked(i) == true)
			{
				_lockSprites[i - 1].alpha = 0;
			}
			else
			{
				_lockSprites[i - 1].alpha = 1;
			}
		}
		
		_armyNameLabel.text = CDArmyUpgradeManager.GetInstance().GetArmyName(_selectedArmyIndex);
		
		_armyLevelLabel.text = CDArmyUpgradeManager.GetInstance().GetArmyLevel(_selectedArmyIndex) + "/" + CDArmyUpgradeManager.MAX_ARMY_LEVEL;

		// NORMAL and NONE share the same attack icon, and an attack type with no case leaves the
		// previous sprite in place.
		switch(_enemyScript.AttackType)
		{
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
		}
		_attackLabel.text = "" + CDArmyUpgradeManager.GetInstance().GetAttackAmountMin(_selectedArmyIndex) + " - " + CDArmyUpgradeManager.GetInstance().GetAttackAmountMax(_selectedArmyIndex);
		_nextAttackLabel.text = "next: " + CDArmyUpgradeManager.GetInstance().GetNextAttackAmountMin(_selectedArmyIndex) + " - " + CDArmyUpgradeManager.GetInstance().GetNextAttackAmountMax(_selectedArmyIndex);
		
		_hpLabel.text = CDArmyUpgradeManager.GetInstance().GetHPAmount(_selectedArmyIndex).ToString();
		_nextHpLabel.text = "next: " + CDArmyUpgradeManager.GetInstance().GetNextHPAmount(_selectedArmyIndex).ToString();
		
		// Formats the gap with two decimals and no space before the unit, so 1.5 shows as
		// 1.50seconds.
		_attackSpeedLabel.text = "" + CDArmyUpgradeManager.GetInstance().GetAttackTimeGap(_selectedArmyIndex).ToString("0.00") + "seconds";
		_nextAttackSpeedLabel.text = "next: " + CDArmyUpgradeManager.GetInstance().GetNextAttackTimeGap(_selectedArmyIndex).ToString("0.00") + "seconds";
		
		// NONE and LIGHT defense share one icon, and unmatched types keep the old sprite.
		switch(_enemyScript.DefenseType)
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
		}		
		
		// Splits the unlock level into two numbers using integer division and remainder by 3: a
		// level of 7 shows as 3-1, and a level of 9 as 4-0.
		_unlockLabel.text = "Unlock after " + (CDArmyUpgradeManager.GetInstance().GetArmyUnlockLevel(_selectedArmyIndex) / 3 + 1) + "-" + (CDArmyUpgradeManager.GetInstance().GetArmyUnlockLevel(_selectedArmyIndex) % 3);
		if(CDArmyUpgradeManager.GetInstance().IsArmyUnlocked(_selectedArmyIndex) == true)
		{
			_buttonObj.active = true;
			_buttonRubyIcon.alpha = 1;
			_buttonTextLabel.text = "UPGRADE";
			_buttonTextLabel.transform.localScale = new Vector3(32, 32, 1);
			_buttonRubyNumLabel.text = CDArmyUpgradeManager.GetInstance().GetUpgradeCost(_selectedArmyIndex).ToString();
			upgradeCost = CDArmyUpgradeManager.GetInstance().GetUpgradeCost(_selectedArmyIndex);
			// The upgrade layout puts the cost label at x -8; the locked layout below moves it to
			// x -38.
			_buttonRubyNumLabel.transform.localPosition = new Vector3(-8, _buttonRubyNumLabel.transform.localPosition.y, _buttonRubyNumLabel.transform.localPosition.z);

			resourceObj.active = true;
			int wood = 0;
			int stone = 0;
			int gold = 0;
			int food0 = 0;
			int food1 = 0;
			int food2 = 0;
			// The six out values fill the resource labels in order: wood, stone, gold, then the
			// three food values.
			CDArmyUpgradeManager.GetInstance().GetResourceCost(_selectedArmyIndex, out wood, out stone, out gold, out food0, out food1, out food2);
			_resourceLabels[0].text = wood.ToString();
			_resourceLabels[1].text = stone.ToString();
			_resourceLabels[2].text = gold.ToString();
			_resourceLabels[3].text = food0.ToString();
			_resourceLabels[4].text = food1.ToString();
			_resourceLabels[5].text = food2.ToString();


			_armyLevelLabel.alpha = 1;
			_unlockLabel.alpha = 0;
			_attackIcon.alpha = 1;
			_attackLabel.alpha = 1;
			_hpIcon.alpha = 1;
			_hpLabel.alpha = 1;
			_attackSpeedIcon.alpha = 1;
			_attackSpeedLabel.alpha = 1;
			_defenseIcon.alpha = 1;
			_defenseLabel.alpha = 1;
			// A fully upgraded army hides the three next-level labels; otherwise they are shown.
			if(CDArmyUpgradeManager.GetInstance().IsArmyFullUpgraded(_selectedArmyIndex) == true)
			{
				_nextAttackLabel.alpha = 0;
				_nextHpLabel.alpha = 0;
				_nextAttackSpeedLabel.alpha = 0;
			}
			else
			{
				_nextAttackLabel.alpha = 1;
				_nextHpLabel.alpha = 1;
				_nextAttackSpeedLabel.alpha = 1;
			}
		}	
		else
		{
		
			_buttonObj.active = false;
			_buttonRubyIcon.alpha = 0;
			_buttonTextLabel.text = "UNLOCK NOW";
			_buttonTextLabel.transform.localScale = new Vector3(30, 30, 1);
			// The price text here is a fixed string and is not read from the manager.
			_buttonRubyNumLabel.text = "$0.99";
			_buttonRubyNumLabel.transform.localPosition = new Vector3(-38, _buttonRubyNumLabel.transform.localPosition.y, _buttonRubyNumLabel.transform.localPosition.z);
			

			resourceObj.active = false;
			
			_armyLevelLabel.alpha = 0;
			_unlockLabel.alpha = 1;
			_attackIcon.alpha = UNLOCK_DESC_TEXT_ALPHA;
			_attackLabel.alpha = UNLOCK_DESC_TEXT_ALPHA;
			_nextAttackLabel.alpha = 0;
			_hpIcon.alpha = UNLOCK_DESC_TEXT_ALPHA;
			_hpLabel.alpha = UNLOCK_DESC_TEXT_ALPHA;
			_nextHpLabel.alpha = 0;
			_attackSpeedIcon.alpha = UNLOCK_DESC_TEXT_ALPHA;
			_attackSpeedLabel.alpha = UNLOCK_DESC_TEXT_ALPHA;
			_nextAttackSpeedLabel.alpha = 0;
			_defenseIcon.alpha = UNLOCK_DESC_TEXT_ALPHA;
			_defenseLabel.alpha = UNLOCK_DESC_TEXT_ALPHA;		
		
		}
		
		// Runs on every refresh, so the badges follow each change of selection or data.
		UpdateWarningIcons();
	}
	
}
