/*
 * Lazily created singleton that loads localized text for the UI, levels, heroes and achievements
 * from Resources text assets and serves entries by numeric id. The constructor picks a language
 * index from a stored preference and calls ReInit. ReInit loads four files for that language and
 * splits each on '&' into an array. The getters index those arrays and return an empty string for
 * any id outside them. Level, hero and achievement files hold several blocks back to back, and a
 * type argument selects a block by offsetting the id by the entity count from the matching
 * manager.
 */
using UnityEngine;
using System.Text;

public class LangManager
{
	/// <summary>
	/// Each STR_ID value indexes the '&amp;'-separated pieces of the UI string file, so the order
	/// of entries in that file must match these numbers.
	/// </summary>
	public const int STR_ID_NONE = 0;
	public const int STR_ID_PLAY = 1;
	public const int STR_ID_MY_HEROS = 2;
	public const int STR_ID_ACHIEVEMENT = 3;
	public const int STR_ID_THE_CHARTS = 4;
	public const int STR_ID_THE_OPTIONS = 5;
	public const int STR_ID_THE_ABOUT = 6;
	public const int STR_ID_OK = 7;
	public const int STR_ID_BACK = 8;
	public const int STR_ID_VERSION = 9;
	public const int STR_ID_IGAME = 10;
	public const int STR_ID_DEVELOPER = 11;
	public const int STR_ID_TESTER = 12;
	public const int STR_ID_MAGIC_EFFECT = 13;
	public const int STR_ID_BGM = 14;
	public const int STR_ID_SE = 15;
	public const int STR_ID_PLAY_AGAIN = 16;
	public const int STR_ID_NEXT_LEVEL = 17;
	public const int STR_ID_EXP = 18;
	public const int STR_ID_CORNS = 19;
	public const int STR_ID_AWARD = 20;
	public const int STR_ID_WIN = 21;
	public const int STR_ID_LOSE = 22;
	public const int STR_ID_HERO_TYPE_METAL = 23;
	public const int STR_ID_HERO_TYPE_WOOD = 24;
	public const int STR_ID_HERO_TYPE_WATER = 25;
	public const int STR_ID_HERO_TYPE_FIRE = 26;
	public const int STR_ID_HERO_TYPE_STONE = 27;
	public const int STR_ID_HERO_TYPE_BLACK = 28;
	public const int STR_ID_HERO_TYPE_LIGHT = 29;
	public const int STR_ID_GAME_END_PROMPT = 30;
	public const int STR_ID_CONTINUE_GAME = 31;
	public const int STR_ID_BACK_MAIN_MENU = 32;
	public const int STR_ID_LEVEL = 33;
	public const int STR_ID_ATTACK_AMT = 34;
	public const int STR_ID_LIFE = 35;
	public const int STR_ID_ATTACK_TYPE = 36;
	public const int STR_ID_SPECIAL_SKILL = 37;
	public const int STR_ID_HERO_TIP = 38;
	public const int STR_ID_ATTACK_TYPE_SINGLE = 39;
	public const int STR_ID_ATTACK_TYPE_ALL = 40;
	public const int STR_ID_COMBO = 41;
	public const int STR_ID_SYSTEM_MENU = 42;
	public const int STR_ID_NEW_GAME = 43;
	public const int STR_ID_HEAL_AMT = 44;
	public const int STR_ID_HERO_TYPE = 45;
	public const int STR_ID_HELP = 46;
	public const int STR_ID_HELP_CONTENT = 47;
	public const int STR_ID_DODGE = 48;
	public const int STR_ID_CRITICAL = 49;
	public const int STR_ID_VAMPIRE = 50;
	public const int STR_ID_DIAOCHAN_SPECIAL_SKILL = 51;
	public const int STR_ID_ZHANGJIAO_SPECIAL_SKILL = 52;
	public const int STR_ID_ZHAOYUN_SPECIAL_SKILL = 53;
	public const int STR_ID_AT_LEAST_ONE_HERO = 54;
	public const int STR_ID_AT_MOST_FIVE_HERO = 55;
	public const int STR_ID_NO_ENOUGH_CORNS = 56;
	public const int STR_ID_LEVEL_LOCK = 57;
	public const int STR_ID_CANCEL = 58;
	public const int STR_ID_GET_CORNS = 59;
	/// <summary>
	/// START and END bound an inclusive run of 29 tip entries, 60 through 88.
	/// </summary>
	public const int STR_ID_GAME_TIP_START = 60;
	public const int STR_ID_GAME_TIP_END = 88;
	public const int STR_ID_PURCHASE_OK = 89;
	public const int STR_ID_PURCHASE_FAIL = 90;
	public const int STR_ID_PURCHASE_RESTORE = 91;
	public const int STR_ID_LOSE_AGAIN_PICK_HEROS = 92;
	public const int STR_ID_PICK_HEROS = 93;
	public const int STR_ID_ENABLE_IA_SETTING = 94;
	public const int STR_ID_REQUEST_PRODUCT_INFO = 95;
	public const int STR_ID_BUY_PRODUCT = 96;
	public const int STR_ID_TIME_OUT = 97;
	
	public const int LANG_NONE = 0;
	public const int LANG_ENGLISH = 1;
	public const int LANG_S_CHINESE = 2;
	public const int LANG_T_CHINESE = 3;
	
	private static LangManager _instance;
	
	private int _currentLangIndex;
	
	private string[] _strings;
	private string[] _levelStrings;
	private string[] _heroStrings;
	private string[] _achievementStrings;
	
	private LangManager()
	{
		// Every branch below sets LANG_ENGLISH, so whatever key is stored, ReInit loads the _en
		// files and IsChinese returns false.
		string key = PlayerPrefs.GetString("YourLanguageKey");
		Debug.Log("GetCurrentLanguage  lang=" + key);
		if(key.Equals("en"))
		{
			_currentLangIndex = LANG_ENGLISH;
		}
		else if(key.Equals("zh-Hant"))
		{
			_currentLangIndex = LANG_ENGLISH;
		}
		else if(key.Equals("zh-Hans"))
		{
			_currentLangIndex = LANG_ENGLISH;
		}
		else 
		{
			_currentLangIndex = LANG_ENGLISH;
		}
		
		ReInit();
		
	}
	
	public static LangManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new LangManager();
		}
		return _instance;
	}
	
	public bool IsChinese()
	{
		if(_currentLangIndex == LANG_S_CHINESE || _currentLangIndex == LANG_T_CHINESE)
		{
			return true;
		}
		return false;
	}
	
	public string GetString(int id)
	{
		// A null array means no file has been split yet; negative or too-large ids give an empty
		// string rather than an exception.
		if(_strings == null || id < 0 || id >= _strings.Length)
		{
			return string.Empty;
		}
		return _strings[id];
	}
	
	public string GetLevelString(int level, int type)
	{
		switch(type)
		{
		case 1:
			if(_levelStrings == null || level < 0 || level >= _levelStrings.Length)
			{
				return string.Empty;
			}
			return _levelStrings[level];
		case 2:
			// Type 2 reads the second block, offset by the total level count: with 30 levels,
			// level 5 maps to piece 35. Type 3 and unknown types return an empty string.
			if(_levelStrings == null || level + LevelManager.GetInstance().GetTotalLevels() < 0 || level + LevelManager.GetInstance().GetTotalLevels() >= _levelStrings.Length)
			{
				return string.Empty;
			}
			return _levelStrings[level + LevelManager.GetInstance().GetTotalLevels()];
		case 3:
			break;
		}

		return string.Empty;
	}
	
	public string GetHeroString(int id, int type)
	{
		switch(type)
		{
		case 1:
			if(_heroStrings == null || id < 0 || id >= _heroStrings.Length)
			{
				return string.Empty;
			}
			return _heroStrings[id];
		case 2:
			// Each hero block has GetHeroCount entries: with 10 heroes, id 2 reads piece 2 for
			// type 1, piece 12 for type 2 and piece 22 for type 3.
			if(_heroStrings == null || id + HeroManager.GetInstance().GetHeroCount() < 0 || id + HeroManager.GetInstance().GetHeroCount() >= _heroStrings.Length)
			{
				return string.Empty;
			}
			return _heroStrings[id  + HeroManager.GetInstance().GetHeroCount()];
		case 3:
			if(_heroStrings == null || id + HeroManager.GetInstance().GetHeroCount() * 2 < 0 || id + HeroManager.GetInstance().GetHeroCount() * 2 >= _heroStrings.Length)
			{
				return string.Empty;
			}
			return _heroStrings[id  + HeroManager.GetInstance().GetHeroCount() * 2];
		default:
			return string.Empty;
		}
	}
	
	public string GetAchievementString(int id, int type)
	{
		switch(type)
		{
		case 1:
			if(_achievementStrings == null || id < 0 || id >= _achievementStrings.Length)
			{
				return string.Empty;
			}
			return _achievementStrings[id];
		case 2:
			// Type 2 offsets by the achievement count into the second block; type 3 and unknown
			// types fall through to the empty result.
			if(_achievementStrings == null || id + AchievementManagr.GetInstance().GetArchievementCount() < 0 
			   || id + AchievementManagr.GetInstance().GetArchievementCount() >= _achievementStrings.Length)
			{
				return string.Empty;
			}
			return _achievementStrings[id  + AchievementManagr.GetInstance().GetArchievementCount()];
		case 3:
			break;
		}
		return string.Empty;
	}
	
	public void ReInit()
	{
		// LANG_NONE and any unrecognized index load the _cn files, so every index selects a full
		// set of four files.
		switch(_currentLangIndex)
		{
		case LANG_ENGLISH:
			readStr("uiStr_en.txt");
			readLevelStr("levelStr_en.txt");
			readHeroStr("heroStr_en.txt");
			readAchievementStr("achievementStr_en.txt");
			break;
		case LANG_NONE:
		case LANG_S_CHINESE:
			readStr("uiStr_cn.txt");
			readLevelStr("levelStr_cn.txt");
			readHeroStr("heroStr_cn.txt");
			readAchievementStr("achievementStr_cn.txt");
			break;
		case LANG_T_CHINESE:
			readStr("uiStr_tn.txt");
			readLevelStr("levelStr_tn.txt");
			readHeroStr("heroStr_tn.txt");
			readAchievementStr("achievementStr_tn.txt");
			break;
		default:
			readStr("uiStr_cn.txt");
			readLevelStr("levelStr_cn.txt");
			readHeroStr("heroStr_cn.txt");
			readAchievementStr("achievementStr_cn.txt");
			break;
		}
	}
			
	void readAchievementStr(string filename)
	{		   
		string str;
		TextAsset textAsset = Resources.Load(filename) as TextAsset;
		str = textAsset.text;		
		
		if(str != null)
		{
			// Split('&') turns n separators into n + 1 pieces, so a trailing '&' adds an empty
			// last entry and an '&' inside an entry's text would shift every later id.
			_achievementStrings = str.Split('&');
		}
	}
	
	/// <summary>
	/// Loads and splits a file as readAchievementStr does, filling the array that GetHeroString
	/// indexes.
	/// </summary>
	void readHeroStr(string filename)
	{		   
		string str;
		TextAsset textAsset = Resources.Load(filename) as TextAsset;
		str = textAsset.text;		
		
		if(str != null)
		{
			_heroStrings = str.Split('&');
		}
	}
	
	/// <summary>
	/// Loads and splits a file as readAchievementStr does, filling the array that GetLevelString
	/// indexes.
	/// </summary>
	void readLevelStr(string filename)
	{		   
		string str;
		TextAsset textAsset = Resources.Load(filename) as TextAsset;
		str = textAsset.text;		
		
		if(str != null)
		{
			_levelStrings = str.Split('&');
		}
	}
	
	/// <summary>
	/// Loads and splits a file as readAchievementStr does, filling the array that GetString indexes
	/// by STR_ID.
	/// </summary>
	void readStr(string filename)
	{		   
		string str;
		TextAsset textAsset = Resources.Load(filename) as TextAsset;
		str = textAsset.text;		
		
		if(str != null)
		{
			_strings = str.Split('&');
		}
	}
}
