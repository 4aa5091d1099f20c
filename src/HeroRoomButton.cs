using UnityEngine;

public class HeroRoomButton : MonoBehaviour {
		
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick(){
		MusicManager.GetInstance().PlayButtonClickSound();
		
		// Opens the hero room on hero 3.
		MessageWindow.GetInstance().ShowHeroRoomWindow(3);
	}
}
