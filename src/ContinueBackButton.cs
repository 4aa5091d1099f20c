using UnityEngine;

public class ContinueBackButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
		// Returns to view index 1.
		UIManager.GetInstance().ShowView(1);
	}
}
