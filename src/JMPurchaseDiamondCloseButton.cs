/*
 * Plays the click sound and calls PurchaseDiamondsClose on the message window.
 */
using UnityEngine;
public class JMPurchaseDiamondCloseButton : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance().PurchaseDiamondsClose();
	}
}
