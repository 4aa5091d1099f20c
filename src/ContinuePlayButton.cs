using UnityEngine;

public class ContinuePlayButton : MonoBehaviour {

  // Use this for initialization
  void Start() {
  
  }
  
  // Update is called once per frame
  void Update() {
  
  }

  /// <summary>
  /// Both branches show view 2; only stages other than 1 also play sound effect 19.
  /// </summary>
  void OnClick() {
    if (UserManager.GetInstance().Stage == 1) {
      UIManager.GetInstance().ShowView(2);
    } else {
      UIManager.GetInstance().ShowView(2);
      MusicManager.GetInstance().PlaySE(19, 100, 2);
    }
  }
}
