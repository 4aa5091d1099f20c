using UnityEngine;

/// <summary>
/// Component with no behaviour; Start and Update are empty.
/// </summary>
public class BattleText : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
