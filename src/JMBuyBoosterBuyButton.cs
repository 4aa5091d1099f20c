/*
 * Plays the click sound and hands the purchase to the linked buy-booster window.
 */
using UnityEngine;
public class JMBuyBoosterBuyButton : MonoBehaviour
{
	public JMBuyBoosterWindow bWindow;

	private void Start()
	{
	}

	private void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		this.bWindow.NotifyBuyButtonClicked();
	}
}
