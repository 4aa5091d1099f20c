/*
 * Spends 10 diamonds for five extra moves after running out. With fewer than 10 diamonds it opens
 * the purchase window and returns before any sound or change.
 */
using UnityEngine;

public class StageFailPlayOnButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnClick() {
		if(UserManager.GetInstance().Diamonds < 10){
			MessageWindow.GetInstance().PurchaseDiamonds();
			return;
		}
		MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance().CloseOutMovesWindow();
		StageManager.GetInstance().StageMoves += 5;
		GameTopBannerView.GetInstance().UpdateMoves();
		UserManager.GetInstance().UseDiamonds(10);
		GameEngine.GetInstance().CheckViewWindowMoving();
		GameEngine.GetInstance().NotifyGamePlayOn();
		GameEngine.GetInstance().GameResume();
	}
}
