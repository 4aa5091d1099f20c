using UnityEngine;

public class SwitchClick : MonoBehaviour {

	/// <summary>
	/// Must be 1 to 4 to match a boost; the default 0 toggles none.
	/// </summary>
	public int index=0;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick(){
		
		BoostPanel.GetInstance().NotifySwitchClick(index);
	}
}
