/*
 * Animates a column of jellyfish made of baseObj plus clones stacked jellyFishGapY apart, each
 * with random size and x, cycling through "jf" sprite frames. Once per animation cycle each one
 * rises by moveStep times its scale, and one that passes maxPosY gets a new size and x and moves
 * back to minPosY. Update does this work only on every frameGap-th frame.
 */
using UnityEngine;

public class JellyFishManager : MonoBehaviour {
	
	private int frameIndex = 0;
	
	public GameObject baseObj;
	
	private GameObject[] jellyFishObjs;
	
	private UISprite[] jellyFishSprites;
	private int[] jellyFishFrameIndex;
	
	public int jellyFishTotalCount = 5;
	public int jellyFishGapY = 1000;
	public int jellyFishFrameCount = 20;
	
	public float jellyFishMaxSize = 1.2f;
	public float jellyFishMinSize = 0.8f;
	
	public int minOffsetX = -300;
	public int maxOffsetX = 300;
	
	public int minPosY = -650;
	public int maxPosY = 16350;
	
	public int frameGap = 4;
	
	public int moveStep = 20;
	
	// Use this for initialization
	void Start () {
		jellyFishObjs = new GameObject[jellyFishTotalCount];
		jellyFishSprites = new UISprite[jellyFishTotalCount];
		jellyFishFrameIndex = new int[jellyFishTotalCount];
		
		// Slot 0 is the template itself, so it is animated and recycled like the clones.
		jellyFishObjs[0] = baseObj;
		
		for(int sfi = 1; sfi < jellyFishTotalCount; sfi ++){
			jellyFishObjs[sfi] = Instantiate(baseObj) as GameObject;
			jellyFishObjs[sfi].transform.parent = baseObj.transform.parent;
			// Each clone is placed from the previous one, so with 5 objects and a gap of 1000 they
			// start at y, y+1000, up to y+4000.
			jellyFishObjs[sfi].transform.localPosition = jellyFishObjs[sfi - 1].transform.localPosition + new Vector3(0f,(float)jellyFishGapY,0f);
		}
		
		float localSize;
		for(int ifi = 0;ifi < jellyFishTotalCount;ifi ++){
			//Size
			localSize = Random.Range(jellyFishMinSize,jellyFishMaxSize);
			jellyFishObjs[ifi].transform.localScale = new Vector3(localSize,localSize,1f);
			//PosX
			jellyFishObjs[ifi].transform.localPosition = new Vector3(
				Random.Range(minOffsetX,maxOffsetX),
				jellyFishObjs[ifi].transform.localPosition.y,
				jellyFishObjs[ifi].transform.localPosition.z);
			//Sprite
			jellyFishSprites[ifi] = jellyFishObjs[ifi].transform.FindChild("fish").GetComponent(typeof(UISprite)) as UISprite;
			// Int Random.Range excludes its max, so starting frames are 1 to 19 with 20 frames,
			// which staggers the rises.
			jellyFishFrameIndex[ifi] = Random.Range(1,jellyFishFrameCount);
		}
	}
	
	// Update is called once per frame
	void Update () {
		frameIndex++;
		
		// With frameGap 4 the work runs on frames 1, 5, 9 and so on, so a full 20-frame cycle
		// spans 80 Update calls.
		if(frameIndex % frameGap != 1) return;
		
		for(int fi = 0;fi < jellyFishTotalCount;fi++){
			// ToString("00") pads to two digits, e.g. frame 7 gives "jf07".
			jellyFishSprites[fi].spriteName = "jf" + jellyFishFrameIndex[fi].ToString("00");
			jellyFishSprites[fi].MakePixelPerfect();
			
			// The rise happens when frame 1 is shown; with scale 1.1 and moveStep 20 the jellyfish
			// moves up 22 units.
			if(jellyFishFrameIndex[fi] == 1){
				jellyFishObjs[fi].transform.localPosition = new Vector3(
					jellyFishObjs[fi].transform.localPosition.x,
					jellyFishObjs[fi].transform.localPosition.y + moveStep * jellyFishObjs[fi].transform.localScale.x,
					jellyFishObjs[fi].transform.localPosition.z);

				if(jellyFishObjs[fi].transform.localPosition.y > maxPosY){
					//Size
					float tmpSize = Random.Range(jellyFishMinSize,jellyFishMaxSize);
					jellyFishObjs[fi].transform.localScale = new Vector3(tmpSize,tmpSize,1f);
					//PosX
					jellyFishObjs[fi].transform.localPosition = new Vector3(
						Random.Range(minOffsetX,maxOffsetX),
						jellyFishObjs[fi].transform.localPosition.y,
						jellyFishObjs[fi].transform.localPosition.z);
					//PosY
					jellyFishObjs[fi].transform.localPosition = new Vector3(
						jellyFishObjs[fi].transform.localPosition.x,
						minPosY,
						jellyFishObjs[fi].transform.localPosition.z);
					
				}
			}
			
			jellyFishFrameIndex[fi]++;
			if(jellyFishFrameIndex[fi] > jellyFishFrameCount){
				jellyFishFrameIndex[fi] = 1;
			}
		}
	}
}
