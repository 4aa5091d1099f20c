using UnityEngine;

public class LevelUpgradeCloseButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
		MusicManager.GetInstance().PlayButtonClickSound();
		
        // The reward is granted on close, so it is read from the manager after the window is gone
        // and counted once per click.
        MessageWindow.GetInstance().CloseNewLevelWindow();
		UserManager.GetInstance().AddDiamonds(ExpManager.GetInstance().GetLevelReward());
    }
}
