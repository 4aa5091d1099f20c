/*
 * Fills a grid with a placeholder row and six promoted-app rows. Start registers the component as
 * the static instance and finds the child grid, so ConstructLeaderBoard only works after Start has
 * run. ConstructLeaderBoard first empties the grid. It then instantiates adsItemPrefab seven
 * times, parents each copy under the grid and fills its labels, sprites and click id. A final
 * Reposition lays the rows out in the order they were parented.
 */
using UnityEngine;

public class GlobalLeaderBoardPanel : MonoBehaviour {

  /// <summary>
  /// Set in Start; GetInstance returns null until then, and returns whichever instance ran Start
  /// last if several exist.
  /// </summary>
  static GlobalLeaderBoardPanel _instance;

  /* item prefab */
  public GameObject itemPrefab;
  /// <summary>
  /// Each copy must have children named Name-Label and Price-Label carrying UILabel, App-Icon and
  /// App-bookmark carrying UISprite, and an AdsAppClick component; none of these lookups is
  /// null-checked.
  /// </summary>
  public GameObject adsItemPrefab;

  /// <summary>
  /// Found by the child name "grid"; every method here reads it.
  /// </summary>
  UIGrid grid;

  // Use this for initialization
  void Start() {
    _instance = this;
    grid = (transform.FindChild("grid").GetComponent(typeof(UIGrid))) as UIGrid;
  }

  // Update is called once per frame
  void Update() {

  }

  public static GlobalLeaderBoardPanel GetInstance() {
    return _instance;
  }

  public void ConstructLeaderBoard() {

    // Destroy everything
    int count = grid.transform.childCount;
    // The count is read once before the loop. Destroy only takes effect at the end of the frame,
    // so GetChild(i) still finds every child while the loop runs.
    for (int i = 0; i < count; i++) {
      GameObject child = grid.transform.GetChild(i).gameObject;
      Destroy(child);
    }
    // Destroyed children stay attached until the frame ends. Detaching them now removes them from
    // the grid at once, so the Reposition calls see only the rows added below.
    grid.transform.DetachChildren();
    grid.Reposition();

    // The first row is a placeholder that shows only loading text.
    GameObject obj = Instantiate(adsItemPrefab) as GameObject;
    UILabel nameLabel = (obj.transform.FindChild("Name-Label").GetComponent(typeof(UILabel))) as UILabel;
    UILabel priceLabel = (obj.transform.FindChild("Price-Label").GetComponent(typeof(UILabel))) as UILabel;
    UISprite appIcon = (obj.transform.FindChild("App-Icon").GetComponent(typeof(UISprite))) as UISprite;
    UISprite bookmarkIcon = (obj.transform.FindChild("App-bookmark").GetComponent(typeof(UISprite))) as UISprite;
    // Setting parent keeps the world scale, so the local scale is reset to 1 to match the grid.
    // The position is zeroed here and is set later by Reposition.
    obj.transform.parent = grid.transform;
    obj.transform.localScale = new Vector3(1, 1, 1);
    obj.transform.localPosition = new Vector3(0, 0, 0);

    nameLabel.text = "LOADING... LEADBOARD...";
    // The maximum of two lines lets the long placeholder text wrap instead of being cut.
    nameLabel.maxLineCount = 2;
    // The price, icon and bookmark stay active but are made invisible through alpha 0.
    priceLabel.alpha = 0;
    appIcon.alpha = 0;
    bookmarkIcon.alpha = 0;

    // Each remaining block repeats the same lookup and parenting steps, then sets the name, price
    // text, icon sprite name and bookmark sprite name.
    obj = Instantiate(adsItemPrefab) as GameObject;
    nameLabel = (obj.transform.FindChild("Name-Label").GetComponent(typeof(UILabel))) as UILabel;
    priceLabel = (obj.transform.FindChild("Price-Label").GetComponent(typeof(UILabel))) as UILabel;
    appIcon = (obj.transform.FindChild("App-Icon").GetComponent(typeof(UISprite))) as UISprite;
    bookmarkIcon = (obj.transform.FindChild("App-bookmark").GetComponent(typeof(UISprite))) as UISprite;
    obj.transform.parent = grid.transform;
    obj.transform.localScale = new Vector3(1, 1, 1);
    obj.transform.localPosition = new Vector3(0, 0, 0);
    nameLabel.text = "Hex Maze";
    priceLabel.text = "[FREE]";
    appIcon.spriteName = "hex maze";
    bookmarkIcon.spriteName = "new arrival";
    // The click id ties this row to the matching case in AdsAppClick.OnClick.
    AdsAppClick appClick1 = obj.GetComponent(typeof(AdsAppClick)) as AdsAppClick;
    appClick1.SetAppID(AdsAppClick.APP_ID_HEX_MAZE);


    obj = Instantiate(adsItemPrefab) as GameObject;
    nameLabel = (obj.transform.FindChild("Name-Label").GetComponent(typeof(UILabel))) as UILabel;
    priceLabel = (obj.transform.FindChild("Price-Label").GetComponent(typeof(UILabel))) as UILabel;
    appIcon = (obj.transform.FindChild("App-Icon").GetComponent(typeof(UISprite))) as UISprite;
    bookmarkIcon = (obj.transform.FindChild("App-bookmark").GetComponent(typeof(UISprite))) as UISprite;
    obj.transform.parent = grid.transform;
    obj.transform.localScale = new Vector3(1, 1, 1);
    obj.transform.localPosition = new Vector3(0, 0, 0);
    nameLabel.text = "Pop Stone";
    priceLabel.text = "[FREE]";
    appIcon.spriteName = "pop stone";
    bookmarkIcon.spriteName = "free";
    AdsAppClick appClick2 = obj.GetComponent(typeof(AdsAppClick)) as AdsAppClick;
    appClick2.SetAppID(AdsAppClick.APP_ID_POP_STONE);
    
    obj = Instantiate(adsItemPrefab) as GameObject;
    nameLabel = (obj.transform.FindChild("Name-Label").GetComponent(typeof(UILabel))) as UILabel;
    priceLabel = (obj.transform.FindChild("Price-Label").GetComponent(typeof(UILabel))) as UILabel;
    appIcon = (obj.transform.FindChild("App-Icon").GetComponent(typeof(UISprite))) as UISprite;
    bookmarkIcon = (obj.transform.FindChild("App-bookmark").GetComponent(typeof(UISprite))) as UISprite;
    obj.transform.parent = grid.transform;
    obj.transform.localScale = new Vector3(1, 1, 1);
    obj.transform.localPosition = new Vector3(0, 0, 0);
    nameLabel.text = "Pop Star HD FULL";
    priceLabel.text = "[$0.99]";
    appIcon.spriteName = "pop star";
    bookmarkIcon.spriteName = "hot";
    AdsAppClick appClick3 = obj.GetComponent(typeof(AdsAppClick)) as AdsAppClick;
    appClick3.SetAppID(AdsAppClick.APP_ID_POP_STAR);

    obj = Instantiate(adsItemPrefab) as GameObject;
    nameLabel = (obj.transform.FindChild("Name-Label").GetComponent(typeof(UILabel))) as UILabel;
    priceLabel = (obj.transform.FindChild("Price-Label").GetComponent(typeof(UILabel))) as UILabel;
    appIcon = (obj.transform.FindChild("App-Icon").GetComponent(typeof(UISprite))) as UISprite;
    bookmarkIcon = (obj.transform.FindChild("App-bookmark").GetComponent(typeof(UISprite))) as UISprite;
    obj.transform.parent = grid.transform;
    obj.transform.localScale = new Vector3(1, 1, 1);
    obj.transform.localPosition = new Vector3(0, 0, 0);
    nameLabel.text = "Galactic Gem";
    priceLabel.text = "[FREE]";
    appIcon.spriteName = "galactic gem";
    bookmarkIcon.spriteName = "new arrival";
    AdsAppClick appClick4 = obj.GetComponent(typeof(AdsAppClick)) as AdsAppClick;
    appClick4.SetAppID(AdsAppClick.APP_ID_GALACTIC_GEM);

    obj = Instantiate(adsItemPrefab) as GameObject;
    nameLabel = (obj.transform.FindChild("Name-Label").GetComponent(typeof(UILabel))) as UILabel;
    priceLabel = (obj.transform.FindChild("Price-Label").GetComponent(typeof(UILabel))) as UILabel;
    appIcon = (obj.transform.FindChild("App-Icon").GetComponent(typeof(UISprite))) as UISprite;
    bookmarkIcon = (obj.transform.FindChild("App-bookmark").GetComponent(typeof(UISprite))) as UISprite;
    obj.transform.parent = grid.transform;
    obj.transform.localScale = new Vector3(1, 1, 1);
    obj.transform.localPosition = new Vector3(0, 0, 0);
    nameLabel.text = "Super Jewels Quest";
    priceLabel.text = "[FREE]";
    appIcon.spriteName = "super jewels quest";
    bookmarkIcon.spriteName = "free";
    AdsAppClick appClick5 = obj.GetComponent(typeof(AdsAppClick)) as AdsAppClick;
    appClick5.SetAppID(AdsAppClick.APP_ID_SUPER_JEWEL_QUEST);

    obj = Instantiate(adsItemPrefab) as GameObject;
    nameLabel = (obj.transform.FindChild("Name-Label").GetComponent(typeof(UILabel))) as UILabel;
    priceLabel = (obj.transform.FindChild("Price-Label").GetComponent(typeof(UILabel))) as UILabel;
    appIcon = (obj.transform.FindChild("App-Icon").GetComponent(typeof(UISprite))) as UISprite;
    bookmarkIcon = (obj.transform.FindChild("App-bookmark").GetComponent(typeof(UISprite))) as UISprite;
    obj.transform.parent = grid.transform;
    obj.transform.localScale = new Vector3(1, 1, 1);
    obj.transform.localPosition = new Vector3(0, 0, 0);
    nameLabel.text = "JewelsQuest!";
    priceLabel.text = "[$0.99]";
    appIcon.spriteName = "jewelsquest";
    bookmarkIcon.spriteName = "hot";
    AdsAppClick appClick6 = obj.GetComponent(typeof(AdsAppClick)) as AdsAppClick;
    appClick6.SetAppID(AdsAppClick.APP_ID_JEWELSQUEST);

    // This lays out all seven rows. Because they were parented in code order, the placeholder
    // comes first and the jewels game comes last.
    grid.Reposition();

  }
}
