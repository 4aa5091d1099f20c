using UnityEngine;

/// <summary>
/// Hero table and the player's hero levels. Hero ids run 1 to 12; levels run 1 to MAX_HERO_LEVEL
/// and are saved in PlayerPrefs, as is a hero bought with diamonds.
/// </summary>
public class CDPlayerHeroManager
{
	public const string HERO_LEVEL_RECORD = "HeroLevelRecord";
	public const string HERO_UNLOCK_RECORD = "HeroUnlockRecord";
	public const string NEW_HERO_STAGE_RECORD = "NewHeroStageRecord";

	public const int MAX_HERO_LEVEL = 30;
	// Upgrade cost in diamonds = the hero's base cost + this step per level already gained.
	public const int UPGRADE_COST_STEP = 20;
	public const int AUTO_RELOAD_LEVEL = 10;
	// Hero 3 slows enemies to this share of their speed, in percent.
	public const float HERO_3_SLOW_PERCENT = 50f;

	private static CDPlayerHeroManager _instance = null;

	/// <summary>
	/// One row per hero id (row 0 unused): attack min and max at level 1, attack added per level,
	/// upgrade base cost, unlock level (the real stage after whose clearing the hero is free: level L
	/// reads "stage L/3+1 - L%3"), unlock cost in diamonds, skill value at level 1 and its step per
	/// level (both in tenths), and 1 when the skill value changes with the level. Heroes 1, 3, 5, 7,
	/// 9 and 11 are the first hero of each pair on the stage panel and are free from the start.
	/// For hero 6 the attack is the heal per second; heroes 9, 10 and 12 do no direct damage.
	/// </summary>
	private int[][] heroData = new int[][]{
		null,
		//         min max step cost unlockLv unlockCost skill10 step10 hasSkill
		new int[]{ 18, 24, 2, 100,  0,    0,   0,  0, 0 },	// 1 all enemies
		new int[]{ 24, 32, 3, 150,  2,  500,   0,  0, 0 },	// 2 all enemies
		new int[]{ 12, 16, 1, 120,  0,    0,  30,  1, 1 },	// 3 slow, seconds
		new int[]{ 14, 18, 2, 150,  5,  800,  15,  1, 1 },	// 4 freeze, seconds
		new int[]{ 12, 16, 1, 100,  0,    0,  20,  1, 1 },	// 5 winding, seconds
		new int[]{ 40, 60, 3, 150,  8, 1000,  30,  1, 1 },	// 6 heal, seconds
		new int[]{ 26, 34, 2, 120,  0,    0,   0,  0, 0 },	// 7 area from the sky
		new int[]{ 30, 40, 3, 200, 17, 2000,   0,  0, 0 },	// 8 line crash
		new int[]{  0,  0, 0, 150,  0,    0, 100,  5, 0 },	// 9 percent of HP
		new int[]{  0,  0, 0, 150, 11, 1200,   0,  0, 0 },	// 10 skeleton summon
		new int[]{ 22, 28, 2, 150,  0,    0,  50, 10, 1 },	// 11 instant kill, percent
		new int[]{  0,  0, 0, 150, 14, 1500,  30,  1, 1 },	// 12 violent armies, seconds
	};

	private string[] heroNames = new string[]{
		"",
		"Fire Archer", "Flame Mage", "Frost Archer", "Ice Mage", "Druid", "Healer",
		"Light Priest", "Holy Lancer", "Critical Igniter", "Summoner", "Sniper", "War Drummer"
	};

	// {0} is the skill value at the level shown.
	private string[] heroSkillTexts = new string[]{
		"",
		"Hits every enemy on the field",
		"Hits every enemy on the field hard",
		"Slows enemies to half speed for {0}s",
		"Freezes enemies for {0}s",
		"Roots enemies for {0}s",
		"Heals all armies for {0}s",
		"Rains light along the enemies' path",
		"Charges along the enemies' path",
		"Burns a share of every enemy's HP",
		"Summons skeleton warriors from the sky",
		"{0}% chance to kill an enemy at once",
		"Makes all armies violent for {0}s"
	};

	private CDPlayerHeroManager(){}

	public static CDPlayerHeroManager GetInstance(){
		if(_instance == null)
		{
			_instance = new CDPlayerHeroManager();
		}
		return _instance;
	}

	/// <summary>
	/// True once bought, or once the highest cleared real stage reaches the unlock level.
	/// </summary>
	public bool IsHeroUnlocked(int heroId){
		if(PlayerPrefs.GetInt(HERO_UNLOCK_RECORD + heroId, 0) == 1)
		{
			return true;
		}
		return StageManager.HighestStage >= heroData[heroId][4];
	}

	/// <summary>
	/// Counts the unlocked heroes.
	/// </summary>
	public int GetTotalHeros(){
		int num = 0;
		for(int i = 1; i <= CDPlayerHero.TOTOAL_HERO_UNITS; i++)
		{
			if(IsHeroUnlocked(i))
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// The hero that the highest cleared stage unlocks, once: the stage is recorded, so a later call
	/// gives 0 until a higher stage is cleared, as it does for a stage that unlocks no hero.
	/// </summary>
	public int TakeNewHero(){
		int stage = StageManager.HighestStage;
		if(PlayerPrefs.GetInt(NEW_HERO_STAGE_RECORD, 0) >= stage)
		{
			return 0;
		}
		PlayerPrefs.SetInt(NEW_HERO_STAGE_RECORD, stage);
		PlayerPrefs.Save();
		for(int i = 1; i <= CDPlayerHero.TOTOAL_HERO_UNITS; i++)
		{
			if(heroData[i][4] == stage)
			{
				return i;
			}
		}
		return 0;
	}

	public int GetHeroLevel(int heroId){
		return PlayerPrefs.GetInt(HERO_LEVEL_RECORD + heroId, 1);
	}

	public bool IsHeroFullUpgraded(int heroId){
		return GetHeroLevel(heroId) >= MAX_HERO_LEVEL;
	}

	public bool IsHeroHaveSkill(int heroId){
		return heroData[heroId][8] == 1;
	}

	public string GetHeroName(int heroId){
		return heroNames[heroId];
	}

	public int GetAttackAmountMin(int heroId){
		return heroData[heroId][0] + heroData[heroId][2] * (GetHeroLevel(heroId) - 1);
	}

	public int GetAttackAmountMax(int heroId){
		return heroData[heroId][1] + heroData[heroId][2] * (GetHeroLevel(heroId) - 1);
	}

	public int GetNextAttackAmountMin(int heroId){
		return heroData[heroId][0] + heroData[heroId][2] * GetHeroLevel(heroId);
	}

	public int GetNextAttackAmountMax(int heroId){
		return heroData[heroId][1] + heroData[heroId][2] * GetHeroLevel(heroId);
	}

	public int GetHeroUpgradeCost(int heroId){
		return heroData[heroId][3] + UPGRADE_COST_STEP * (GetHeroLevel(heroId) - 1);
	}

	public int GetHeroUnlockLevel(int heroId){
		return heroData[heroId][4];
	}

	public int GetHeroUnlockCost(int heroId){
		return heroData[heroId][5];
	}

	public int GetHeroAutoReloadLevel(int heroId){
		return AUTO_RELOAD_LEVEL;
	}

	// The skill value of a hero at a level, from tenths: 31 gives 3.1.
	private float GetSkillValue(int heroId, int level){
		return (heroData[heroId][6] + heroData[heroId][7] * (level - 1)) / 10f;
	}

	public string GetHeroSkillDesc(int heroId){
		return string.Format(heroSkillTexts[heroId], GetSkillValue(heroId, GetHeroLevel(heroId)));
	}

	public string GetNextHeroSkillDesc(int heroId){
		return string.Format(heroSkillTexts[heroId], GetSkillValue(heroId, GetHeroLevel(heroId) + 1));
	}

	public float GetHero3SlowLastTime(){
		return GetSkillValue(CDPlayerHero.HERO_UNIT_HERO_3, GetHeroLevel(CDPlayerHero.HERO_UNIT_HERO_3));
	}

	public float GetHero3SlowPercent(){
		return HERO_3_SLOW_PERCENT;
	}

	public float GetHero4FreezeLastTime(){
		return GetSkillValue(CDPlayerHero.HERO_UNIT_HERO_4, GetHeroLevel(CDPlayerHero.HERO_UNIT_HERO_4));
	}

	public float GetHero5WindingLastTime(){
		return GetSkillValue(CDPlayerHero.HERO_UNIT_HERO_5, GetHeroLevel(CDPlayerHero.HERO_UNIT_HERO_5));
	}

	public float GetHero6HealLastTime(){
		return GetSkillValue(CDPlayerHero.HERO_UNIT_HERO_6, GetHeroLevel(CDPlayerHero.HERO_UNIT_HERO_6));
	}

	public float GetHero9AttackHPPercent(){
		return GetSkillValue(CDPlayerHero.HERO_UNIT_HERO_9, GetHeroLevel(CDPlayerHero.HERO_UNIT_HERO_9));
	}

	public float GetNextHero9AttackHPPercent(){
		return GetSkillValue(CDPlayerHero.HERO_UNIT_HERO_9, GetHeroLevel(CDPlayerHero.HERO_UNIT_HERO_9) + 1);
	}

	// Hero 10 summons one skeleton more every 10 levels; the skeletons share its level.
	public int GetHero10SummonNum(){
		return 1 + (GetHeroLevel(CDPlayerHero.HERO_UNIT_HERO_10) - 1) / 10;
	}

	public int GetNextHero10SummonNum(){
		return 1 + GetHeroLevel(CDPlayerHero.HERO_UNIT_HERO_10) / 10;
	}

	public int GetHero10SummonSkeletonLevel(){
		return GetHeroLevel(CDPlayerHero.HERO_UNIT_HERO_10);
	}

	public int GetNextHero10SummonSkeletonLevel(){
		return GetHeroLevel(CDPlayerHero.HERO_UNIT_HERO_10) + 1;
	}

	public int GetHero11ShootRatio(){
		return (int)GetSkillValue(CDPlayerHero.HERO_UNIT_HERO_11, GetHeroLevel(CDPlayerHero.HERO_UNIT_HERO_11));
	}

	public float GetHero12ViolentLastTime(){
		return GetSkillValue(CDPlayerHero.HERO_UNIT_HERO_12, GetHeroLevel(CDPlayerHero.HERO_UNIT_HERO_12));
	}

	/// <summary>
	/// On a locked hero this is the unlock the hero room charged for; otherwise one level up, up to
	/// MAX_HERO_LEVEL.
	/// </summary>
	public void NotifyHeroUpgrade(int heroId){
		if(IsHeroUnlocked(heroId) == false)
		{
			PlayerPrefs.SetInt(HERO_UNLOCK_RECORD + heroId, 1);
		}
		else if(GetHeroLevel(heroId) < MAX_HERO_LEVEL)
		{
			PlayerPrefs.SetInt(HERO_LEVEL_RECORD + heroId, GetHeroLevel(heroId) + 1);
		}
		PlayerPrefs.Save();
	}

	public void NotifyHeroDowngrade(int heroId){
		if(GetHeroLevel(heroId) > 1)
		{
			PlayerPrefs.SetInt(HERO_LEVEL_RECORD + heroId, GetHeroLevel(heroId) - 1);
			PlayerPrefs.Save();
		}
	}
}
