/*
 * Shows the name and picture of the hero given by HeroId, with a different message when the player
 * has exactly one hero.
 */
using UnityEngine;

public class NewHeroWindow : MonoBehaviour {
	
	public UILabel		_heroNameLabel;
	public UISprite		_heroSprite;
		
	public UILabel		_messageLabel;
	
	/// <summary>
	/// Must be set before Start, since labels and sprite are filled only there.
	/// </summary>
	private int 		_heroId = 1;
	
	public int HeroId
	{
		set{
			_heroId = value;
		}
		get{
			return _heroId;
		}
	}
	
	// Use this for initialization
	void Start () {
		_heroNameLabel.text = CDPlayerHeroManager.GetInstance().GetHeroName(HeroId);
		
		// The sprite name is built from the id, so HeroId 3 selects "HeroPicture3".
		_heroSprite.spriteName = "HeroPicture" + HeroId;
		
		if(CDPlayerHeroManager.GetInstance().GetTotalHeros() == 1){
			_messageLabel.text = "Congratulations\nYou have unlocked your first hero!";
		}else{
			_messageLabel.text = "Congratulations\nYou have unlocked a new hero!";
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
