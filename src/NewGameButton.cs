using UnityEngine;

public class NewGameButton : MonoBehaviour {

  // Use this for initialization
  void Start() {
  
  }
  
  // Update is called once per frame
  void Update() {
  
  }

  /// <summary>
  /// The flag is set before the view is shown.
  /// </summary>
  void OnClick() {
		UIManager.GetInstance().NewGameFlag = true;
		UIManager.GetInstance().ShowView(UIViewIndex.GAME_STAGE);
  }
}
