using UnityEngine;

// Summary: Manage experiences from hero defeating monsters.
// This script loads experience recorded in PlayerPrefs,
// And provides functions to add exp to the storing exp record.
public class ExpManager
{
    //保存调用英雄经验记录的文件名字
    public const string EXP_RECORD = "UserExpRecordName";
    
    //保存调用英雄升级提示记录
    public const string USER_INTERFACE_LEVEL_RECORD = "UserInterfaceLevelRecordName";

    // level = floor(1 + sqrt(exp/E)) 
    public const int EXP_LEVEL_FACTOR = 250;

    // delta_exp = sqrt(hero_attack / E)*K
    public const int EXP_HERO_ATTACK_FACTOR = 4;
    
    // 以下参数用于控制关卡通关赠送金钱的速度
    // coins = E_level * lvl + base
    public const int EXP_LEVEL_REWARD_FACTOR = 120;
    public const int EXP_LEVEL_REWARD_BASE = 100;

    // target = E_level * (stage - 1) + norm_base
    public const int LEVEL_REWARD_NORMAL_BASE = 188;
    public const int LEVEL_REWARD_HARD_BASE = 226;
    public const int LEVEL_REWARD_HELL_BASE = 263;
    public const int LEVEL_REWARD_MIN = 15;

    // 每关递增量
    public const int LEVEL_REWARD_NORMAL_INCREASE = 20;
    public const int LEVEL_REWARD_HARD_INCREASE = 30;
    public const int LEVEL_REWARD_HELL_INCREASE = 40;

	//修正系数
	public const int REWARD_FACTOR = 80;

    //单点对象
    private static ExpManager _instance;

    //当前记录的经验，本地文件保存。
    private int _exp;

    // Records current interface level, if hero level not larger than this, 
    // no need to display interface.
    private int _userInterfaceLevel;

    //计算出来的当前级别
    private int _level;

    private int exp_hp_factor = 16;

    // Constructor.
    private ExpManager()
    {
        //加载本地文件
        this._exp = PlayerPrefs.GetInt(EXP_RECORD, 0);
        this._userInterfaceLevel = PlayerPrefs.GetInt(USER_INTERFACE_LEVEL_RECORD, 1);

        //自动计算级别
        this._level = (int)Mathf.Floor(Mathf.Sqrt(this._exp / EXP_LEVEL_FACTOR)) + 1;
    }


    // Return the instance for ExpMagager
    public static ExpManager GetInstance()
    {
        if (ExpManager._instance == null)
        {
            ExpManager._instance = new ExpManager();
        }

        return ExpManager._instance;
    }

    public int EXP_HP_FACTOR
    {
        //从1～15为Ｅ增加血上限，可调，另外可以考虑关卡对英雄血上限的影响。
        get { return exp_hp_factor + UserManager.GetInstance().Stage / 2; }
    }
    
    // Should display user inter face or not.
    public bool ShouldDisplayUserInterface()
    {
        if(this._userInterfaceLevel < this.GetCurrentLevel()){
            return true;
        }
        
        return false;
    }
    
    // Notify that current level's user interface has been displayed.
    public void NotifyDisplayedUserInterface()
    {
        this._userInterfaceLevel = this.GetCurrentLevel();
        // Update user interface level record.
        PlayerPrefs.SetInt(USER_INTERFACE_LEVEL_RECORD, this.GetCurrentLevel());
        PlayerPrefs.Save();
    }
    
    //获取当前级别
    public int GetCurrentLevel()
    {
        return this._level;
    }

    //获取当前经验
    public int GetCurrentExp()
    {
        return this._exp;
    }

    //计算当前级别的经验
    public int GetCurrentBaseExp()
    {
        int BaseExp = (this._level - 1) * (this._level - 1) * EXP_LEVEL_FACTOR;
        return BaseExp;
    }

    //计算升级时需要的经验
    public int GetTargetExp()
    {
        int targetExp = this._level * this._level * EXP_LEVEL_FACTOR;
        return targetExp;
    }

    //计算当前级别的填充量
    public float GetLevelFillAmount()
    {
        int targetExp = this.GetTargetExp() - this.GetCurrentBaseExp();
        int currentExp = this._exp - this.GetCurrentBaseExp();

        return currentExp * 1.0f / targetExp;
    }

    //经验增减变化
    public void AddExp(int amount)
    {
        this._exp += amount;

        //重新计算当前级别
        this._level = (int)Mathf.Floor(Mathf.Sqrt(this._exp / EXP_LEVEL_FACTOR)) + 1;

        //重新保存数据到本地
        PlayerPrefs.SetInt(EXP_RECORD, this._exp);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Gets the level reward.
    /// </summary>
    /// <returns>
    /// The level reward.
    /// </returns>
    public int GetLevelReward()
    {
        // E_level * lvl + base
        return this._level * EXP_LEVEL_REWARD_FACTOR + EXP_LEVEL_REWARD_BASE;
    }

    /// <summary>
    /// Resets the records.
    /// </summary>
    public void ResetRecords()
    {
        //重置经验记录
        this._exp = 0;
        this._level = 1;
        this._userInterfaceLevel = 1;
        PlayerPrefs.SetInt(EXP_RECORD, 0);
        
        //重置提示等级
        PlayerPrefs.SetInt(USER_INTERFACE_LEVEL_RECORD, 1);
        
        //保存记录
        PlayerPrefs.Save();
    }

    //获取关卡奖励
    public int GetStageReward(int stage, int subStage,  int stageMode){
        return this.GetStageReward((stage - 1) * 3 + subStage, stageMode);
    }

    public int GetStageReward(int realStage, int stageMode)
    {
	int reward = 0;
        switch(stageMode){
            case StageManager.STAGE_NORMAL:
                reward = LEVEL_REWARD_NORMAL_BASE + (realStage - 1) * LEVEL_REWARD_NORMAL_INCREASE;;
                break;
            case StageManager.STAGE_HARD:
                reward = LEVEL_REWARD_HARD_BASE + (realStage - 1) * LEVEL_REWARD_HARD_INCREASE;;
                break;
            case StageManager.STAGE_HELL:
                reward = LEVEL_REWARD_HELL_BASE + (realStage - 1) * LEVEL_REWARD_HELL_INCREASE;;
                break;
            default:
                return 300;
        }
       return reward * REWARD_FACTOR/EXP_LEVEL_REWARD_BASE;
    }
}
