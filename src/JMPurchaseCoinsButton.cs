/*
 * A click only plays the button sound; nothing else happens.
 */
using UnityEngine;
public class JMPurchaseCoinsButton : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
	}
}
