/*
 * Shows one of twelve heroes in detail and refreshes the lock badges and affordability warnings
 * for all of them, much like ArmyRoomWindow. Start finds each warning object beside a lock sprite,
 * focuses the default hero's icon, which already refreshes the panel, and then refreshes once
 * more. NotifyHeroIconClicked and the upgrade and downgrade buttons all end in UpdateDataStatus.
 * That method reads everything from the CDPlayerHeroManager singleton and the diamond balance from
 * UserManager.
 */
using UnityEngine;

public class HeroRoomWindow : MonoBehaviour {
	/// <summary>
	/// Alpha for a locked hero's description parts, so they are dimmed rather than hidden.
	/// </summary>
	public const float	UNLOCK_DESC_TEXT_ALPHA = 0.7f;
	public UISprite _heroPicture;
	public UISprite _heroPictureBg;
	public UISprite _cubeSprite;
	public UISprite _heroIconFocusSprite;
	/// <summary>
	/// Twelve sprites in hero order; each one's parent also holds that hero's warning object.
	/// </summary>
	public UISprite[] _heroLockSprites = null;
	public GameObject[] heroWarningObjs;
	public UISprite _heroPictureLockSprite;
	public UILabel _lvLabel;
	public UILabel _heroNameLebel;
	public UILabel _heroAttackLabel;	
	public UILabel _heroNextAttackLabel;
	public UILabel _autoReloadLabel;	
	public UILabel _heroSkillLabel;
	public UILabel _heroNextSkillLabel;
	public UILabel _heroUnlockLabel;
	public UILabel _elementLabel;
	public UILabel _buttonRubyNumLabel;
	public UILabel _buttonTextLabel;
	public UISprite _buttonSprite;
	
	/// <summary>
	/// Cost cached by UpdateDataStatus: the upgrade price when the selected hero is unlocked, and
	/// the unlock price otherwise.
	/// </summary>
	int upgradeCost = 0;
	
	int _selectedHeroIndex = 1;
	public int UpgradeCost {
		get{
			return upgradeCost;
		}
	}
	/// <summary>
	/// 1-based hero id from 1 to 12; the setter only stores the value and does not refresh the
	/// panel.
	/// </summary>
	public int SelectedHeroId {
		get{
			return _selectedHeroIndex;
		}
		set {
			_selectedHeroIndex = value;
		}
	}


	// Use this for initialization
	void Start () {
		// Replaces any array assigned in the inspector, and needs twelve lock sprites whose
		// parents each have an upgradeWarningObj child.
		heroWarningObjs = new GameObject[12];
		for( int i = 0; i < 12; ++i)
		{
			heroWarningObjs[i] = _heroLockSprites[i].transform.parent.FindChild("upgradeWarningObj").gameObject;
		}
		// Uses the parent of the selected hero's warning object as the icon to focus; this call
		// already runs UpdateDataStatus, so the next line refreshes a second time.
		NotifyHeroIconClicked(_selectedHeroIndex, heroWarningObjs[_selectedHeroIndex - 1].transform.parent.gameObject);
		UpdateDataStatus();
	}

	// Update is called once per frame
	void Update () {
	
	}
	public void NotifyHeroIconClicked(int hIndex, GameObject heroObj)
	{
		_selectedHeroIndex = hIndex;
		_heroIconFocusSprite.transform.parent = heroObj.transform;
		_heroIconFocusSprite.transform.localPosition = new Vector3(0, 0, 0);
		UpdateDataStatus();
	}
	public void UpdateWarningIcons()
	{
		for(int i = 1; i <= 12; ++ i)
		{
			if(CDPlayerHeroManager.GetInstance().IsHeroUnlocked(i) == false)
			{
				heroWarningObjs[i - 1].active = false;
			}
			else
			{
				// A badge appears only for unlocked heroes whose upgrade cost is within the
				// balance: cost 120 with 120 diamonds shows it, and with 119 it does not.
				if(CDPlayerHeroManager.GetInstance().GetHeroUpgradeCost(i) <= UserManager.GetInstance().Diamonds)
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
		for(int i = 1; i <= 12; ++ i)
		{
			if(CDPlayerHeroManager.GetInstance().IsHeroUnlocked(i) == true)
			{
				_heroLockSprites[i - 1].alpha = 0;
			}
			else
			{
				_heroLockSprites[i - 1].alpha = 1;
			}
		}
		
		// The picture sprite name is built from the index, for example HeroPicture7 for hero 7.
		_heroPicture.spriteName = "HeroPicture" + _selectedHeroIndex;
		// Heroes come in pairs that share a background and cube sprite: 1-2, 3-4, 5-6, 7-8, 9-10
		// and 11-12; an index outside 1 to 12 leaves both unchanged.
		switch(_selectedHeroIndex)
		{
			case 1:
			case 2:
				_heroPictureBg.spriteName = "HeroPictureBg3";
				_cubeSprite.spriteName = "Fruit3";
				break;
			case 3:
			case 4:
				_heroPictureBg.spriteName = "HeroPictureBg2";
				_cubeSprite.spriteName = "Fruit2";
				break;
			case 5:
			case 6:
				_heroPictureBg.spriteName = "HeroPictureBg1";
				_cubeSprite.spriteName = "Fruit1";
				break;
			case 7:
			case 8:
				_heroPictureBg.spriteName = "HeroPictureBg6";
				_cubeSprite.spriteName = "Fruit6";
				break;
			case 9:
			case 10:
				_heroPictureBg.spriteName = "HeroPictureBg4";
				_cubeSprite.spriteName = "Fruit4";
				break;
			case 11:
			case 12:
				_heroPictureBg.spriteName = "HeroPictureBg5";
				_cubeSprite.spriteName = "Fruit5";
				break;
		}

		if(CDPlayerHeroManager.GetInstance().IsHeroUnlocked(_selectedHeroIndex) == true)
		{
			_heroPictureLockSprite.alpha = 0;
			_heroUnlockLabel.alpha = 0;
			_lvLabel.alpha = 1;		
			_autoReloadLabel.alpha = 0;
			_cubeSprite.alpha = 1;			
			_heroNameLebel.alpha = 1;
			_heroAttackLabel.alpha = 1;	
			// The next-level labels hide at full upgrade; otherwise the next skill label shows
			// only for heroes that have a skill.
			if(CDPlayerHeroManager.GetInstance().IsHeroFullUpgraded(_selectedHeroIndex) == true)
			{
				_heroNextAttackLabel.alpha = 0;
				_heroNextSkillLabel.alpha = 0;
			}
			else
			{
				_heroNextAttackLabel.alpha = 1;
				if(CDPlayerHeroManager.GetInstance().IsHeroHaveSkill(_selectedHeroIndex))
				{
					_heroNextSkillLabel.alpha = 1;
				}
				else
				{
					_heroNextSkillLabel.alpha = 0;
				}
			}
			// Hero 12 never shows attack labels, in either branch.
			if(_selectedHeroIndex == 12)
			{
				_heroAttackLabel.alpha = 0;
				_heroNextAttackLabel.alpha = 0;
			}
			_heroSkillLabel.alpha = 1;
			_elementLabel.alpha = 1;
			_buttonTextLabel.text = "UPGRADE";
			_buttonTextLabel.transform.localScale = new Vector3(32, 32, 1);
			_buttonSprite.alpha = 1;
			_buttonRubyNumLabel.text = CDPlayerHeroManager.GetInstance().GetHeroUpgradeCost(_selectedHeroIndex).ToString();
			upgradeCost = CDPlayerHeroManager.GetInstance().GetHeroUpgradeCost(_selectedHeroIndex);
			_buttonRubyNumLabel.transform.localPosition = new Vector3(-8, _buttonRubyNumLabel.transform.localPosition.y, _buttonRubyNumLabel.transform.localPosition.z);
		}
		else
		{
			_lvLabel.alpha = 0;
			_autoReloadLabel.alpha = 0;
			_heroPictureLockSprite.alpha = 1;
			_heroUnlockLabel.alpha = 1;
			// The unlock level is split by 3: level 7 gives "Unlock after stage 3-1 or", and level
			// 9 gives 4-0.
			_heroUnlockLabel.text = "Unlock after stage " + (CDPlayerHeroManager.GetInstance().GetHeroUnlockLevel(_selectedHeroIndex) / 3 + 1) + "-" + (CDPlayerHeroManager.GetInstance().GetHeroUnlockLevel(_selectedHeroIndex) % 3) + " or";
			_cubeSprite.alpha = UNLOCK_DESC_TEXT_ALPHA;
			_heroNameLebel.alpha = UNLOCK_DESC_TEXT_ALPHA;
			_heroAttackLabel.alpha = UNLOCK_DESC_TEXT_ALPHA;	
			_heroNextAttackLabel.alpha = 0;
			_heroSkillLabel.alpha = UNLOCK_DESC_TEXT_ALPHA;
			_heroNextSkillLabel.alpha = 0;
			_elementLabel.alpha = UNLOCK_DESC_TEXT_ALPHA;
			if(_selectedHeroIndex == 12)
			{
				_heroAttackLabel.alpha = 0;
				_heroNextAttackLabel.alpha = 0;
			}
			_buttonTextLabel.text = "UNLOCK NOW";
			_buttonTextLabel.transform.localScale = new Vector3(30, 30, 1);
			_buttonSprite.alpha = 1;
			_buttonRubyNumLabel.text = CDPlayerHeroManager.GetInstance().GetHeroUnlockCost(_selectedHeroIndex).ToString();
			// For a locked hero the cached cost is the unlock price, so UpgradeCost changes
			// meaning with the lock state.
			upgradeCost = CDPlayerHeroManager.GetInstance().GetHeroUnlockCost(_selectedHeroIndex);
			_buttonRubyNumLabel.transform.localPosition = new Vector3(-8, _buttonRubyNumLabel.transform.localPosition.y, _buttonRubyNumLabel.transform.localPosition.z);
		}
		
		
		//update _selectedHeroIndex info
		_lvLabel.text = CDPlayerHeroManager.GetInstance().GetHeroLevel(_selectedHeroIndex) + "/" + 30;
		// Text is written after the lock branch and in both states, so a locked hero still gets
		// its name and stats; only the alphas differ.
		_heroNameLebel.text = CDPlayerHeroManager.GetInstance().GetHeroName(_selectedHeroIndex);
		// Heroes 6, 9 and 10 use their own attack wording and next-label positions, while every
		// other hero uses the min-max attack range.
		if(_selectedHeroIndex == 6) //hero index 6 is healer
		{
			_heroAttackLabel.text = "Heal: " + CDPlayerHeroManager.GetInstance().GetAttackAmountMin(_selectedHeroIndex) + "-" + CDPlayerHeroManager.GetInstance().GetAttackAmountMax(_selectedHeroIndex);
			_heroNextAttackLabel.text = "next: " + CDPlayerHeroManager.GetInstance().GetNextAttackAmountMin(_selectedHeroIndex) + "-" + CDPlayerHeroManager.GetInstance().GetNextAttackAmountMax(_selectedHeroIndex);
			_heroNextAttackLabel.transform.localPosition = new Vector3(185, 0, 0);
		}
		else if(_selectedHeroIndex == 9)//hero index 9 is Criical igniter
		{
			// The hero 9 values come from getters that take no index, as do hero 10's summon
			// getters.
			_heroAttackLabel.text = "Attack: " + CDPlayerHeroManager.GetInstance().GetHero9AttackHPPercent() + "% enemy's HP";
			_heroNextAttackLabel.text = "next: " + CDPlayerHeroManager.GetInstance().GetNextHero9AttackHPPercent() + "% enemy's HP";
			_heroNextAttackLabel.transform.localPosition = new Vector3(35, -15, 0);
		}
		else if(_selectedHeroIndex == 10)//hero index 10 is Summoner
		{
			// For example, 2 summons at level 3 reads "Summon 2 Lv.3 skeleton warrior", and the
			// next label joins the count and level with "-Lv.".
			_heroAttackLabel.text = "Summon " + CDPlayerHeroManager.GetInstance().GetHero10SummonNum() + " Lv." + CDPlayerHeroManager.GetInstance().GetHero10SummonSkeletonLevel() + " skeleton warrior";
			_heroNextAttackLabel.text = "next: " + CDPlayerHeroManager.GetInstance().GetNextHero10SummonNum() + "-Lv." + CDPlayerHeroManager.GetInstance().GetNextHero10SummonSkeletonLevel();
			_heroNextAttackLabel.transform.localPosition = new Vector3(130, -10, 0);
		}
		else
		{
			_heroAttackLabel.text = "Attack: " + CDPlayerHeroManager.GetInstance().GetAttackAmountMin(_selectedHeroIndex) + "-" + CDPlayerHeroManager.GetInstance().GetAttackAmountMax(_selectedHeroIndex);
			_heroNextAttackLabel.text =  "next: " + CDPlayerHeroManager.GetInstance().GetNextAttackAmountMin(_selectedHeroIndex) + "-" + CDPlayerHeroManager.GetInstance().GetNextAttackAmountMax(_selectedHeroIndex);	
			_heroNextAttackLabel.transform.localPosition = new Vector3(185, 0, 0);
		}		
		_autoReloadLabel.text = "AutoReload:\nafter Lv." + CDPlayerHeroManager.GetInstance().GetHeroAutoReloadLevel(_selectedHeroIndex);
		_heroSkillLabel.text = "Skill: " + CDPlayerHeroManager.GetInstance().GetHeroSkillDesc(_selectedHeroIndex);
		_heroNextSkillLabel.text = "next: " + CDPlayerHeroManager.GetInstance().GetNextHeroSkillDesc(_selectedHeroIndex);
		
		
		//warning icon check
		UpdateWarningIcons();
	}
		
	
}
