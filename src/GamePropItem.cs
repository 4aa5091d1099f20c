using UnityEngine;

// Summary: One prop of the stage's props panel (GamePropsPanel): a tap opens the window that sells
// three of it (MessageWindow.ShowPurchaseBooster).
public class GamePropItem : MonoBehaviour
{
	public int propIndex = 1;
	
	void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();
		MessageWindow.GetInstance().ShowPurchaseBooster(propIndex);
	}
}
