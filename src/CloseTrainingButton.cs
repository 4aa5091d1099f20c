/*
 * Keeps the training window's close button gray with a ten-second countdown, then enables it; a
 * click after that closes the first training window, resumes the game and starts the battle view
 * move.
 */
using UnityEngine;
using System;

public class CloseTrainingButton : MonoBehaviour {
	public const int READING_TIME = 10;
	
	private	bool _enablFlag;
	private DateTime startTime;
	private UILabel _buttonTextLabel;
	private UISprite _buttonSprite;
	
	// Use this for initialization
	void Start () {
		_buttonSprite = (UISprite)GetComponent(typeof(UISprite));
		_buttonTextLabel = (UILabel)transform.parent.FindChild("Label").GetComponent(typeof(UILabel));
		_buttonTextLabel.text = READING_TIME + "";
		startTime = DateTime.Now;
		_enablFlag = false;
		_buttonSprite.color = new Color(0.4f, 0.4f, 0.4f, 1);
	}
	
	// Update is called once per frame
	void Update () {
		if (!_enablFlag) {
			DateTime now = DateTime.Now;
			// Wall-clock time is used, so the countdown runs even while the game's time scale is
			// paused. Example: 3.7 seconds elapsed shows 7, and the label shows 0 at exactly 10
			// before switching to Got it.
			double diff = now.Subtract(startTime).TotalSeconds;
			if( diff > READING_TIME) {
				_enablFlag = true;
				_buttonSprite.color = new Color(1, 1, 1, 1);
				_buttonTextLabel.text = "Got it";
			} else {
				int digit = (int)diff;
         		_buttonTextLabel.text = (READING_TIME-digit)+"";
			}
		}	
	}
		
	void OnClick() {
		if (!_enablFlag) {
			return;
		}
		MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance().CloseTraining1Window();
		
		GameEngine.GetInstance().GameResume();
		GameEngine.GetInstance().StartupViewWindowMove(); // 战斗窗口上移		
	}
	
	void OnPress(bool pressed)
	{
		// Presses are ignored until enabled, so the gray waiting tint stays.
		if (!_enablFlag) {
			return;
		}
		
		if(pressed)
		{
			_buttonSprite.color = new Color(0.4f, 0.4f, 0.4f, 1);
		} else {
			_buttonSprite.color = new Color(1, 1, 1, 1);
		}
	}		
}
