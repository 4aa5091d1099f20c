using UnityEngine;

// Summary: The booster bar below the board: how many of each booster (1 to 5) the player has, kept
// in PlayerPrefs. A tap on one (GameBoostItem) picks it, and the next tapped cube gets it. Booster 1
// is the fishing net bought on the stage panel: the hammer.
public class GameBottomBannerView : MonoBehaviour
{
	public const int BOOST_NUM = 5;
	
	private const string BOOST_NUM_RECORD_PREFIX = "BoostNumRecord";
	
	public UILabel _boost1NumLabel;
	public UILabel _boost2NumLabel;
	public UILabel _boost3NumLabel;
	public UILabel _boost4NumLabel;
	public UILabel _boost5NumLabel;
	
	// Shown over the boosters at the start of a stage when the player has fishing nets to use.
	public GameObject boostHintObj;
	
	private static GameBottomBannerView _instance;
	
	// The booster picked on the bar (0: none); the next tap on a cube uses it there.
	private int _selectedBoost;
	
	public static GameBottomBannerView GetInstance()
	{
		return _instance;
	}
	
	// Use this for initialization
	void Start()
	{
		_instance = this;
		ResetAllBoosters();
	}
	
	private int GetBoostNum(int boostIndex)
	{
		return PlayerPrefs.GetInt(BOOST_NUM_RECORD_PREFIX + boostIndex, 0);
	}
	
	private void SetBoostNum(int boostIndex, int num)
	{
		PlayerPrefs.SetInt(BOOST_NUM_RECORD_PREFIX + boostIndex, num);
		PlayerPrefs.Save();
		ResetAllBoosters();
	}
	
	public int Boost1Num
	{
		get { return GetBoostNum(1); }
	}
	
	public void UseBoost(int boostIndex)
	{
		SetBoostNum(boostIndex, GetBoostNum(boostIndex) - 1);
	}
	
	public void AddBoostByNumberEx(int boostIndex, int num)
	{
		SetBoostNum(boostIndex, GetBoostNum(boostIndex) + num);
	}
	
	// Puts every booster of the bar back to its idle look, showing how many are left.
	public void ResetAllBoosters()
	{
		_selectedBoost = 0;
		UILabel[] labels = new UILabel[]{ _boost1NumLabel, _boost2NumLabel, _boost3NumLabel, _boost4NumLabel, _boost5NumLabel };
		for(int i = 1; i <= BOOST_NUM; i++)
		{
			labels[i - 1].text = GetBoostNum(i).ToString();
			labels[i - 1].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
	}
	
	// A tap on a booster of the bar (GameBoostItem): one the player holds is picked and lit; the
	// hammer, booster 1, puts the board in hammer mode. One with none left does nothing.
	public void NotifyBoostClicked(int boostIndex)
	{
		Debug.Log("GameBottomBannerView  NotifyBoostClicked  boostIndex=" + boostIndex + "  num=" + GetBoostNum(boostIndex));
		if(GetBoostNum(boostIndex) <= 0)
		{
			return;
		}
		ResetAllBoosters();
		_selectedBoost = boostIndex;
		UILabel[] labels = new UILabel[]{ _boost1NumLabel, _boost2NumLabel, _boost3NumLabel, _boost4NumLabel, _boost5NumLabel };
		labels[boostIndex - 1].color = new Color(0.0f, 1.0f, 0.0f, 1.0f);
		GameEngine.GetInstance().ChuiMode = boostIndex == 1;
	}
	
	// A tap on a cube (GameCube.OnClick) fires the picked booster there, on the cube's type; the
	// hammer breaks tiles instead (GameCubeBackground).
	public void NotifyCubeClicked(GameCube cube)
	{
		if(_selectedBoost <= 1)
		{
			return;
		}
		GameEngine.GetInstance().InvokeMagicBoosterAt(_selectedBoost, cube.GetCOX(), cube.GetCOY(), cube.GetCubeType());
	}
	
	public void ResetBoostData()
	{
		for(int i = 1; i <= BOOST_NUM; i++)
		{
			PlayerPrefs.SetInt(BOOST_NUM_RECORD_PREFIX + i, 0);
		}
		PlayerPrefs.Save();
		ResetAllBoosters();
	}
	
	public void CheckBoostHint()
	{
		boostHintObj.SetActive(Boost1Num > 0);
	}
}
