using UnityEngine;

/// <summary>
/// Opens the encyclopedia through MessageWindow.
/// </summary>
public class EncyclopediaButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();

		MessageWindow.GetInstance().ShowEncyclopediaWindow();
	}
}
