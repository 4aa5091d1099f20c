using UnityEngine;

/// <summary>
/// Army unit table and the player's army levels. Army types run 1 to 12, plus 13, the skeleton
/// warrior hero 10 summons; levels run 1 to MAX_ARMY_LEVEL and are saved in PlayerPrefs.
/// </summary>
public class CDArmyUpgradeManager
{
	public const string ARMY_LEVEL_RECORD = "ArmyLevelRecord";

	public const int MAX_ARMY_LEVEL = 60;
	public const int SKELETON_ARMY_TYPE = 13;
	// Upgrade cost in diamonds = the unit's base cost + this step per level already gained.
	public const int UPGRADE_COST_STEP = 10;
	// The attack gap shrinks by this many seconds per level.
	public const float ATTACK_TIME_GAP_STEP = 0.01f;
	// Base HP = BASE_HP + BASE_HP_PER_LEVEL per player level above 1 (ExpManager).
	public const int BASE_HP = 500;
	public const int BASE_HP_PER_LEVEL = 50;

	private static CDArmyUpgradeManager _instance = null;

	/// <summary>
	/// One row per army type (row 0 unused): HP at level 1 and per level, attack min and max at
	/// level 1, attack added per level, attack gap in seconds at level 1, move speed, cool-down in
	/// seconds, the six resource costs (wood, metal, water, fire, soil, magic), unlock level (the
	/// real stage after whose clearing the unit is available: level L reads "L/3+1 - L%3") and
	/// upgrade base cost.
	/// </summary>
	private float[][] armyData = new float[][]{
		null,
		//           hp step min max step  gap speed cd   r1  r2  r3  r4  r5  r6 unlockLv cost
		new float[]{120,  6, 10, 14, 1, 1.8f, 30,  4,  10,  0,  0,  0,  0,  0,  0,  50},	// 1
		new float[]{100,  5, 14, 18, 1, 2.0f, 28,  6,  10,  5,  0,  0,  0,  0,  1,  60},	// 2
		new float[]{200, 10, 10, 14, 1, 2.0f, 22,  8,   0, 15,  0,  0,  0,  0,  2,  80},	// 3
		new float[]{260, 12, 14, 20, 1, 2.2f, 20, 10,   5,  0, 15,  0,  0,  0,  4, 100},	// 4
		new float[]{220, 10, 20, 26, 2, 1.8f, 34, 10,   0,  0,  0, 15,  0,  0,  5, 120},	// 5
		new float[]{280, 14, 22, 30, 2, 1.9f, 36, 12,   0, 10,  0, 10,  0,  0,  7, 140},	// 6
		new float[]{300, 15, 26, 34, 2, 2.0f, 30, 12,   0,  0,  0,  0, 15,  5, 10, 160},	// 7
		new float[]{220, 10, 28, 36, 2, 1.6f, 45, 14,   0,  0, 10,  0,  0, 10, 13, 180},	// 8
		new float[]{420, 20, 30, 40, 2, 2.4f, 24, 16,  10,  0,  0,  0, 20,  0, 16, 200},	// 9
		new float[]{380, 18, 34, 44, 3, 1.8f, 30, 16,   0, 15,  0, 10,  0,  5, 19, 220},	// 10
		new float[]{560, 25, 40, 52, 3, 2.4f, 24, 20,   0,  0, 15,  0, 20, 10, 22, 250},	// 11
		new float[]{400, 20, 50, 64, 4, 2.2f, 26, 22,   0,  0, 10, 10,  0, 25, 25, 300},	// 12
		new float[]{100, 10, 10, 14, 1, 1.8f, 30,  0,   0,  0,  0,  0,  0,  0,  0,   0},	// 13 skeleton
	};

	private string[] armyNames = new string[]{
		"",
		"Soldier", "Rifleman", "Armored Soldier", "Ice Castle", "Wolf Chieftain", "Dark Knight",
		"Magic Beast", "Eagle", "Elephant", "Crusader", "Holy Elephant", "Holy Priest", "Skeleton Warrior"
	};

	private CDArmyUpgradeManager(){}

	public static CDArmyUpgradeManager GetInstance(){
		if(_instance == null)
		{
			_instance = new CDArmyUpgradeManager();
		}
		return _instance;
	}

	/// <summary>
	/// Unlocked once the highest cleared real stage reaches the unit's unlock level.
	/// </summary>
	public bool IsArmyUnlocked(int index){
		return StageManager.HighestStage >= (int)armyData[index][14];
	}

	/// <summary>
	/// Unlocked in a battle of a real stage after the unit's unlock level.
	/// </summary>
	public bool IsArmyUnlocked(int index, int stage, int subStage){
		return (stage - 1) * 3 + subStage > (int)armyData[index][14];
	}

	public bool IsArmyEnabled(int index, int wood, int metal, int water, int fire, int soil, int magic){
		int r1, r2, r3, r4, r5, r6;
		GetResourceCost(index, out r1, out r2, out r3, out r4, out r5, out r6);
		return wood >= r1 && metal >= r2 && water >= r3 && fire >= r4 && soil >= r5 && magic >= r6;
	}

	public void GetResourceCost(int index, out int r1, out int r2, out int r3, out int r4, out int r5, out int r6){
		r1 = (int)armyData[index][8];
		r2 = (int)armyData[index][9];
		r3 = (int)armyData[index][10];
		r4 = (int)armyData[index][11];
		r5 = (int)armyData[index][12];
		r6 = (int)armyData[index][13];
	}

	/// <summary>
	/// The skeleton takes the level hero 10 gives it.
	/// </summary>
	public int GetArmyLevel(int index){
		if(index == SKELETON_ARMY_TYPE)
		{
			return CDPlayerHeroManager.GetInstance().GetHero10SummonSkeletonLevel();
		}
		return PlayerPrefs.GetInt(ARMY_LEVEL_RECORD + index, 1);
	}

	public bool IsArmyFullUpgraded(int index){
		return GetArmyLevel(index) >= MAX_ARMY_LEVEL;
	}

	public string GetArmyName(int index){
		return armyNames[index];
	}

	public int GetArmyUnlockLevel(int index){
		return (int)armyData[index][14];
	}

	public int GetHPAmount(int index){
		return (int)(armyData[index][0] + armyData[index][1] * (GetArmyLevel(index) - 1));
	}

	public int GetNextHPAmount(int index){
		return (int)(armyData[index][0] + armyData[index][1] * GetArmyLevel(index));
	}

	public int GetAttackAmountMin(int index){
		return (int)(armyData[index][2] + armyData[index][4] * (GetArmyLevel(index) - 1));
	}

	public int GetAttackAmountMax(int index){
		return (int)(armyData[index][3] + armyData[index][4] * (GetArmyLevel(index) - 1));
	}

	public int GetNextAttackAmountMin(int index){
		return (int)(armyData[index][2] + armyData[index][4] * GetArmyLevel(index));
	}

	public int GetNextAttackAmountMax(int index){
		return (int)(armyData[index][3] + armyData[index][4] * GetArmyLevel(index));
	}

	public float GetAttackTimeGap(int index){
		return armyData[index][5] - ATTACK_TIME_GAP_STEP * (GetArmyLevel(index) - 1);
	}

	public float GetNextAttackTimeGap(int index){
		return armyData[index][5] - ATTACK_TIME_GAP_STEP * GetArmyLevel(index);
	}

	public float GetMoveSpeedAmount(int index){
		return armyData[index][6];
	}

	public float GetCDTime(int index){
		return armyData[index][7];
	}

	public int GetUpgradeCost(int index){
		return (int)armyData[index][15] + UPGRADE_COST_STEP * (GetArmyLevel(index) - 1);
	}

	public int GetBaseHPAmount(){
		return BASE_HP + BASE_HP_PER_LEVEL * (ExpManager.GetInstance().GetCurrentLevel() - 1);
	}

	public void NotifyArmyUpgrade(int index){
		if(GetArmyLevel(index) < MAX_ARMY_LEVEL)
		{
			PlayerPrefs.SetInt(ARMY_LEVEL_RECORD + index, GetArmyLevel(index) + 1);
			PlayerPrefs.Save();
		}
	}

	public void NotifyArmyDowngrade(int index){
		if(GetArmyLevel(index) > 1)
		{
			PlayerPrefs.SetInt(ARMY_LEVEL_RECORD + index, GetArmyLevel(index) - 1);
			PlayerPrefs.Save();
		}
	}
}
