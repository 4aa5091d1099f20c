/*
 * Keeps the 12 army-unit buttons and a status per unit, and decides whether a click spawns a unit.
 * Start finds children ArmyUnit1 to ArmyUnit12 and marks them all locked. UpdateUnlockStatus then
 * re-derives each status from stage progress and current resources and restyles the buttons.
 * NotifyArmyUnitClicked acts only on enabled units whose cooldown has ended.
 */
using UnityEngine;

public class ArmyUnitListPanel : MonoBehaviour {
	public const int STATUS_LOCKED = 1;
	public const int STATUS_DISABLED = 2;
	public const int STATUS_ENABLED = 3;
	public const int STATUS_CD = 4;

	private ArmyUnitClickScript[] armyScripts;
	private int[] _armyStatus;
	
	// Use this for initialization
	void Start () {
		armyScripts = new ArmyUnitClickScript[12];
		GameObject uigrid = transform.FindChild("uigrid").gameObject;
		for(int i=1; i<=12; i++){
			// Slot i - 1 holds unit i, so unit indexes run from 1 to 12 throughout this class.
			armyScripts[i - 1] = uigrid.transform.FindChild("ArmyUnit" + (i)).GetComponent(typeof(ArmyUnitClickScript)) as ArmyUnitClickScript;			
			armyScripts[i - 1].ResetBirthTime();
		}
		_armyStatus = new int[12];
		for(int i=1; i<=12; i++){
			_armyStatus[i - 1] = STATUS_LOCKED;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void NotifyArmyUnitClicked(int aIndex)
	{
		if(aIndex < 1 || aIndex >= 13)
		{
			return;
		}
		
		switch(_armyStatus[aIndex - 1])
		{
			case STATUS_LOCKED:
				break;
			case STATUS_DISABLED:
				break;
			case STATUS_ENABLED:
				// Spawning restarts this button's cooldown through NotifyBirth, so a second click
				// before it ends does nothing.
				if(!armyScripts[aIndex - 1].CDing)
				{
					MusicManager.GetInstance().PlayButtonClickSound();
					BattleEngine.GetInstance().BirthArmyWithType(aIndex);
					armyScripts[aIndex - 1].NotifyBirth();
				}
				break;
			case STATUS_CD:
				break;
		}
	}
	
	// External interface
	public void UpdateUnlockStatus()	
	{
		for(int i=1; i<13; i++){
			if(false == CDArmyUpgradeManager.GetInstance().IsArmyUnlocked(i, UserManager.GetInstance().Stage, UserManager.GetInstance().SubStage)){
				armyScripts[i - 1].SetUnlocked(false);
				_armyStatus[i - 1] = STATUS_LOCKED;
			} else {
				armyScripts[i - 1].SetUnlocked(true);
			
				// Resource amounts for types 1 to 6 are read again for each unlocked unit and
				// passed to the enable check.
				int woodNum = BattleEngine.GetInstance().GetResourceNum(1);
				int metalNum = BattleEngine.GetInstance().GetResourceNum(2);
				int waterNum = BattleEngine.GetInstance().GetResourceNum(3);
				int fireNum = BattleEngine.GetInstance().GetResourceNum(4);
				int soilNum = BattleEngine.GetInstance().GetResourceNum(5);
				int magicNum = BattleEngine.GetInstance().GetResourceNum(6);
				if(CDArmyUpgradeManager.GetInstance().IsArmyEnabled(i, woodNum, metalNum, waterNum, fireNum, soilNum, magicNum)){
					armyScripts[i - 1].SetEnabled(true);
					_armyStatus[i - 1] = STATUS_ENABLED;
				} else {
					armyScripts[i - 1].SetEnabled(false);
					_armyStatus[i - 1] = STATUS_DISABLED;
				}
			}
		}
	}
}
