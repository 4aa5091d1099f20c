/*
 * Plays the click sound and closes both the first-purchase splash and the Christmas purchase
 * splash windows.
 */
using UnityEngine;
public class JMFirstPurchaseSplashCloseButton : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance().CloseFirstPurchaseSplashWindow();
		MessageWindow.GetInstance().CloseChristmasPurchaseSplashWindow();
	}
}
