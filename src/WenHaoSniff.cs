using UnityEngine;

/// <summary>
/// Bobs a sprite up and down with iTween while sniff is on. Sniff(true) starts a move to 5 units
/// above the original position, and each move's onComplete callback starts the opposite move.
/// MoveUpFinish and MoveDownFinish therefore alternate between origPosition and 5 above it.
/// Sniff(false) only clears the flag, so the current move finishes and the chain stops at the next
/// callback. FadeInFinish and FadeOutFinish form a similar chain between two scales but have no
/// sniff check.
/// </summary>
public class WenHaoSniff : MonoBehaviour 
{
	private float tweenTime;
	private UISprite _sprite;
	private float rotateSpeed;

	private Vector3 origPosition;

	private bool sniff = false;
    private Vector3 scaleMin = new Vector3(120, 84, 1);
    private Vector3 scaleMax = new Vector3(130, 91, 1);
	// Use this for initialization
	void Start () 
	{
		// Each move or scale lasts 0.2 seconds, so one up-and-down bob takes 0.4 seconds.
		tweenTime = 0.200f;
		rotateSpeed = 100;
		_sprite = (UISprite)GetComponent(typeof(UISprite));
		origPosition = transform.localPosition;
		
		sniff = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( sniff )
		{
		}
	}
	
	void FadeInFinish()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("scale", scaleMin, "time", tweenTime, "islocal", 
			true, "onComplete", "FadeOutFinish", "onCompleteTarget", gameObject));
	}
	
	void FadeOutFinish()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("scale", scaleMax, "time", tweenTime, "islocal", 
			true, "onComplete", "FadeInFinish", "onCompleteTarget", gameObject));
	}
	
	void MoveUpFinish()
	{
		if (!sniff)
		{
			return;	
		}
		// MoveUpFinish runs after the upward move and starts the move back down to origPosition.
		iTween.MoveTo(gameObject, iTween.Hash("position", origPosition, "time", tweenTime, "islocal", 
			true, "onComplete", "MoveDownFinish", "onCompleteTarget", gameObject));
	}
	
	void MoveDownFinish()
	{
		if (!sniff)
		{
			return;	
		}
		iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(origPosition.x, origPosition.y+5, origPosition.z), "time", tweenTime, "islocal", 
			true, "onComplete", "MoveUpFinish", "onCompleteTarget", gameObject));
	}
	
	public void Sniff(bool f)
	{
		sniff = f;
		if (f)
		{
			// islocal makes the target a local position, matching origPosition, which was read
			// from localPosition.
			iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(origPosition.x, origPosition.y+5, origPosition.z), "time", tweenTime, "islocal", 
			true, "onComplete", "MoveUpFinish", "onCompleteTarget", gameObject));
		}
		else
		{
			
		}
	}
}
