using UnityEngine;

public class OfferWallButtonClickScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// NGUI sends OnClick here; the click sound plays before the offer wall opens.
	/// </summary>
	void OnClick(){
		MusicManager.GetInstance().PlayButtonClickSound();
		MyTapjoyPlugin.ShowOffers();
	}
}
