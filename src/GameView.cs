using UnityEngine;

// Summary: The game stage view: keeps the stage score (points in score stages, goal percent in the
// others), checks the stage's goal and moves, and ends the board's side of a stage.
public class GameView : MonoBehaviour
{
	public UILabel _scoreLabel;
	
	private static GameView _instance;
	
	private int _score;
	
	public static GameView GetInstance()
	{
		return _instance;
	}
	
	// Use this for initialization
	void Start()
	{
		_instance = this;
	}
	
	// The goal check of a stage in play: the goal reached wins, no moves left loses. GameLosePending
	// drops the call while cubes move, so it is asked again each frame; the out-of-moves window
	// waits for the player.
	void Update()
	{
		GameEngine engine = GameEngine.GetInstance();
		if(!engine.GameTimePlaying() || engine.IsGamePause() || MessageWindow.GetInstance().IsOutMovesWindowShow())
			return;
		if(GoalReached())
		{
			engine.GameVictoryPending();
		}
		else if(StageManager.GetInstance().StageMoves <= 0)
		{
			engine.GameLosePending();
		}
	}
	
	// The score reaches the target in a score stage, the boss has no life left in a boss stage, and
	// the goal percent reaches 100 in the others.
	private bool GoalReached()
	{
		StageManager sm = StageManager.GetInstance();
		switch(sm.StageMode)
		{
		case StageManager.STAGE_MODE_SCORE:
			return _score >= sm.TargetScore;
		case StageManager.STAGE_MODE_BOSS:
			return sm.GetBossLifePercent() <= 0;
		default:
			return _score >= 100;
		}
	}
	
	// The stage-pass panel leaves with the game view (its Home button opens the map).
	void OnDisable()
	{
		StagePassPanel.GetInstance().transform.localPosition = new Vector3(1136.0f, -1136.0f, 0.0f);
	}
	
	public int Score
	{
		get { return _score; }
		set
		{
			_score = value;
			_scoreLabel.text = _score.ToString();
		}
	}
	
	public void AddScore(int points)
	{
		UpdateScoreTo(_score + points);
	}
	
	public void UpdateScoreTo(int score)
	{
		Score = score;
		GameTopBannerView.GetInstance().UpdateStars(0);
		GameTopBannerView.GetInstance().UpdateTargetObj();
	}
	
	// The board reached its goal (after the bonus moves): the stage is won as the battle's victory
	// wins it (the next stage unlocked, the stars kept), the board closes and the stage-pass panel
	// comes in. A battle already won (no enemy left, none to come) has ended the stage: nothing more
	// is done.
	public void StageVictory()
	{
		if(BattleStageManager.GetInstance().NoMoreEnemy() && BattleEngine.GetInstance().GetFirstEnemy() == null)
			return;
		GameEngine.GetInstance().GamePause();
		UserManager user = UserManager.GetInstance();
		StageManager.HighestStage = user.RealStage;
		StageManager.SetStageLocked(user.RealStage + 1, false, user.StageMode);
		GameEngine.GetInstance().GameDestroy();
		StagePassPanel panel = StagePassPanel.GetInstance();
		panel.PanelPreload();
		StageManager.SetStageStars(user.RealStage, GameTopBannerView.GetInstance().GetStageStars(), user.StageMode);
		iTween.MoveTo(panel.gameObject, iTween.Hash("position", new Vector3(0.0f, 0.0f, 0.0f), "time", 0.3f, "islocal", true,
			"onComplete", "PanelLoaded", "onCompleteTarget", panel.gameObject));
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_BATTLE_STAGE_VICTORY, 100, 4);
	}
	
	// The board ran out of moves: the out-of-moves window offers to play on, and the battle waits for
	// the answer. While the game is paused (the battle won, the base fallen, a new enemy's card) nothing
	// is done; once play goes on, no moves left are seen again.
	public void StageLose()
	{
		if(GameEngine.GetInstance().IsGamePause())
			return;
		GameEngine.GetInstance().GamePause();
		MessageWindow.GetInstance().ShowOutMovesWindow();
	}
}
