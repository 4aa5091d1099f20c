using UnityEngine;

/// <summary>
/// Holds the fail window's image, gather and boss-life widgets for other scripts to set.
/// </summary>
public class StageFailedWindow : MonoBehaviour {
	public UISprite imgSprite;
	public GameObject	gatherObj;
	public UILabel bossLifeLabel;
	// Use this for initialization
	void Start () {
		
	}
	
}
