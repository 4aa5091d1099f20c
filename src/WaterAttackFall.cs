/*
 * Moves the object down and left each frame by its starting x divided by a random 8 to 11 until x
 * reaches 0. It then pins the object at the local origin and divides its scale by 1.5 on every
 * later frame.
 */
using UnityEngine;

public class WaterAttackFall : MonoBehaviour {

	private const int FALL_FRAMES = 10;
		
	private float step;
	
	// Use this for initialization
	void Start () {
	    step = transform.localPosition.x /  Random.Range(8, 12);
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.localPosition.x <= 0)
		{
			transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
			step = 0;
			transform.localScale = transform.localScale / 1.5f;
		}
		else
		{
			transform.localPosition = new Vector3(transform.localPosition.x - step, transform.localPosition.y - step, transform.localPosition.z);
		}
	}
}
