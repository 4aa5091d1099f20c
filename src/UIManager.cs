using System.Collections;
using UnityEngine;

// Summary: Switches the scene's views: ShowView(n) activates view n and deactivates the others.
// 0 splash (shown at start), 1 main view with the stage map, 2 game stage (board and battle),
// 4 about, 5 shop, 6 boost selection, 9 global leaderboard, 10 more apps; 3, 7 and 8 are only
// known to the back key, which returns from them to view 1.
public class UIManager : MonoBehaviour
{
	public GameObject splashViewObj;
	public GameObject mainViewObj;
	public GameObject gameStageViewObj;
	public GameObject view3Obj;
	public GameObject aboutViewObj;
	public GameObject shopViewObj;
	public GameObject boostViewObj;
	public GameObject view7Obj;
	public GameObject view8Obj;
	public GameObject leaderboardViewObj;
	public GameObject moreAppsViewObj;
	
	public Camera uiCamera;
	
	private static UIManager _instance;
	
	private int _currentView = 0;
	private bool _viewShown;
	
	private bool _newGameFlag;
	private bool _tweenToNextStageFlag;
	
	public static UIManager GetInstance()
	{
		return _instance;
	}
	
	// Use this for initialization
	void Start()
	{
		_instance = this;
	}
	
	// Every view is active in the scene so that its scripts start in the first frame; after that
	// only the current view (the splash) stays shown.
	void Update()
	{
		if(!_viewShown)
		{
			ShowView(_currentView);
		}
	}
	
	public bool NewGameFlag
	{
		get { return _newGameFlag; }
		set { _newGameFlag = value; }
	}
	
	// Set when a victory moves the player on to the next stage; the map ignores stage taps while
	// it is set.
	public bool TweenToNextStageFlag
	{
		get { return _tweenToNextStageFlag; }
		set { _tweenToNextStageFlag = value; }
	}
	
	public int CurrentView()
	{
		return _currentView;
	}
	
	public Camera GetCamera()
	{
		return uiCamera;
	}
	
	public void ShowView(int viewIndex)
	{
		Debug.Log("UIManager ShowView " + viewIndex);
		_currentView = viewIndex;
		_viewShown = true;
		
		GameObject[] views = new GameObject[]{ splashViewObj, mainViewObj, gameStageViewObj, view3Obj, aboutViewObj, shopViewObj,
			boostViewObj, view7Obj, view8Obj, leaderboardViewObj, moreAppsViewObj };
		for(int i = 0; i < views.Length; i++)
		{
			views[i].SetActive(i == viewIndex);
		}
		
		switch(viewIndex)
		{
		case 1:
			// The nodes skip their updates while the map is hidden, so a stage won meanwhile is
			// shown once the map has run a frame (and its newly shown nodes have started).
			StartCoroutine(UpdateMapStatusCo());
			// Back on the map after a victory: the map goes to the player's new stage.
			if(_tweenToNextStageFlag)
			{
				MapPanel.GetInstance().GoStage(UserManager.GetInstance().Stage);
				_tweenToNextStageFlag = false;
			}
			// The badges count the upgrades the diamonds cover; a level reached or a hero unlocked
			// since the last visit is shown once.
			MainView.GetInstance().UpdateUpgradeWarning();
			if(ExpManager.GetInstance().ShouldDisplayUserInterface())
			{
				MessageWindow.GetInstance().ShowNewLevelWindow();
			}
			int newHero = CDPlayerHeroManager.GetInstance().TakeNewHero();
			if(newHero > 0)
			{
				MessageWindow.GetInstance().ShowNewHeroWindow(newHero);
			}
			break;
		case UIViewIndex.GAME_STAGE:
			// The stage starts here. The player's stage is loaded first, for the board and for
			// the battle, since most openers of view 2 load neither (PlayGameButton loads the
			// battle only after this call).
			MusicManager.GetInstance().PlayBGM(MusicManager.BGM_CLIP_BATTLE_BG, 36);
			StageManager.GetInstance().ReInitStageData(UserManager.GetInstance().RealStage);
			// The boosters bought on the stage panel: "+5 moves"; their ticks clear for the next stage.
			if(JMBoosterPanel.GetInstance().IsBoostEnable(1))
			{
				StageManager.GetInstance().StageMoves += 5;
			}
			JMBoosterPanel.GetInstance().ResetEnableFlags();
			BattleStageManager.GetInstance().InitStageData(UserManager.GetInstance().RealStage);
			GameEngine.GetInstance().GameStart();
			break;
		case 4:
			AutoScrollLabel.GetInstance().ScrollFromStart();
			break;
		}
	}
	
	IEnumerator UpdateMapStatusCo()
	{
		yield return null;
		MapPanel.GetInstance().UpdateAllStageStatus();
	}
}
