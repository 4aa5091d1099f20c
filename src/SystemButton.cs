using UnityEngine;

/// <summary>
/// Pause button; clicks are ignored while the game is pending its end.
/// </summary>
public class SystemButton : MonoBehaviour {

  void OnClick() {
    if (GameEngine.GetInstance().GamePendingEnd()) {
      //Pending
      return;
    }
    // Window is shown before the engine pauses; it is MessageWindow's, which its buttons close.
    MessageWindow.GetInstance().ShowPauseWindow();
    GameEngine.GetInstance().GamePause();
  }
}
