using UnityEngine;

public class HeroRoomCloseButton : MonoBehaviour {
		
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick(){
		MusicManager.GetInstance().PlayButtonClickSound();
		
		// Closes the hero room window.
		MessageWindow.GetInstance().CloseHeroRoomWindow();
	}
}
