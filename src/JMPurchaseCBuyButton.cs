/*
 * Plays the click sound and forwards the buy click to the linked coins purchase window.
 */
using UnityEngine;
public class JMPurchaseCBuyButton : MonoBehaviour
{
	public JMPurchaseCoinsWindow purchaseWindow;

	private void Start()
	{
	}

	private void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		this.purchaseWindow.NotifyBuyButtonClicked();
	}
}
