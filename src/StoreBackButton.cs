using UnityEngine;

public class StoreBackButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	void Update () {
		
	}
	
	/// <summary>
	/// Returns to view 1 without a click sound.
	/// </summary>
	void OnClick(){
		UIManager.GetInstance().ShowView(1);
	}
}
