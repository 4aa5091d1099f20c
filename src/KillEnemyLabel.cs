using UnityEngine;

public class KillEnemyLabel : MonoBehaviour {

	private UILabel			_label;
	
    // Use this for initialization
    private void Start () {
        // Needs a UILabel on the same object; Update reads it every frame.
        _label = this.GetComponent(typeof(UILabel)) as UILabel;		
    }
    
    // Update is called once per frame
    void Update () {
        // Refreshed every frame so the count follows kills without any event wiring.
        _label.text = CDEnemyManager.GetInstance().GetTotalKilledEnemy().ToString();
    }
}
