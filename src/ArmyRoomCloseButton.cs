using UnityEngine;

/// <summary>
/// Closes the army room through MessageWindow.
/// </summary>
public class ArmyRoomCloseButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnClick()
	{

		MusicManager.GetInstance().PlayButtonClickSound();

		MessageWindow.GetInstance().CloseArmyRoomWindow();
	}
}
