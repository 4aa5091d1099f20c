using UnityEngine;

public class StoreRemoveIADButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnClick() {
		// Does nothing while a purchase is in progress.
		if(IAPConnection.GetInstance().Purchasing){
			return ;
		}
	}
}
