/*
 * Shows one row per leaderboard score in a grid and toggles a sibling loading panel. ShowScores
 * adds the rows and hides the loading panel. ClearScores destroys the rows and shows the loading
 * panel again. Start must run first to register the instance and find the grid, the loading panel
 * and the draggable panel.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

public class LeaderBoardPanel : MonoBehaviour {

  static LeaderBoardPanel _instance;

  /* ScorePanel prefab */
  public GameObject ScoreItemPrefab;
  UIGrid _grid;
  UIPanel _loadingPanel;
	UIDraggablePanel _dragPanel;

  // Use this for initialization
  void Start() {
    _instance = this;
    _grid = (transform.FindChild("grid").GetComponent(typeof(UIGrid))) as UIGrid;
    // The loading panel is looked up on the parent, so it must be a sibling of this object named
    // Loading-Panel.
    _loadingPanel = (transform.parent.FindChild("Loading-Panel").GetComponent(typeof(UIPanel))) as UIPanel;
		_dragPanel = GetComponent(typeof(UIDraggablePanel)) as UIDraggablePanel;
    
  }

	public static LeaderBoardPanel GetInstance() {
		return _instance;
	}

  // Update is called once per frame
  void Update() {
  
  }

  public void ShowScores(IScore[] scores) {
    Debug.Log("ShowScores  enter   scores count=");
    // Each IScore is cast to Score by the foreach; an element of any other IScore type throws
    // InvalidCastException.
    foreach (Score item in scores) {
      GameObject obj = Instantiate(ScoreItemPrefab) as GameObject;
      obj.transform.parent = _grid.transform;
      obj.transform.localScale = new Vector3(1, 1, 1);
      UILabel idLabel = (obj.transform.FindChild("ID-Label").GetComponent(typeof(UILabel))) as UILabel;
      UILabel scoreLabel = (obj.transform.FindChild("Score-Label").GetComponent(typeof(UILabel))) as UILabel;
      idLabel.text = item.userID;
      scoreLabel.text = item.formattedValue;
    }
    _grid.Reposition();
    // A zero scale hides the loading panel while leaving it active; ClearScores brings it back by
    // setting the scale to 1.
    _loadingPanel.transform.localScale = new Vector3(0,0,0);
	}

  public void ClearScores() {
    int count = _grid.transform.childCount;
    // Rows are destroyed without being detached or repositioned. They remain under the grid until
    // the frame ends.
    for (int i = 0; i < count; i++) {
      GameObject obj = _grid.transform.GetChild(i).gameObject;
      Destroy(obj);
    }
    _loadingPanel.transform.localScale = new Vector3(1,1,1);
	}
}
