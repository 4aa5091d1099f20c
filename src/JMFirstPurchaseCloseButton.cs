/*
 * Plays the click sound and closes the first-purchase window.
 */
using UnityEngine;
public class JMFirstPurchaseCloseButton : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance().CloseFirstPurchaseWindow();
	}
}
