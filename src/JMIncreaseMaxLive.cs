/*
 * Starts the life package purchase, but only when no earlier IAP request is still in progress.
 */
using UnityEngine;
public class JMIncreaseMaxLive : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		// While Purchasing is set, a warning is shown instead, so a second request is not started.
		if (IAPConnection.GetInstance().Purchasing)
		{
			MessageWindow.GetInstance().ShowWarning("Processing previous request. Please wait!");
			return;
		}
		IAPConnection.GetInstance().BuyLifePackage();
	}
}
