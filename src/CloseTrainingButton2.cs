/*
 * Grays out the second training window's close button for ten seconds with a countdown, then
 * enables it; a click after that closes the second training window, resumes the game and starts
 * the battle view move.
 */
using UnityEngine;
using System;

public class CloseTrainingButton2 : MonoBehaviour {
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
			// DateTime.Now ignores Unity's time scale, so the countdown keeps going during the
			// pause. Example: 6.2 seconds elapsed shows 4; only more than 10 seconds switches the
			// label to Got it.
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
		MessageWindow.GetInstance().CloseTraining2Window();
		
		GameEngine.GetInstance().GameResume();
		GameEngine.GetInstance().StartupViewWindowMove(); // 战斗窗口上移		
	}
	
	void OnPress(bool pressed)
	{
		// Before enabling, press events must not replace the gray disabled tint.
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
