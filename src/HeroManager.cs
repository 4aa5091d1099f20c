using UnityEngine;

// Summary: Number of heroes named in heroStr_*.txt, used by LangManager as the offset of the
// second and third blocks of hero strings. It counts every hero of the game, unlike
// CDPlayerHeroManager.GetTotalHeros, which counts the unlocked ones.
public class HeroManager
{
	private static HeroManager _instance;
	
	private HeroManager()
	{
	}
	
	public static HeroManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new HeroManager();
		}
		return _instance;
	}
	
	// The hero file holds entry 0 (unused) and then three blocks of this many entries.
	public int GetHeroCount()
	{
		return CDPlayerHero.TOTOAL_HERO_UNITS;
	}
}
