/*
 * Walks a crab along the chain of stage markers: it heads for a neighbouring stage position with
 * random jitter, waits a random number of frames, then picks the next neighbour, turning back at
 * stage 1 and at MapPanel.STAGE_NUM. Wait and jitter limits come from CrabManager's singleton,
 * positions from MapPanel.GetStagePosition, and the sprite animates only while walking.
 */
using UnityEngine;

public class CrabScript : MonoBehaviour {
	private const int CRAB_FRAME_GAP = 6;
	
	private int ySpeed;
	private int currentStage;
	private float size;
	
	private bool _moving = true;
	private Vector3 targetPos;
	
	private int waitFrameIndex = 0;
	private int waitFrameTarget = 0;
	
	private UISprite _sprite;
	
	private int frameIndex = 0;
	private int crabFrameIndex = 1;
	
	private bool moveDirection;
	
	public void InitParams(int ys, int cs, float s){
		ySpeed = ys;
		currentStage = cs;
		size = s;
	}
	
	// Use this for initialization
	void Start () {
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
		_moving = true;
		//here speed is randomly go left or right. Just for crab.
		moveDirection = Random.Range(1,3) == 1 ? true : false;
		//Prevent crabs out of bounds.
		if(currentStage == 1 && !moveDirection) moveDirection = true;
		if(currentStage == MapPanel.STAGE_NUM && moveDirection) moveDirection = false;
		
		// The target is the next or previous stage, shifted on each axis by an int Random.Range
		// from -maxPosOffset to maxPosOffset - 1, e.g. -20 to 19.
		targetPos = MapPanel.GetInstance().GetStagePosition(moveDirection ? currentStage+1 : currentStage-1);
		targetPos = new Vector3(
			targetPos.x + Random.Range(-CrabManager.GetInstance().maxPosOffset,CrabManager.GetInstance().maxPosOffset),
			targetPos.y + Random.Range(-CrabManager.GetInstance().maxPosOffset,CrabManager.GetInstance().maxPosOffset),
			targetPos.z
		);
	}
	
	// Update is called once per frame
	void Update () {
		if(_moving){
			// Step length is multiplied by size, so larger crabs walk faster.
			float localTick = ySpeed * Time.deltaTime * size;
			Vector3 localV = targetPos - transform.localPosition;
			
			// When the remaining distance fits in one step the crab snaps onto the target instead
			// of overshooting, then switches to waiting and updates its stage and direction.
			if(localTick >= localV.magnitude){
				transform.localPosition = targetPos;
				
				_moving = false;
				waitFrameIndex = 0;
				waitFrameTarget = Random.Range(CrabManager.GetInstance().minWaitFrame, CrabManager.GetInstance().maxWaitFrame);
				
				//Stage changed now.
				if(moveDirection) currentStage++;
				else currentStage--;
				
				//Prevent crabs out of bounds.
				if(currentStage == 1) moveDirection = true;
				if(currentStage == MapPanel.STAGE_NUM) moveDirection = false;
				
			}else{
				// Moves along the direction to the target by exactly localTick units.
				transform.localPosition += localV * (localTick / localV.magnitude);
			}
			
			//Update sprite index animation
			frameIndex ++;
			
			if(frameIndex % CRAB_FRAME_GAP == 0){
				crabFrameIndex++;
				// Cycles crab1 to crab4 and back to crab1, changing frame every six Update calls.
				if(crabFrameIndex > 4) crabFrameIndex = 1;
				
				_sprite.spriteName = "crab" + crabFrameIndex.ToString();
			}
			
		}else{
			waitFrameIndex++;
			// The wait lasts waitFrameTarget + 1 frames, after which the new target uses the stage
			// and direction already updated on arrival.
			if(waitFrameIndex > waitFrameTarget){
				_moving = true;
				
				targetPos = MapPanel.GetInstance().GetStagePosition(moveDirection ? currentStage+1 : currentStage-1);
				targetPos = new Vector3(
					targetPos.x + Random.Range(-CrabManager.GetInstance().maxPosOffset,CrabManager.GetInstance().maxPosOffset),
					targetPos.y + Random.Range(-CrabManager.GetInstance().maxPosOffset,CrabManager.GetInstance().maxPosOffset),
					targetPos.z
				);
			}
		}
	}
}
