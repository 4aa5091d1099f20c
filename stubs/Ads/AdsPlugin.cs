// Stands in for the ads plug-in (banner and interstitial ads) behind the game's AdBannerManager.
// It shows nothing and says so on the console.
using UnityEngine;

public static class AdsPlugin
{
	public static void ShowInterstitial()
	{
		Debug.Log("Ads stand-in: interstitial (nothing shown)");
	}

	public static void DisableAds()
	{
		Debug.Log("Ads stand-in: ads disabled (nothing shown)");
	}
}
