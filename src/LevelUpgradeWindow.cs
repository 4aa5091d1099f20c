/*
 * On start, fills the level-up panel with the new level, the base HP and the ruby reward read from
 * ExpManager and CDArmyUpgradeManager. It then tells ExpManager that the panel has been shown.
 */
using UnityEngine;

public class LevelUpgradeWindow : MonoBehaviour
{
    public UILabel _greetingLabel;
    public UILabel _baseHpLebel;
    public UILabel _hpLabel;
    public UILabel _rewardRubyLabel;
    public UILabel _rubyLabel;

    // Use this for initialization
    void Start()
    {
        _greetingLabel.text = "Congratulations\nYou have upgrade to level " + ExpManager.GetInstance().GetCurrentLevel() + "!";
        _baseHpLebel.text = "Your base HP is " + CDArmyUpgradeManager.GetInstance().GetBaseHPAmount() + " now!";
        _hpLabel.text = "HP = " + CDArmyUpgradeManager.GetInstance().GetBaseHPAmount();
        _rewardRubyLabel.text = "Reward " + ExpManager.GetInstance().GetLevelReward() + " rubies!";
        _rubyLabel.text = "+" + ExpManager.GetInstance().GetLevelReward();
        
        // Runs only after every label has been filled from the current values.
        ExpManager.GetInstance().NotifyDisplayedUserInterface();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
