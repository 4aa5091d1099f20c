/*
 * Moves one bubble upward with a left–right zigzag, grows it until its lifetime is reached, then
 * shrinks and fades it and destroys it at zero alpha. InitParams has to run before Start, which
 * applies startAlpha, and BubbleBirthPoint calls it right after Instantiate.
 */
using UnityEngine;

public class BubbleScript : MonoBehaviour {
	private float ySpeed;
	private float xSpeed;
	private int xSwipeFrame;
	private int lifeFrameCount;		//After emit lifeFrameCount frames, bubble begin die. (change to a faster scale change)
	private float diappearAlphaStep;
	private int frameIndex;
	
	private float scaleOut1Step;
	private float scaleOut2Step;
	private float startAlpha;
	
	private UISprite _sprite;
	
	public void InitParams(	
	float ys, 
	float xs, 
	int xsf, 
	int lfc, 
	float das, 
	int fi, 
	float so1,
	float so2,
	float sa){
		ySpeed = ys;
		xSpeed = xs;
		xSwipeFrame = xsf;
		lifeFrameCount = lfc;
		diappearAlphaStep = das;
		// The starting frame index offsets both the zigzag phase and the lifetime: with fi 5 and
		// lfc 100 the bubble grows for 95 frames.
		frameIndex = fi;
		scaleOut1Step = so1;
		scaleOut2Step = so2;
		startAlpha = sa;
	}
	
	// Use this for initialization
	void Start () {
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
		_sprite.alpha = startAlpha;
	}
	
	// Update is called once per frame
	void Update () {
		frameIndex++;
		
		// Integer division splits frames into blocks of xSwipeFrame that alternate direction; with
		// 20, frames 0–19 go right and 20–39 go left.
		bool swipeDirectionRight = ((frameIndex / xSwipeFrame) % 2) == 0;
		transform.localPosition = new Vector3(
			transform.localPosition.x + (swipeDirectionRight ? xSpeed * Time.deltaTime : -xSpeed * Time.deltaTime),
			transform.localPosition.y + ySpeed * Time.deltaTime,
			transform.localPosition.z);
		
		if(frameIndex <= lifeFrameCount){
			transform.localScale *= scaleOut1Step;
		}else{
			transform.localScale *= scaleOut2Step;
			// From 0.7 at 0.004 per frame the fade takes about 175 frames.
			_sprite.alpha = _sprite.alpha - diappearAlphaStep;
			if(_sprite.alpha <= 0f){
				Destroy(gameObject);
			}
		}
		
	}
}
