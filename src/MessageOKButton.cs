/*
 * On click, hides the message window, then acts on its type: shows the game stage, shows view 5,
 * starts a diamond purchase, opens an app store review page, or quits.
 */
using UnityEngine;
using System.Diagnostics;
public class MessageOKButton : MonoBehaviour {

	void OnClick(){
		UnityEngine.Debug.Log("MessageOKButton  enter");
		MessageWindow.GetInstance().Hide();
		// The type is read after Hide, so Hide must leave it set.
		switch (MessageWindow.GetInstance().Type)
		{
		case MessageWindow.MESSAGE_WINDOW_NEW_GAME_CONFIRM:
			UIManager.GetInstance().ShowView(UIViewIndex.GAME_STAGE);
			break;			
			
		case MessageWindow.MESSAGE_WINDOW_BUY_CORNS_CONFIRM:
			UIManager.GetInstance().ShowView(5);
			break;
		case MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME:
			
			MessageWindow.GetInstance().PurchaseDiamonds();
			break;
			
		case MessageWindow.MESSAGE_WINDOW_CUSTOMER_REVIEW:
			Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=616727645");
			break;
		case MessageWindow.MESSAGE_WINDOW_QUIT_GAME:
			Application.Quit();
				
			Process.GetCurrentProcess().Kill(); 
			
			
			break;
		}
	}
}
