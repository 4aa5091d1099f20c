/*
 * Click receiver whose OnClick body is empty, so clicks do nothing.
 */
using UnityEngine;

public class OptionsButton : MonoBehaviour {

  void OnClick() {
  }
}
