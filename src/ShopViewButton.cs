using UnityEngine;

public class ShopViewButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Opens view index 5, the same view TheChartButton opens.
	/// </summary>
	void OnClick(){
		UIManager.GetInstance().ShowView(5);
	}
}
