using UnityEngine;

/// <summary>
/// Opens the life purchase window after the click sound.
/// </summary>
public class PurchaseLifeButto : MonoBehaviour {

  UISprite _targetSprite;

  // Use this for initialization
  void Start() {
    // Sprite is cached but unused by the click.
    _targetSprite = GetComponent(typeof(UISprite)) as UISprite;
  }
  
  // Update is called once per frame
  void Update() {

  }

  void OnClick() {
    MusicManager.GetInstance().PlayButtonClickSound();
    MessageWindow.GetInstance().PurchaseLife();
  }
}
