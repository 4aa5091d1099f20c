/*
 * Plays the button click sound, then closes the bonus flash window through the message window.
 */
using UnityEngine;
public class JMBonusFlashCloseButton : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance().CloseBonusFlashWindow();
	}
}
