/*
 * Empties its child grid when ConstructLeaderBoard is called and adds no rows. Start registers the
 * static instance and finds the grid first.
 */
using UnityEngine;

public class LocalLeaderBoardPanel : MonoBehaviour {

  static LocalLeaderBoardPanel _instance;

  /* item prefab */
  public GameObject itemPrefab;

  UIGrid grid;

  // Use this for initialization
  void Start() {
    _instance = this;
    grid = (transform.FindChild("grid").GetComponent(typeof(UIGrid))) as UIGrid;
  }

  // Update is called once per frame
  void Update() {

  }

  public static LocalLeaderBoardPanel GetInstance() {
    return _instance;
  }

  public void ConstructLeaderBoard() {

    // Destroy everything
    int count = grid.transform.childCount;
    // Destroy is deferred, so all indexes stay valid during the loop.
    for (int i = 0; i < count; i++) {
      GameObject obj = grid.transform.GetChild(i).gameObject;
      Destroy(obj);
    }
    // Detaching removes the destroyed children immediately, so Reposition lays out an empty grid.
    grid.transform.DetachChildren();
    grid.Reposition();
  }
}
