using UnityEngine;

public class MapSecScript : MonoBehaviour {

  // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  /// <summary>
  /// Stage visibility is refreshed on release, not on press.
  /// </summary>
  void OnPress(bool press) {
    if (!press) {
      MapPanel.GetInstance().UpdateStageVisibility();
    }
  }
}
