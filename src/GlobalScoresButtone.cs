using UnityEngine;

/// <summary>
/// Rebuilds the global board before showing view 9.
/// </summary>
public class GlobalScoresButtone : MonoBehaviour {

  // Use this for initialization
  void Start() {
  
  }
  
  // Update is called once per frame
  void Update() {
  
  }

  void OnClick() {
    GlobalLeaderBoardPanel.GetInstance().ConstructLeaderBoard();
    UIManager.GetInstance().ShowView(9);
  }
}
