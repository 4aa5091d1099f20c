/*
 * Starts a stage when clicked, if enough lives are left. OnClick compares the current lives with
 * the stage's life cost. When lives are short it opens the purchase-life window. Otherwise it
 * spends the lives, resets the stage data, switches to the game view and sets up the battle stage.
 * Start registers the static instance.
 */
using UnityEngine;

public class PlayGameButton : MonoBehaviour {

  const float FLY_UP_TWEEN_TIME = 1.1f;

  static PlayGameButton _instance;

  public UISprite _lifeHeartBulletSprite;
  public GameObject _lifeHeartStartObj;

  Vector3 _lifeHeartOrigPos;
  bool _lifeHeartFlying;

  public static PlayGameButton GetInstance() {
    return _instance;
  }

  public bool LifeHeartFlying {
    set {
      _lifeHeartFlying = value;
    }
  }

  // Use this for initialization
  void Start() {
    _instance = this;
  }
  
  // Update is called once per frame
  void Update() {
  
  }

  void OnClick() {
    MusicManager.GetInstance().PlayButtonClickSound();
    // When lives are below the cost, none are spent and the purchase window is shown instead.
    if (LifeManager.GetInstance().CurrentLives < StageDescPanel.GetInstance().LifeCost) {
      MessageWindow.GetInstance().PurchaseLife();
      return;
    }
    LifeManager.GetInstance().UseLife(StageDescPanel.GetInstance().LifeCost);
    UnityEngine.Debug.Log("PlayGameButton  OnClick  stage=" + UserManager.GetInstance().Stage + "  sub Stage=" + UserManager.GetInstance().SubStage);

    // Three sub-stages are counted per stage. For example, Stage 2 and SubStage 1 give (2-1)*3+1 =
    // 4.
    StageManager.GetInstance().ReInitStageData((UserManager.GetInstance().Stage - 1) * 3 + UserManager.GetInstance().SubStage);
    UIManager.GetInstance().ShowView(UIViewIndex.GAME_STAGE);
    BattleStageManager.GetInstance().InitStageData(UserManager.GetInstance().RealStage);
  }
}
