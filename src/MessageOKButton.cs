using UnityEngine;
using System.Diagnostics;
public class MessageOKButton : MonoBehaviour {

	void OnClick(){
		UnityEngine.Debug.Log("MessageOKButton  enter");
		MessageWindow.GetInstance().Hide();
		// Hide runs before Type is read; types not listed here only hide the window.
		switch (MessageWindow.GetInstance().Type)
		{
		case 1:
			UIManager.GetInstance().ShowView(UIViewIndex.GAME_STAGE);
			break;			
			
		case 2:
			UIManager.GetInstance().ShowView(5);
			break;
		case 5:
			
			MessageWindow.GetInstance().PurchaseDiamonds();
			break;
			
		case 6:
			Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=616727645");
			break;
		case 8:
			Application.Quit();
				
			// Kill ends the process even where Application.Quit has no effect.
			Process.GetCurrentProcess().Kill(); 
			
			
			break;
		}
	}
}
