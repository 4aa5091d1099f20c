using UnityEngine;

// Summary: Number of levels (map stages) named in levelStr_*.txt, used by LangManager as the
// offset of the second block of level strings.
public class LevelManager
{
	private static LevelManager _instance;
	
	private LevelManager()
	{
	}
	
	public static LevelManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new LevelManager();
		}
		return _instance;
	}
	
	// One entry per map stage; the level file holds entry 0 (unused) and then two blocks of this
	// many entries: names, then descriptions.
	public int GetTotalLevels()
	{
		return MapPanel.STAGE_NUM;
	}
}
