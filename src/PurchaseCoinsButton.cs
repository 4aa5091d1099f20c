using UnityEngine;

public class PurchaseCoinsButton : MonoBehaviour {

  UISprite _targetSprite;

  // Use this for initialization
  void Start() {
    
  }
  
  // Update is called once per frame
  void Update() {
    
  }

  /// <summary>
  /// Opens the diamond purchase window after the click sound.
  /// </summary>
  void OnClick() {
    MusicManager.GetInstance().PlayButtonClickSound();
    MessageWindow.GetInstance().PurchaseDiamonds();
  }
}
