using UnityEngine;

public class NewHeroCloseButton : MonoBehaviour {
		
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick(){
		MusicManager.GetInstance().PlayButtonClickSound();
		
		// Closes the new-hero popup.
		MessageWindow.GetInstance().CloseNewHeroWindow();
	}
}
