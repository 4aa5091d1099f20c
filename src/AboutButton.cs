/*
 * Click handler that asks the shared UI manager to show view index 4.
 */
using UnityEngine;

public class AboutButton : MonoBehaviour {

  void OnClick() {
		UIManager.GetInstance().ShowView(4);
  }

  private static int _score = 1000;

}
