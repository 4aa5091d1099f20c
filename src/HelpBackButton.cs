using UnityEngine;

/// <summary>
/// Click handler has no body.
/// </summary>
public class HelpBackButton : MonoBehaviour {

  void OnClick() {
  }
}
