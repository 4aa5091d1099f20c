/*
 * Keeps enemy progress through a lazily created shared instance. Unlock flags and a lifetime kill
 * count are stored in PlayerPrefs, while kills and experience for the current stage live only in
 * memory until GameStartNewLevel zeroes them. Enemy type ids become 1-based indexes by dividing by
 * CDEnemyUnit.ENEMY_TYPE_GAP, and those indexes key both the unlock records and the display names.
 */
using System;
using UnityEngine;

public class CDEnemyManager{

	public const string ENEMY_UNLOCK_RECORD = "EnemyUnlockRecord";
	public const string KILL_ENEMY_NUM_RECORD = "KillEnemyNumRecord";

	private static CDEnemyManager _instance = null;

	private int stageKilledEnemy;
	private int stageExp;                //经验

	private CDEnemyManager(){}

	public static CDEnemyManager GetInstance(){
		if(_instance == null)
		{
			_instance = new CDEnemyManager();
		}
		return _instance;
	}

	//通过小怪编号判断小怪解锁记录
	public bool IsEnemyUnlockByIndex(int enemyId){
		// An index that was never written reads as 0, which counts as locked.
		int flag = PlayerPrefs.GetInt(ENEMY_UNLOCK_RECORD + enemyId, default(int));
		return flag == 1;
	}

	//通过小怪类型判断小怪解锁记录
	public bool IsEnemyUnlock(int enemyId){
		// Integer division maps type ids 0 to ENEMY_TYPE_GAP - 1 onto index 1, the next block onto
		// 2, and so on.
		int enemyIndex = enemyId / CDEnemyUnit.ENEMY_TYPE_GAP + 1;
		int flag = PlayerPrefs.GetInt(ENEMY_UNLOCK_RECORD + enemyIndex, default(int));

		return flag == 1;
	}

	public void UnlockEnemy(int enemyId){
		int enemyIndex = enemyId / CDEnemyUnit.ENEMY_TYPE_GAP + 1;
		// Index 1 never pauses the game or shows the window. For other indexes only the first
		// unlock does, because the flag is saved as 1 below in every case.
		if(!IsEnemyUnlock(enemyId) && enemyIndex > 1){
			GameEngine.GetInstance().GamePause();
			MessageWindow.GetInstance().ShowNewEnemyWindow(enemyIndex, "New Enemy");
		}

		PlayerPrefs.SetInt(ENEMY_UNLOCK_RECORD + enemyIndex, 1);
		PlayerPrefs.Save();
	}

	public void ResetEnemyUnlocks(){
		// Clears indexes 1 to ENEMY_TOTAL_TYPE; records for other indexes stay as they are.
		for(int i = 1; i <= CDEnemyUnit.ENEMY_TOTAL_TYPE; i++){
			PlayerPrefs.SetInt(ENEMY_UNLOCK_RECORD + i, 0);
		}
		PlayerPrefs.Save();
	}

    public string GetEnemyNameByIndex(int index)
    {
        switch (index)
        {
            case 1:
                return "Lizard";
            case 2:
                return "Heffalump";
            case 3:
                return "Older Heffalump";
            case 4:
                return "Ape";
            case 5:
                return "Jackal";
            case 6:
                return "Spider";
            case 7:
                return "Long Face Monster";
            case 8:
                return "Ax Orc";
            case 9:
                return "Meat Monster";
            case 10:
                return "Lance Heffalump";
            case 11:
                return "Tyrannosaurus";
            case 12:
                return "Huntress";
            case 13:
                return "Magic Hammer Orc";
            case 14:
                return "Lance Amphibians";
            case 15:
                return "Amphibians";
            case 16:
                return "Elephant";
            case 17:
                return "Polar Bear";
            case 18:
                return "White Ape";
            case 19:
                return "Shelled Lizard";
            case 20:
                return "Balrog";
            case 21:
                return "Faceless Void";
            case 22:
                return "Water Monster";
            case 23:
                return "Tortoise";
            case 24:
                return "Magma Monster";
            // Any index outside 1 to 24 gets the generic name.
            default:
                return "Enemy";
        }
    }

	public string GetEnemyNameByType(int enemyType){
		//计算小怪类型因子
		int enemyIndex = enemyType / CDEnemyUnit.ENEMY_TYPE_GAP + 1;
		return GetEnemyNameByIndex(enemyIndex);
	}

	public int GetTotalKilledEnemy()
    {
        return PlayerPrefs.GetInt(KILL_ENEMY_NUM_RECORD, default(int));
    }

	/// <summary>
	/// The lifetime total is saved at once; the stage counters are not persisted.
	/// </summary>
	public void KilledOneEnemy(int hp){
		int num = PlayerPrefs.GetInt(KILL_ENEMY_NUM_RECORD, default(int));
		num++;
		PlayerPrefs.SetInt(KILL_ENEMY_NUM_RECORD, num);
		PlayerPrefs.Save();
		//本关杀敌数量
		
		stageKilledEnemy++;
		// Integer division drops the remainder, so an enemy with hp below EXP_HP_FACTOR adds no
		// experience.
		stageExp += hp / ExpManager.GetInstance().EXP_HP_FACTOR;
	}

	public void ResetKilledEnemyRecords(){
		PlayerPrefs.SetInt(KILL_ENEMY_NUM_RECORD, default(int));
		PlayerPrefs.Save();
	}

	public void GameStartNewLevel(){
		stageKilledEnemy = 0;
		stageExp = 0;
	}

	public int CurrentStageKilledEnemy{
		get{
			return stageKilledEnemy;
		}
	}

	public int CurrentStageExp{
		get{
			return stageExp;
		}
	}
}
