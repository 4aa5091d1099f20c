/*
 * On click, plays the click sound and starts the in-app purchase chosen by packageIndex. If a
 * purchase is still in progress, it shows a warning instead.
 */
using UnityEngine;

public class PurchaseRubyButton : MonoBehaviour {

	/// <summary>
	/// Values 1 to 6 select a package; 0 or any other value makes a click play only the sound, or
	/// the warning.
	/// </summary>
	public int					packageIndex = 0;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
		MusicManager.GetInstance().PlayButtonClickSound();
		
		// Blocks a new request while IAPConnection reports an earlier one still in progress.
		if(IAPConnection.GetInstance().Purchasing){
			MessageWindow.GetInstance().ShowWarning("Processing previous request. Please wait!");
			return;
		}
		
		switch(packageIndex){
		case 1:
			IAPConnection.GetInstance().BuyDiamondPackage1();
			break;
		case 2:
			IAPConnection.GetInstance().BuyDiamondPackage2();
			break;	
		case 3:
			IAPConnection.GetInstance().BuyDiamondPackage3();
			break;
		case 4:
			IAPConnection.GetInstance().BuyDiamondPackage4();
			break;
		case 5:
			IAPConnection.GetInstance().BuyDiamondPackage5();
			break;
		case 6:
			IAPConnection.GetInstance().BuyDiamondPackage6();
			break;
		}
	}
}
