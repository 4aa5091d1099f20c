using UnityEngine;

public class GetCoinsNO : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Closes the dialog only; no click sound or purchase follows.
	/// </summary>
	void OnClick(){
		
		MessageWindow.GetInstance().CloseDialog();
	}
}
