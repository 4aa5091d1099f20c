using UnityEngine;

public class PurchaseLifeClose : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Plays the click sound before asking the message window to close the life purchase panel.
	/// </summary>
	void OnClick(){
		MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance().PurchaseLifeClose();
	}
}
