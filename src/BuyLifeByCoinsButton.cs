/*
 * Each frame, greys the button out and shows a price of 0 when lives are full. Otherwise it shows
 * a price of 50 per missing life, and a click refills lives to full.
 */
using UnityEngine;

public class BuyLifeByCoinsButton : MonoBehaviour {
		
	public UILabel					_priceLabel;
	
	private UISprite			_sprite;
	
	private int					_price;
	
	private bool				_enabled = true;
		
	// Use this for initialization
	void Start () {
		_sprite = this.GetComponent(typeof(UISprite)) as UISprite;	
	}
	
	// Update is called once per frame
	void Update () {
		if(LifeManager.GetInstance().LifeFull){
			_enabled = false;
			_sprite.color = new Color(0.4f,0.4f,0.4f,1f);
			
			if(_priceLabel != null){
				_priceLabel.text = "0";
			}
		}else{
			_enabled = true;
			_sprite.color = new Color(1f,1f,1f,1f);
			
			// Price is 50 per missing life. For example, MaxLives 5 and CurrentLives 2 give (5 -
			// 2) * 50 = 150, and the label below repeats the same formula.
			_price = (LifeManager.GetInstance().MaxLives - LifeManager.GetInstance().CurrentLives) * 50;

			if(_priceLabel != null){
				_priceLabel.text = ((LifeManager.GetInstance().MaxLives - LifeManager.GetInstance().CurrentLives) * 50).ToString();
			}
		}
	}
	
	void OnClick(){
		// Clicks are ignored while the last Update found lives full.
		if(_enabled == false)
			return;

		MusicManager.GetInstance().PlayButtonClickSound();
		
		LifeManager.GetInstance().AddLifeToFull();
	}
}
