using UnityEngine;

public class LocalScoresButton : MonoBehaviour {

  // Use this for initialization
  void Start() {
  
  }
  
  // Update is called once per frame
  void Update() {
  
  }

  /// <summary>
  /// Clears the local board; no view change.
  /// </summary>
  void OnClick() {
		LocalLeaderBoardPanel.GetInstance().ConstructLeaderBoard();

  }
}
