/*
 * Lazily created singleton that caches one stage's battle map layout read from BattleMapData: map
 * size, player base, army birth and flag points, six hero flag points, two offset radii and one
 * anchor array per path. InitStageData must run before the anchor getters, since mapAnchorPos
 * stays null until then; every other member only returns cached values or picks a path.
 */
using System;



public class BattleMapManager
{
	private static BattleMapManager _instance;


	private int mapWidth;
	private int mapHeight;
	private int mapAnchorNum;
	private int mapPlayerBaseX;
	private int mapPlayerBaseY;
	private int mapArmyBirthX;
	private int mapArmyBirthY;
	private int mapArmyFlagX;
	private int mapArmyFlagY;
	private int hero1FlagX;
	private int hero1FlagY;
	private int hero2FlagX;
	private int hero2FlagY;
	private int hero3FlagX;
	private int hero3FlagY;
	private int hero4FlagX;
	private int hero4FlagY;
	private int hero5FlagX;
	private int hero5FlagY;
	private int hero6FlagX;
	private int hero6FlagY;
	private int heroOffsetRadis;
	private int offsetRadis;

	private int mapPathNums;
	private int[][] mapAnchorPos;

	private BattleMapManager()
	{

	}

	public static BattleMapManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new BattleMapManager();
		}
		return _instance;
	}

	/// <summary>
	/// Loads data for the stage held by UserManager, not for targetStage. Path 0 comes from
	/// GetMapData, which also fills every other field and rewrites mapPathNums; each later path is
	/// read in turn with GetNextAnchors, so this call order must be kept.
	/// </summary>
	public void InitStageData(int targetStage)
	{
		BattleMapData.GetInstance().SetMapData(UserManager.GetInstance().Stage);
		mapPathNums = BattleMapData.GetInstance().GetTotalPathsNumber();
		mapAnchorPos = new int[mapPathNums][];

		mapAnchorPos[0] = BattleMapData.GetInstance().GetMapData(out mapWidth, out mapHeight, out mapPlayerBaseX, out mapPlayerBaseY, out mapAnchorNum, out offsetRadis, out mapArmyBirthX, out mapArmyBirthY, out mapArmyFlagX, out mapArmyFlagY, out hero1FlagX, out hero1FlagY, out hero2FlagX, out hero2FlagY, out hero3FlagX, out hero3FlagY, out hero4FlagX, out hero4FlagY, out hero5FlagX, out hero5FlagY, out hero6FlagX, out hero6FlagY, out heroOffsetRadis, out mapPathNums);
		for (int k = 1; k < mapPathNums; k++)
			mapAnchorPos[k] = BattleMapData.GetInstance().GetNextAnchors();
	}

	public int[] GetMapAnchors()
	{
		// The int overload of Range excludes its maximum, so with 3 paths this returns path 0, 1
		// or 2.
		return mapAnchorPos[UnityEngine.Random.Range(0, mapPathNums)];
	}

	public int GetMapPaths()
	{
		return mapPathNums;
	}

	public int[] GetMapAnchors(int index)
	{
		return mapAnchorPos[index];
	}

	public int GetOffsetRadis()
	{
		return offsetRadis;
	}

	public int GetPlayerBaseX()
	{
		return mapPlayerBaseX;
	}

	public int GetPlayerBaseY()
	{
		return mapPlayerBaseY;
	}

	public int GetArmyBirthX()
	{
		return mapArmyBirthX;
	}

	public int GetArmyBirthY()
	{
		return mapArmyBirthY;
	}

	public int GetArmyFlagX()
	{
		return mapArmyFlagX;
	}

	public int GetArmyFlagY()
	{
		return mapArmyFlagY;
	}

	/// <summary>
	/// Hero indexes run from 1 to 6; any other value, including 0, falls back to hero 1, and
	/// GetHeroFlagYByIndex does the same.
	/// </summary>
	public int GetHeroFlagXByIndex(int i)
	{
		switch (i)
		{ 
			case 1:
				return hero1FlagX;
			case 2:
				return hero2FlagX;
			case 3:
				return hero3FlagX;
			case 4:
				return hero4FlagX;
			case 5:
				return hero5FlagX;
			case 6:
				return hero6FlagX;
			default:
				return hero1FlagX;
		}
	}

	public int GetHeroFlagYByIndex(int i)
	{
		switch (i)
		{
			case 1:
				return hero1FlagY;
			case 2:
				return hero2FlagY;
			case 3:
				return hero3FlagY;
			case 4:
				return hero4FlagY;
			case 5:
				return hero5FlagY;
			case 6:
				return hero6FlagY;
			default:
				return hero1FlagY;
		}
	}

	public int GetHeroRandomRadis()
	{
		return heroOffsetRadis;
	}


}
