/*
 * Spawns bubbles under this transform on a frame schedule and gives each one a random size,
 * lifetime, fade rate and sway phase through BubbleScript.InitParams. The bubble template comes
 * from BubbleManager's static instance, which is set in that manager's Start, so it is null until
 * then.
 */
using UnityEngine;

public class BubbleBirthPoint : MonoBehaviour {
	public int minSize = 15;
	public int maxSize = 24;
	public int ySpeed = 80;
	public int xSpeed = 10;
	public int xSwipeFrame = 20;
	public int lifeFrameMax = 160;
	public int lifeFrameMin = 90;
	public float disappearAlphaStepMin = 0.004f;
	public float disappearAlphaStepMax = 0.01f;
	public float scaleOut1Step = 1.004f;
	public float scaleOut2Step = 0.995f;
	public float startAlpha = 0.7f;
	public int birthRate = 100;
	
	//"frame1BirthFrameTime" is used to control the normal bubbles.
	public int frame1BirthFrameTime = 20;
	public int frame2BirthFrameTime;
	public int frame3BirthFrameTime;
	
	int frameIndex = 0;
	
	// Use this for initialization
	void Start () {
		// Start overwrites the inspector values, so the periods are always 200, 2000 and 4000
		// frames.
		frame1BirthFrameTime = 200;
		frame2BirthFrameTime = 2000;
		frame3BirthFrameTime = 4000;
	}
	
	// Update is called once per frame
	void Update () {
		frameIndex++;
		// A frame that matches several periods still spawns only one bubble; frame 4000 matches
		// all three.
		if((frame1BirthFrameTime > 0 && frameIndex % frame1BirthFrameTime == 0) || 
		(frame2BirthFrameTime > 0 && frameIndex % frame2BirthFrameTime == 0) ||
		(frame3BirthFrameTime > 0 && frameIndex % frame3BirthFrameTime == 0)) {
			GameObject go = Instantiate(BubbleManager.GetInstance().baseBubbleObj) as GameObject;
			
			go.transform.parent = transform;
			
			// The int bounds select the int overload of Random.Range, whose max is exclusive, so
			// sizes run from 15 to 23 and lifetimes from 90 to 159 frames.
			float size = Random.Range(minSize, maxSize);
			go.transform.localScale = new Vector3(size,size,1f);
						
			go.transform.localPosition = new Vector3(0f,0f,0f);
			
			BubbleScript bs = go.GetComponent(typeof(BubbleScript)) as BubbleScript;
			
			bs.InitParams(
			ySpeed, 
			xSpeed, 
			xSwipeFrame, 
			Random.Range(lifeFrameMin,lifeFrameMax),
			Random.Range(disappearAlphaStepMin,disappearAlphaStepMax), 
			Random.Range(0,xSwipeFrame), 
			scaleOut1Step,
			scaleOut2Step,
			startAlpha);
		}
		
		// Resetting at the largest period keeps the counter bounded and restarts the whole
		// schedule.
		if(frameIndex >= frame3BirthFrameTime){
			frameIndex = 0;
		}
	}
}
