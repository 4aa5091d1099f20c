using UnityEngine;

public class CharacterChooseButton : MonoBehaviour {

  /// <summary>
  /// Click handler has no body.
  /// </summary>
  void OnClick() {
  }
}
