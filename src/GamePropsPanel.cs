using UnityEngine;

// Summary: The props panel of the stage: a tap on a prop (GamePropItem) opens its purchase window,
// and the props bought there (BuyBoosterButton) are the boosters of the bar below the board, one
// count per booster, kept by GameBottomBannerView.
public class GamePropsPanel : MonoBehaviour
{
	private static GamePropsPanel _instance;
	
	public static GamePropsPanel GetInstance()
	{
		return _instance;
	}
	
	// Use this for initialization
	void Start()
	{
		_instance = this;
	}
	
	public void AddProp(int propType, int amount)
	{
		GameBottomBannerView.GetInstance().AddBoostByNumberEx(propType, amount);
	}
}
