using UnityEngine;

/// <summary>
/// Opens the army room through MessageWindow.
/// </summary>
public class ArmyRoomButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
	
		MessageWindow.GetInstance().ShowArmyRoomWindow();
	}
}
