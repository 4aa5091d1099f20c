using UnityEngine;

public class MoreAppButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  void OnClick() {
    // Opens view 10.
    UIManager.GetInstance().ShowView(10);
  }
}
