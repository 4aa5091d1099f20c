using UnityEngine;

/// <summary>
/// Closes the encyclopedia through MessageWindow.
/// </summary>
public class EncyclopediaCloseButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnClick()
	{

		MusicManager.GetInstance().PlayButtonClickSound();

		MessageWindow.GetInstance().EncyclopediaWindowClose();
	}
}
