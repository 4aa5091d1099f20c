using UnityEngine;

/// <summary>
/// Empty behaviour; it has no per-frame logic.
/// </summary>
public class BirdFlyScript : MonoBehaviour {

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
