using UnityEngine;

/// <summary>
/// Spins two child ring sprites in opposite directions around z at speed degrees per second, scaled
/// by Time.deltaTime so the turn rate doesn't depend on frame rate.
/// </summary>
public class LightRingScript : MonoBehaviour 
{
	private UISprite sprite1;
	private UISprite sprite2;

	public int speed = 60;

	// Use this for initialization
	void Start () 
	{
		sprite1 = (UISprite)transform.FindChild("ring1").GetComponent(typeof(UISprite));
		sprite2 = (UISprite)transform.FindChild("ring2").GetComponent(typeof(UISprite));
	}
	
	// Update is called once per frame
	void Update () 
	{
		sprite1.transform.Rotate(new Vector3(0,0,1), speed*Time.deltaTime);
		
		sprite2.transform.Rotate(new Vector3(0,0,-1), speed*Time.deltaTime);
	}
}
