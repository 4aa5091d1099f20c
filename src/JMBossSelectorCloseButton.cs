/*
 * Plays the click sound and closes the boss selector window.
 */
using UnityEngine;
public class JMBossSelectorCloseButton : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance().CloseBossSelectorWindow();
	}
}
