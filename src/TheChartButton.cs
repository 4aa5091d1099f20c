using UnityEngine;

public class TheChartButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Opens view index 5.
	/// </summary>
	void OnClick(){
		//use this button to go to store view
		UIManager.GetInstance().ShowView(5); 
	}
}
