using UnityEngine;

public class RefreshRanksButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Click handler with no body, so clicking this button has no effect.
	/// </summary>
	void OnClick(){
	}
}
