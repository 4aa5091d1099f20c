using UnityEngine;

public class GameCenterButton : MonoBehaviour {

  // Use this for initialization
  void Start() {
  
  }
  
  // Update is called once per frame
  void Update() {
  
  }

  /// <summary>
  /// Opens the Game Center leaderboard.
  /// </summary>
  void OnClick() {
    GameCenterConnection.GetInstance().ShowLeaderboard();
    
  }
}
