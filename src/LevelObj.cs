/*
 * Every frame, copies the level, the current/target experience text and the progress bar fill from
 * ExpManager.
 */
using UnityEngine;

public class LevelObj : MonoBehaviour
{
    public UILabel      _levelLabel;
    public UILabel      _expLabel;
    
    public UISprite     _lvFillSprite;

    // Use this for initialization
    private void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        _levelLabel.text = "Lv." + ExpManager.GetInstance().GetCurrentLevel();
        _expLabel.text = ExpManager.GetInstance().GetCurrentExp() + "/" + ExpManager.GetInstance().GetTargetExp();
        
        // UISprite fillAmount runs from 0 to 1, so ExpManager must return a fraction of the way to
        // the next level.
        _lvFillSprite.fillAmount = ExpManager.GetInstance().GetLevelFillAmount();
    }
}
