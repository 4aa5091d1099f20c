using UnityEngine;

public class AddCoinsButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Starts the diamond purchase directly, with no confirmation dialog or click sound.
	/// </summary>
	void OnClick(){
		MessageWindow.GetInstance().PurchaseDiamonds();
	}
}
