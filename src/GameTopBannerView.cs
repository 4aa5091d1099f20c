using UnityEngine;

// Summary: The banner above the board: moves left, stars, the stage goal and its progress, the
// gather slots, and the boss (whose anchor the boss bullets start from).
public class GameTopBannerView : MonoBehaviour
{
	public UILabel _movesLabel;
	
	public UISprite _star1;
	public UISprite _star2;
	public UISprite _star3;
	
	// Goal progress of the modes without gather slots, e.g. "12/20" or the boss life "85%".
	public UILabel _targetLabel;
	
	public UISprite _gatherSprite1;
	public UISprite _gatherSprite2;
	public UISprite _gatherSprite3;
	public UISprite _gatherSprite4;
	public UILabel _gatherLabel1;
	public UILabel _gatherLabel2;
	public UILabel _gatherLabel3;
	public UILabel _gatherLabel4;
	
	public UISprite _bossSprite;
	public GameObject bossCubeTargetAnchor;
	
	private const float EFFECT_TIME = 0.3f;
	
	private static GameTopBannerView _instance;
	
	private Vector3 _gatherSpriteScale;
	
	public static GameTopBannerView GetInstance()
	{
		return _instance;
	}
	
	// Use this for initialization
	void Start()
	{
		_instance = this;
		_gatherSpriteScale = _gatherSprite1.transform.localScale;
	}
	
	public void ShowWindow()
	{
		gameObject.SetActive(true);
		UpdateMoves();
		UpdateStars(0);
		UpdateTargetObj();
	}
	
	public void HideWindow()
	{
		gameObject.SetActive(false);
	}
	
	public void UpdateMoves()
	{
		_movesLabel.text = StageManager.GetInstance().StageMoves.ToString();
	}
	
	// Stars of the current score plus extraScore: one at a third of the target score, two at two
	// thirds, three at the target.
	private int StarsForScore(int score)
	{
		int target = StageManager.GetInstance().TargetScore;
		if(score >= target)
		{
			return 3;
		}
		if(score * 3 >= target * 2)
		{
			return 2;
		}
		if(score * 3 >= target)
		{
			return 1;
		}
		return 0;
	}
	
	public void UpdateStars(int extraScore)
	{
		int stars = StarsForScore(GameView.GetInstance().Score + extraScore);
		UISprite[] sprites = new UISprite[]{ _star1, _star2, _star3 };
		for(int i = 0; i < 3; i++)
		{
			// Lit stars are white, the others grey, as on the stage pass panel.
			if(i < stars)
			{
				sprites[i].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
			else
			{
				sprites[i].color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
			}
		}
	}
	
	public int GetStageStars()
	{
		return StarsForScore(GameView.GetInstance().Score);
	}
	
	public void UpdateTargetObj()
	{
		StageManager sm = StageManager.GetInstance();
		UISprite[] sprites = new UISprite[]{ _gatherSprite1, _gatherSprite2, _gatherSprite3, _gatherSprite4 };
		UILabel[] labels = new UILabel[]{ _gatherLabel1, _gatherLabel2, _gatherLabel3, _gatherLabel4 };
		for(int i = 1; i <= 4; i++)
		{
			// The enabled flags are only set when a gather stage loads, so the mode is checked too.
			bool shown = sm.StageMode == StageManager.STAGE_MODE_GATHER && sm.GatherTargetEnable(i);
			sprites[i - 1].gameObject.SetActive(shown);
			labels[i - 1].gameObject.SetActive(shown);
			if(shown)
			{
				sprites[i - 1].spriteName = GetGatherSprite(sm.GetGatherType(i));
				labels[i - 1].text = sm.GetGatherNum(i) + "/" + sm.GetGatherTarget(i);
			}
		}
		
		_bossSprite.gameObject.SetActive(sm.StageMode == StageManager.STAGE_MODE_BOSS);
		switch(sm.StageMode)
		{
		case StageManager.STAGE_MODE_SCORE:
			_targetLabel.text = GameView.GetInstance().Score + "/" + sm.TargetScore;
			break;
		case StageManager.STAGE_MODE_MUD_CLEAR:
			_targetLabel.text = (sm.GetTargetMud() - sm.GetMudNum()) + "/" + sm.GetTargetMud();
			break;
		case StageManager.STAGE_MODE_DIAMOND:
			_targetLabel.text = sm.DiamondNum + "/" + sm.TargetDiamondNum;
			break;
		case StageManager.STAGE_MODE_MUSHROOM:
			_targetLabel.text = (sm.TargetMushroomNum - sm.GetCurrentMushroomNum()) + "/" + sm.TargetMushroomNum;
			break;
		case StageManager.STAGE_MODE_RESCUE:
		case StageManager.STAGE_MODE_RESCUE_FROM_MUD:
			_targetLabel.text = sm.RescueNum + "/" + sm.TargetRescueNum;
			break;
		case StageManager.STAGE_MODE_ENEMY:
			_targetLabel.text = (sm.TargetEnemyNum - sm.EnemyNum) + "/" + sm.TargetEnemyNum;
			break;
		case StageManager.STAGE_MODE_COLOR_SQE:
			_targetLabel.text = sm.ColorSeqCount + "/" + sm.TargetColorSeqCount;
			break;
		case StageManager.STAGE_MODE_EGG:
			_targetLabel.text = sm.EggNum + "/" + sm.EggTarget;
			break;
		case StageManager.STAGE_MODE_FLOWER:
			_targetLabel.text = sm.FlowerNum + "/" + sm.FlowerTarget;
			break;
		case StageManager.STAGE_MODE_PIG:
			_targetLabel.text = sm.PigNum + "/" + sm.PigTarget;
			break;
		case StageManager.STAGE_MODE_BOSS:
			_targetLabel.text = sm.GetBossLifePercent() + "%";
			break;
		default:
			_targetLabel.text = "";
			break;
		}
	}
	
	// The gather slot's sprite grows and shrinks back.
	public void ShowGatherEffect(int gatherIndex)
	{
		UISprite[] sprites = new UISprite[]{ _gatherSprite1, _gatherSprite2, _gatherSprite3, _gatherSprite4 };
		sprites[gatherIndex - 1].transform.localScale = _gatherSpriteScale * 1.3f;
		iTween.ScaleTo(sprites[gatherIndex - 1].gameObject, iTween.Hash("scale", _gatherSpriteScale, "time", EFFECT_TIME));
	}
	
	// The boss flashes red.
	public void ShowBossHitEffect()
	{
		_bossSprite.color = new Color(1.0f, 0.3f, 0.3f, 1.0f);
		iTween.ColorTo(_bossSprite.gameObject, iTween.Hash("color", new Color(1.0f, 1.0f, 1.0f, 1.0f), "time", EFFECT_TIME));
	}
	
	// Sprite of a gather type: the cube sprite for cube types, else the sprite of the item.
	public string GetGatherSprite(int type)
	{
		switch(type)
		{
		case 8:
			return "CubeMushroom";
		case 10:
			return "FruitBgMud1";
		default:
			return "Cube" + type;
		}
	}
}
