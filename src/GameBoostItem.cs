using UnityEngine;

// Summary: One booster of the bar below the board (GameBottomBannerView): a tap picks it.
public class GameBoostItem : MonoBehaviour
{
	public int boostIndex = 1;
	
	void OnClick()
	{
		GameBottomBannerView.GetInstance().NotifyBoostClicked(boostIndex);
	}
}
