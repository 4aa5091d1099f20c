using UnityEngine;

public class EnemyDescWindowCloseButton : MonoBehaviour {
		
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// One close button serves both panels, so it asks the window to close either kind.
	/// </summary>
	void OnClick(){
		MusicManager.GetInstance().PlayButtonClickSound();
		
		MessageWindow.GetInstance().CloseEnemyDescWindow();
		MessageWindow.GetInstance().CloseArmyDescWindow();
	}
}
