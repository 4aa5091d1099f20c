/*
 * Runs the stage-clear results in three steps. PanelPreload greys the stars, saves the score and
 * resets the reward. PanelLoaded flags a record and starts the first star's scale-in effect. Each
 * StageStarScaleFinish call then lights the current star, launches coin bullets for stars not
 * earned before, and starts the next earned star. Bullets report through AddRewardCoins, whose
 * total Update writes to the label each frame. The next button appears once no bullets remain, or
 * at once when none will be sent.
 */
using UnityEngine;

public class StagePassPanel : MonoBehaviour {
	
	/// <summary>
	/// Set in Start; GetInstance returns null before then.
	/// </summary>
	private static StagePassPanel _instance;
	
	public UISprite _star1;
	public UISprite _star2;
	public UISprite _star3;
	
	public UILabel	_stageScoreLabel;
	public UILabel	_highScoreLabel;
	public UISprite	_newRecordSprite;
	public UISprite _nextStageButton;
	public UILabel	_newRecordLabel;
	
	public UILabel	_rewardLabel;
	public UISprite _rewardCoinSprite;
	
	/// <summary>
	/// Coins added by arriving bullets since the last PanelPreload.
	/// </summary>
	private int rewardCount = 0;
	public GameObject _coinsRewardPrefab;
	public GameObject stageUnlockParticlePrefab;
	/// <summary>
	/// Which star, 1 to 3, the next StageStarScaleFinish call lights.
	/// </summary>
	private int starIndex = 0;
	private int prevStars = 0;
	
	// Use this for initialization
	void Start () {
		_instance = this;
	}
	
	/// <summary>
	/// Shows the next button only when no child named coinsRBullet is found, the name every bullet
	/// gets at spawn.
	/// </summary>
	public void AddRewardCoins(int c){
		rewardCount += c;
		if(transform.FindChild("coinsRBullet") == null){
			_nextStageButton.gameObject.active = true;
		}
	}
	
	void Update () {
		_rewardLabel.text = rewardCount.ToString();
		
	}
	public void PanelPreload(){
		_star1.color = new Color(0.40f,0.40f,0.40f,1.0f);
		_star2.color = new Color(0.40f,0.40f,0.40f,1.0f);
		_star3.color = new Color(0.40f,0.40f,0.40f,1.0f);
		// The stars of earlier plays, read before this play's stars are saved: only new ones pay.
		prevStars = StageManager.StageStars(UserManager.GetInstance().RealStage, UserManager.GetInstance().StageMode);
		StageManager.SetStageScore(UserManager.GetInstance().Stage,GameView.GetInstance().Score);
		// Reads the stored score back after saving it, shown with a percent sign.
		_highScoreLabel.text = StageManager.StageScore(UserManager.GetInstance().Stage).ToString()+"%";
		_newRecordSprite.alpha = 0;
		_stageScoreLabel.text = GameView.GetInstance().Score.ToString()+"%";
		// In the boss mode next is available at once because no coin rewards are spawned there.
		if(StageManager.GetInstance().StageMode == StageManager.STAGE_MODE_BOSS){
			_nextStageButton.gameObject.active = true;
		}else{
			_nextStageButton.gameObject.active = false;
		}
		rewardCount = 0;
	}
	
	public void PanelLoaded(){
		// A record is flagged when this play's score equals the stored score read back after
		// PanelPreload saved it.
		if(GameView.GetInstance().Score == StageManager.StageScore(UserManager.GetInstance().Stage)){
			_newRecordSprite.alpha = 1;
		}
		
		// Coins go out for star n only when prevStars is below n. If this play earned no more
		// stars than before, no bullet spawns and AddRewardCoins could never show the button, so
		// it is shown here.
		if(GameTopBannerView.GetInstance().GetStageStars()<=prevStars){
			_nextStageButton.gameObject.active = true;
		}
		MapPanel.GetInstance().UpdateStageStatus(UserManager.GetInstance().Stage);
		MapPanel.GetInstance().UpdateStageStatus(UserManager.GetInstance().Stage+1);
		starIndex = 1;
		// With no stars, no scale-in effect starts and starIndex stays 1.
		if(GameTopBannerView.GetInstance().GetStageStars()<1){
			return;
		}
		GameObject starScaleObj = (GameObject)Instantiate(GameEngine.GetInstance().starScaleInPrefab);
		starScaleObj.transform.parent = _star1.transform.parent;
		starScaleObj.transform.localScale = new Vector3(1,1,1);
		StarScaleInEffect	starScaleEffect = starScaleObj.GetComponent(typeof(StarScaleInEffect)) as StarScaleInEffect;
		starScaleEffect.TargetScale = _star1.transform.localScale;
		// The effect sits 0.1 in front of the star on z.
		starScaleObj.transform.localPosition = new Vector3(_star1.transform.localPosition.x,_star1.transform.localPosition.y,_star1.transform.localPosition.z-0.1f);
		
		
	}
	
	public void StageStarScaleFinish(){
		switch(starIndex){
		case 1:
			_star1.spriteName = "star";
			_star1.color = new Color(1.0f,1.0f,1.0f,1.0f);
			// Star 1 sends five bullets, star 2 ten and star 3 twenty, each one frame later than
			// the last. With prevStars 1 and three stars earned, stars 2 and 3 send 30 bullets.
			if(StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_BOSS && prevStars<1){
				for(int i=0;i<5;i++){
					GameObject coinsObj = (GameObject)Instantiate(_coinsRewardPrefab);
					coinsObj.transform.parent = transform;
					coinsObj.transform.localPosition = _star1.transform.localPosition;
					coinsObj.name = "coinsRBullet";
					JMRewardCoinsBullet _bullet = coinsObj.GetComponent(typeof(JMRewardCoinsBullet)) as JMRewardCoinsBullet;
					_bullet.SetDelayFrames(i+1);
					_bullet.SetTargetObj(_rewardCoinSprite.gameObject);
				}
			}
			// A single earned star ends the sequence here, without advancing starIndex.
			if(GameTopBannerView.GetInstance().GetStageStars()<2){
				return;
			}
			GameObject starScaleObj = (GameObject)Instantiate(GameEngine.GetInstance().starScaleInPrefab);
			starScaleObj.transform.parent = _star2.transform.parent;
			starScaleObj.transform.localScale = new Vector3(1,1,1);
			StarScaleInEffect	starScaleEffect = starScaleObj.GetComponent(typeof(StarScaleInEffect)) as StarScaleInEffect;
			starScaleEffect.TargetScale = _star2.transform.localScale;
			starScaleObj.transform.localPosition = new Vector3(_star2.transform.localPosition.x,_star2.transform.localPosition.y,_star2.transform.localPosition.z-0.1f);
			// Advances so the next call lights star 2.
			starIndex++;
		break;
		case 2:
			_star2.spriteName = "star";
			_star2.color = new Color(1.0f,1.0f,1.0f,1.0f);
			if(StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_BOSS && prevStars<2){
				for(int i=0;i<10;i++){
					GameObject coinsObj = (GameObject)Instantiate(_coinsRewardPrefab);
					coinsObj.transform.parent = transform;
					coinsObj.transform.localPosition = _star2.transform.localPosition;
					coinsObj.name = "coinsRBullet";
					JMRewardCoinsBullet _bullet = coinsObj.GetComponent(typeof(JMRewardCoinsBullet)) as JMRewardCoinsBullet;
					_bullet.SetDelayFrames(i+1);
					_bullet.SetTargetObj(_rewardCoinSprite.gameObject);
				}
			}
			if(GameTopBannerView.GetInstance().GetStageStars()<3){
				return;
			}
			GameObject starScaleObj1 = (GameObject)Instantiate(GameEngine.GetInstance().starScaleInPrefab);
			starScaleObj1.transform.parent = _star3.transform.parent;
			starScaleObj1.transform.localScale = new Vector3(1,1,1);
			StarScaleInEffect	starScaleEffect1 = starScaleObj1.GetComponent(typeof(StarScaleInEffect)) as StarScaleInEffect;
			
			starScaleEffect1.TargetScale = _star3.transform.localScale;
			starScaleObj1.transform.localPosition = new Vector3(_star3.transform.localPosition.x,_star3.transform.localPosition.y,_star3.transform.localPosition.z-0.1f);
			starIndex++;
		break;
		case 3:
			_star3.spriteName = "star";
			_star3.color = new Color(1.0f,1.0f,1.0f,1.0f);
			// Star 3 is the last, so no further effect starts after it.
			if(StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_BOSS && prevStars<3){
				for(int i=0;i<20;i++){
					GameObject coinsObj = (GameObject)Instantiate(_coinsRewardPrefab);
					coinsObj.transform.parent = transform;
					coinsObj.transform.localPosition = _star3.transform.localPosition;
					coinsObj.name = "coinsRBullet";
					JMRewardCoinsBullet _bullet = coinsObj.GetComponent(typeof(JMRewardCoinsBullet)) as JMRewardCoinsBullet;
					_bullet.SetDelayFrames(i+1);
					_bullet.SetTargetObj(_rewardCoinSprite.gameObject);
				}
			}
		break;
		}
	}
	
	public static StagePassPanel GetInstance(){
		return _instance;
	}
}
