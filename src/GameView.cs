using UnityEngine;

// Summary: The game stage view: keeps the stage score (points in score stages, goal percent in the
// others) and ends the board's side of a stage.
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
	
	public int Score
	{
		get { return _score; }
		set
		{
			_score = value;
			_scoreLabel.text = _score.ToString();
		}
	}
	
	public void AddScore(int s)
	{
		UpdateScoreTo(_score + s);
	}
	
	public void UpdateScoreTo(int s)
	{
		Score = s;
		GameTopBannerView.GetInstance().UpdateStars(0);
		GameTopBannerView.GetInstance().UpdateTargetObj();
	}
	
	// The board reached its goal (after the bonus moves): the stage ends with the victory window.
	// The board records no stars, so the reward is the minimum that the battle's victory gives.
	public void StageVictory()
	{
		GameEngine.GetInstance().GamePause();
		MessageWindow.GetInstance().ShowStageVictoryWindow(GameTopBannerView.GetInstance().GetStageStars(),
			CDEnemyManager.GetInstance().CurrentStageKilledEnemy, ExpManager.LEVEL_REWARD_MIN,
			CDEnemyManager.GetInstance().CurrentStageExp, UserManager.GetInstance().Stage, UserManager.GetInstance().SubStage);
		MusicManager.GetInstance().PlaySE(MusicManager.SE_CLIP_BATTLE_STAGE_VICTORY, 100, 4);
	}
	
	// The board ran out of moves: the out-of-moves window offers to play on.
	public void StageLose()
	{
		MessageWindow.GetInstance().ShowOutMovesWindow();
	}
}
