/*
 * Four boost toggles, all on at first, each with a fixed price. A SwitchClick with index 1 to 4
 * calls NotifySwitchClick, which flips one flag, then redraws every switch sprite and the total
 * price label and plays a sound. Other code reads the choices through the getters. GetInstance is
 * null until Start runs.
 */
using UnityEngine;

public class BoostPanel : MonoBehaviour {

	public UISprite switch1;
	public UISprite switch2;
	public UISprite switch3;
	public UISprite switch4;
	public UILabel totalPriceLabel;
	private static BoostPanel _instnace;
	
	/// <summary>
	/// All four start selected, so the first total shown is 200+200+150+150 = 700.
	/// </summary>
	private bool _scoreFactorSelected=true;
	private bool _10SecondsSelected=true;
	private bool _brushSelected=true;
	private bool _bombSelected=true;
	
	private int price1=200;
	private int price2=200;
	private int price3=150;
	private int price4=150;

	

	
	void Start () {
		_instnace = this;
		
		UpdateSwitchStatus();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public static BoostPanel GetInstance(){
		return _instnace;
	}
	
	/// <summary>
	/// Recomputed from the flags on each read; with only brush and bomb on it is 150+150 = 300.
	/// </summary>
	public int TotalPrice {
		
         get { 
				int total=0;
				if (_scoreFactorSelected)
					total+=price1;
				if (_10SecondsSelected)
					total+=price2;
				if (_brushSelected)
					total+=price3;
				if (_bombSelected)
					total+=price4;
				
				return total; 
			} 
       
    } 

	public bool ScoreFactorSelected {
		
         get { 
				return _scoreFactorSelected;
			} 
       
    } 
	
	public bool MoreSecondsSelected {
		
         get { 
				return _10SecondsSelected;
			} 
       
    } 
	
	public bool BrushSelected {
		
         get { 
				return  _brushSelected;
			} 
       
    } 
	
	public bool BombSelected {
		
         get { 
				return _bombSelected;
			} 
       
    } 
	
	/// <summary>
	/// Index 1 to 4 maps to switch1..switch4; any other index flips nothing but still refreshes the
	/// display and plays the sound.
	/// </summary>
	public void NotifySwitchClick(int index){
		
		switch (index)
		{
		case 1:
			_scoreFactorSelected =!_scoreFactorSelected;
			break;
		case 2:
			_10SecondsSelected=!_10SecondsSelected;
			break;
		case 3:
			_brushSelected=!_brushSelected;
			break;
		case 4:
			_bombSelected=!_bombSelected;
			break;
			
		}
		
		UpdateSwitchStatus();
		
		MusicManager.GetInstance().PlaySE(19, 2, 1);
		
	}

	/// <summary>
	/// Every switch is refreshed on each call, so the display always matches all four flags.
	/// </summary>
	void UpdateSwitchStatus(){
		
		if (_scoreFactorSelected)
		{
			switch1.spriteName = "switchOn";
				
		}else{
			
			switch1.spriteName = "switchOff";
			
		}
		
		if (_10SecondsSelected)
		{
			switch2.spriteName = "switchOn";
				
		}else{
			
			switch2.spriteName = "switchOff";
			
		}
		
		if (_brushSelected)
		{
			switch3.spriteName = "switchOn";
				
		}else{
			
			switch3.spriteName = "switchOff";
			
		}
		
		if (_bombSelected)
		{
			switch4.spriteName = "switchOn";
				
		}else{
			
			switch4.spriteName = "switchOff";
			
		}
		
		
		// Each sprite is marked changed so its new sprite name is shown.
		switch1.MarkAsChanged();
		switch2.MarkAsChanged();
		switch3.MarkAsChanged();
		switch4.MarkAsChanged();
		
		totalPriceLabel.text = TotalPrice.ToString();
	}
}
