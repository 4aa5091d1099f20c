/*
 * Receives clicks on this object; the handler takes no action.
 */
using UnityEngine;

public class GameHelpButton : MonoBehaviour {

	void OnClick(){
	}
}
