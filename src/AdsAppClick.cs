/*
 * Opens an app store page chosen by a stored app id. A row builder calls SetAppID with one of the
 * public constants, and OnClick later maps that id through a switch to a fixed store URL and
 * passes it to Application.OpenURL.
 */
using UnityEngine;

public class AdsAppClick : MonoBehaviour {

  /// <summary>
  /// Ids 1 through 6 each select one URL in OnClick; any other value matches no case there.
  /// </summary>
  public const int APP_ID_POP_STONE = 1;
  public const int APP_ID_POP_STAR = 2;
  public const int APP_ID_GALACTIC_GEM = 3;
  public const int APP_ID_SUPER_JEWEL_QUEST = 4;
  public const int APP_ID_JEWELSQUEST = 5;
  public const int APP_ID_HEX_MAZE = 6;

  /// <summary>
  /// Starts at 0, which matches no case, so a click before SetAppID opens nothing.
  /// </summary>
  int appid;

  // Use this for initialization
  void Start () {
    
  }
  
  // Update is called once per frame
  void Update () {
    
  }

  public void SetAppID(int id) {
    appid = id;
  }

  /// <summary>
  /// The switch has no default branch, so an unknown id returns without any effect.
  /// </summary>
  void OnClick() {
    switch (appid) {
      case APP_ID_POP_STONE:
        Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=POP_STONE_APP_ID");
        break;
      case APP_ID_POP_STAR:
        Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=POP_STAR_APP_ID");
        break;
      case APP_ID_GALACTIC_GEM:
        Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=GALACTIC_GEM_APP_ID");
        break;
      case APP_ID_SUPER_JEWEL_QUEST:
        Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=SUPER_JEWEL_QUEST_APP_ID");
        break;
      case APP_ID_JEWELSQUEST:
        Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=JEWELSQUEST_APP_ID");
        break;
      case APP_ID_HEX_MAZE:
        Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=HEX_MAZE_APP_ID");
        break;
    }
  }
}
