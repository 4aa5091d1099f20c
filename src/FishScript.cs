/*
 * Moves one fish back and forth around the position it had when InitParams ran, turning it to face
 * its heading at each turn, and bobs it up or down on a frame-based cycle. FishBirthPoint calls
 * InitParams after placing the fish; Start then scales the sprite by size and sets its depth and
 * first frame name.
 */
using UnityEngine;

public class FishScript : MonoBehaviour {
	private int speed;
	private int ySpeed;
	private int leftBoundX;
	private int rightBoundX;
	private int ySwipeFrame;
	
	private float size;
	
	private string spriteNamePrefix;
	private int frameGap;
	private int frameCount;
	private int spriteDepth;
	
	private bool rightDirection;
	private bool origDirectionRight;
	private bool upDirection;
	
	private Vector3 origPos;
	private Quaternion origRotation;

	private UISprite _sprite;
	
	private int frameIndex = 0;
	
	public void InitParams(
		int s, 
		int ys, 
		int lbx, 
		int rbx, 
		int ysf, 
		bool rd, 
		float ss,
		string snp,
		int fg,
		int fc,
		int sd){
		speed = s;
		ySpeed = ys;
		leftBoundX = lbx;
		rightBoundX = rbx;
		// The int Random.Range jitter is -10 to 9, so a ySwipeFrame of 30 becomes 20 to 39 frames
		// per half cycle.
		ySwipeFrame = ysf + Random.Range(-10,10);
		rightDirection = rd;
		size = ss;
		spriteNamePrefix = snp;
		frameGap = fg;
		frameCount = fc;
		spriteDepth = sd;
		
		origDirectionRight = rightDirection;
		origPos = transform.localPosition;
		origRotation = transform.localRotation;
	}
	
	// Use this for initialization
	void Start () {
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
		// Scaling after MakePixelPerfect multiplies the pixel-perfect size by the random size
		// factor.
		_sprite.MakePixelPerfect();
		_sprite.transform.localScale = new Vector3(_sprite.transform.localScale.x * size, _sprite.transform.localScale.y * size, 1f);
		_sprite.depth = spriteDepth;
		
		_sprite.spriteName = spriteNamePrefix + "1";
	}
	
	// Update is called once per frame
	void Update () {
		frameIndex++;
		
		if(rightDirection){
			transform.localPosition = new Vector3(transform.localPosition.x + speed * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
			if(transform.localPosition.x >= origPos.x + rightBoundX){
				rightDirection = false;
				// Restoring the original rotation first keeps flips from stacking; the 180° turn
				// about Y is added only when the fish now heads against its starting direction.
				transform.localRotation = origRotation;
				if(origDirectionRight != rightDirection) transform.Rotate(new Vector3(0,1,0), 180.0f);
			}
		}else{
			transform.localPosition = new Vector3(transform.localPosition.x - speed * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
			// Both turn points are measured from origPos.x by rightBoundX, so with 30 the fish
			// patrols from 30 left to 30 right of its spawn x.
			if(transform.localPosition.x <= origPos.x - rightBoundX){
				rightDirection = true;
				transform.localRotation = origRotation;
				if(origDirectionRight != rightDirection) transform.Rotate(new Vector3(0,1,0), 180.0f);
			}
		}
		
		// Int Random.Range(1,3) returns 1 or 2, so vertical motion happens on about half the
		// frames.
		if(Random.Range(1,3) == 1)
		{
			// Odd blocks of ySwipeFrame frames rise and even blocks sink; with 30, frames 30–59
			// rise.
			if((frameIndex / ySwipeFrame) % 2 == 1){
				upDirection = true;
			}else{
				upDirection = false;
			}
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + (upDirection ? ySpeed * Time.deltaTime : -ySpeed * Time.deltaTime),transform.localPosition.z);
		}
	}
}
