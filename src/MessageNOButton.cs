/*
 * On click, plays the button sound and hides the message window.
 */
using UnityEngine;

public class MessageNOButton : MonoBehaviour {

	void OnClick(){
		UnityEngine.Debug.Log("MessageOKButton  enter");
		MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance().Hide();
	}
}
