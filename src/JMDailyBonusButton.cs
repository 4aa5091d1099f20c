/*
 * Plays the click sound and opens the daily bonus window.
 */
using UnityEngine;
public class JMDailyBonusButton : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance().ShowDailyBonusWindow();
	}
}
