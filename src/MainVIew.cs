/*
 * Animates a stage view in and out and updates the upgrade badges. ShowStageView moves the view to
 * the origin and grows it from 0.01 to full scale. The tween callback then opens the leaderboard
 * window. HideStageView refreshes the badges, closes that window, slides the view to x 800 and
 * afterwards parks it farther away. The shown flag changes as soon as either call starts, not when
 * its tween ends. UpdateUpgradeWarning counts heroes and armies that are unlocked and affordable.
 */
using UnityEngine;

public class MainView : MonoBehaviour {

  /// <summary>
  /// The hide tween ends at this local x; the completion callback then moves the view farther off.
  /// </summary>
  const int HIDE_OFFSET_X = 800;

  static MainView _instance;

  public GameObject heroUpgradeObj;
  public UILabel heroUpgradeNumLabel;
  public GameObject armyUpgradeObj;
  public UILabel armyUpgradeNumLabel;
  public GameObject stageViewObj;
  /// <summary>
  /// Read through IsStageViewShow; it is true from the start of ShowStageView until HideStageView
  /// is called.
  /// </summary>
  private bool stageViewShow = false;
  private float tweenTime = 0.4f;

  public static MainView GetInstance() {
    return _instance;
  }

  // Use this for initialization
  void Start() {
    _instance = this;
  }

  // Update is called once per frame
  void Update() {

  }

  public void ShowStageView() {
    stageViewShow = true;
    // Only x and y are reset; the existing z keeps the view's depth.
    stageViewObj.transform.localPosition = new Vector3(0, 0, stageViewObj.transform.localPosition.z);
    stageViewObj.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
    // iTween finds the completion method by its name on the object given as onCompleteTarget, so
    // renaming ShowStageViewTweenComplete stops the callback from running.
    iTween.ScaleTo(stageViewObj.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1),
        "time", tweenTime, "islocal", true, "easetype", iTween.EaseType.easeOutBack, "onComplete", "ShowStageViewTweenComplete", "onCompleteTarget", gameObject));
  }

  void ShowStageViewTweenComplete() {
    FacebookLeaderboardPannel.GetInstance().ShowWindow(false, false, 0);
  }

  public void HideStageView() {
    stageViewShow = false;
    UpdateUpgradeWarning();
    FacebookLeaderboardPannel.GetInstance().HideWindow();
    iTween.MoveTo(stageViewObj.gameObject, iTween.Hash("position", new Vector3(HIDE_OFFSET_X, 0, stageViewObj.transform.localPosition.z),
        "time", tweenTime, "islocal", true, "onComplete", "HideStageViewTweenComplete", "onCompleteTarget", gameObject));
  }

  void HideStageViewTweenComplete() {
    // After the slide, the view is moved to a position farther away so it stays out of sight.
    stageViewObj.transform.localPosition = new Vector3(1136, -1136, stageViewObj.transform.localPosition.z);
  }

  public bool IsStageViewShow() {
    return stageViewShow;
  }

  public void UpdateUpgradeWarning() {
    int unlockBtnNum = 0;
    // Covers ids 1 to 12 inclusive. For example, with 100 diamonds and two unlocked heroes costing
    // 50 and 150, the count is 1 and the badge shows "1".
    for (int i = 1; i <= 12; i++) {
      if (CDPlayerHeroManager.GetInstance().IsHeroUnlocked(i) &&
          CDPlayerHeroManager.GetInstance().GetHeroUpgradeCost(i) <= UserManager.GetInstance().Diamonds) {
        unlockBtnNum++;
      }
    }
    if (unlockBtnNum > 0) {
      // The badge is shown only when the count is above zero; otherwise it is deactivated and its
      // label is left unchanged.
      heroUpgradeObj.active = true;
      heroUpgradeNumLabel.text = unlockBtnNum.ToString();
    } else {
      heroUpgradeObj.active = false;
    }

    unlockBtnNum = 0;
    // This is the same 1 to 12 range as the hero loop, written as i < 13.
    for (int i = 1; i < 13; i++) {
      if (CDArmyUpgradeManager.GetInstance().IsArmyUnlocked(i) &&
          CDArmyUpgradeManager.GetInstance().GetUpgradeCost(i) <= UserManager.GetInstance().Diamonds) {
        unlockBtnNum++;
      }
    }
    if (unlockBtnNum > 0) {
      armyUpgradeObj.active = true;
      armyUpgradeNumLabel.text = unlockBtnNum.ToString();
    } else {
      armyUpgradeObj.active = false;
    }
  }
}
