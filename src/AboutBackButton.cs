/*
 * On click, asks the UI manager to show view 1.
 */
using UnityEngine;

public class AboutBackButton : MonoBehaviour {

	void OnClick(){
		
		UIManager.GetInstance().ShowView(1);
	}
}
