/*
 * Plays the click sound and opens the diamond purchase flow.
 */
using UnityEngine;
public class JMPurchaseDiamondButton : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance().PurchaseDiamonds();
	}
}
