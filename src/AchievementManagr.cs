using UnityEngine;

// Summary: Number of achievements named in achievementStr_*.txt, used by LangManager as the offset
// of the second block of achievement strings.
public class AchievementManagr
{
	// The achievement file holds entry 0 (unused) and then two blocks of this many entries:
	// titles, then descriptions.
	public const int ACHIEVEMENT_COUNT = 8;
	
	private static AchievementManagr _instance;
	
	private AchievementManagr()
	{
	}
	
	public static AchievementManagr GetInstance()
	{
		if(_instance == null)
		{
			_instance = new AchievementManagr();
		}
		return _instance;
	}
	
	public int GetArchievementCount()
	{
		return ACHIEVEMENT_COUNT;
	}
}
