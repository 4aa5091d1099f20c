using UnityEngine;

/// <summary>
/// Restarts the current stage from the pause window. If lives are short, it opens the life purchase
/// window and stops. Otherwise it spends the life cost, tears down the game, reloads both stage
/// data sets for the real stage, preloads the description panel and shows the game stage view.
/// </summary>
public class PauseRestartButton : MonoBehaviour 
{
    void OnClick()
    {
        if (LifeManager.GetInstance().CurrentLives < StageDescPanel.GetInstance().LifeCost)
        {
            MessageWindow.GetInstance().PurchaseLife();
            return;
        }

        // Lives are charged before anything is torn down, and only after the check above has
        // passed.
        LifeManager.GetInstance().UseLife(StageDescPanel.GetInstance().LifeCost);

        MessageWindow.GetInstance().ClosePauseWindow();

        MusicManager.GetInstance().PlayButtonClickSound();

        AdBannerManager.GetInstance().ShowInterstitialAD();

        GameEngine.GetInstance().GameDestroy();

        StageManager.GetInstance().ReInitStageData(UserManager.GetInstance().RealStage);

        BattleStageManager.GetInstance().InitStageData(UserManager.GetInstance().RealStage);

        StageDescPanel.GetInstance().PanelPreload();

        UIManager.GetInstance().ShowView(UIViewIndex.GAME_STAGE);
    }
}
