using UnityEngine;

public class NewHeroMoreButton : MonoBehaviour {
	
	public NewHeroWindow _newHeroWindow;	
		
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick(){
		MusicManager.GetInstance().PlayButtonClickSound();
		
		// The popup is closed first, then the hero room opens on the same hero.
		MessageWindow.GetInstance().CloseNewHeroWindow();
		
		MessageWindow.GetInstance().ShowHeroRoomWindow(_newHeroWindow.HeroId);
	}
}
