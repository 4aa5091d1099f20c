using UnityEngine;

public class Rotate : MonoBehaviour {
	// Use this for initialization
	void Start () {
				
	}
	
	// Update is called once per frame
	void Update () {
		// Turns a fixed 2 degrees about Z each frame, so the spin speed follows the frame rate.
		transform.Rotate(new Vector3(0, 0, 2));		
	}
}
