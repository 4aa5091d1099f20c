using UnityEngine;

public class ObtainCornsButton : MonoBehaviour {

  // Use this for initialization
  void Start() {
  
  }
  
  // Update is called once per frame
  void Update() {
  
  }

  /// <summary>
  /// Requests in-app purchase product info.
  /// </summary>
  void OnClick() {
    IAPConnection.GetInstance().ReadProductInfo();
  }
}
