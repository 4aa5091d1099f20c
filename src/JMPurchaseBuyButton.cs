/*
 * Plays the click sound and forwards the buy click to the linked purchase window.
 */
using UnityEngine;
public class JMPurchaseBuyButton : MonoBehaviour
{
	public JMPurchaseWindow purchaseWindow;

	private void Start()
	{
	}

	private void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		this.purchaseWindow.NotifyBuyButtonClicked();
	}
}
