using UnityEngine;

/// <summary>
/// The game's side of the ads plug-in. No ad is shown once UserManager.AdDisabled is set (any purchase sets it).
/// </summary>
public class AdBannerManager : MonoBehaviour {

	private static AdBannerManager _instance;

	// Use this for initialization
	void Start () {
		_instance = this;
	}

	public static AdBannerManager GetInstance(){
		return _instance;
	}

	public void ShowInterstitialAD(){
		if(UserManager.GetInstance().AdDisabled){
			Debug.Log("AdBannerManager  ShowInterstitialAD  ads disabled");
			return;
		}
		AdsPlugin.ShowInterstitial();
	}

	public void DisableAd(){
		AdsPlugin.DisableAds();
	}
}
