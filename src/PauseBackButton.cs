using UnityEngine;

/// <summary>
/// Leaves a paused game: it plays the click sound, tears down the game, closes the pause window,
/// requests an interstitial ad and switches to view 1.
/// </summary>
public class PauseBackButton : MonoBehaviour 
{
    void OnClick()
    {
        MusicManager.GetInstance().PlayButtonClickSound();

        GameEngine.GetInstance().GameDestroy();

        MessageWindow.GetInstance().ClosePauseWindow();

        AdBannerManager.GetInstance().ShowInterstitialAD();

        UIManager.GetInstance().ShowView(1);
    }

}
