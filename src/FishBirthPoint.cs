/*
 * Spawns fishCount swimming clones of baseObj around this point and keeps them, plus baseObj
 * itself, in fishObjs so UpdateFishesVisibility can switch them on or off by vertical distance.
 */
using UnityEngine;

public class FishBirthPoint : MonoBehaviour {
	private const int FISH_VISIBLE_GAP = 1200;
	
	public int leftBoundX = -30;
	public int rightBoundX = 30;
	
	public int minYSpeed = 0;
	public int maxSpeed = 30;
	public int minSpeed = 15;
	public int maxYSpeed = 10;
	public int ySwipeFrame = 30;
	
	public float maxSize = 1.2f;
	public float minSize = 0.8f;
	
	public int fishCount = 1;
	public int birthPosX = 30;
	public int birthPosY = 30;
	public string spriteNamePrefix = "Fish_";
	public int fishFrameGap = 5;
	public int fishFrameCount = 2;
	public int spriteDepth = 10;
	
	public bool rightDirection = false;
	
	private GameObject[] fishObjs;
	
	public GameObject baseObj;
	
	// Use this for initialization
	void Start () {
		GameObject go;
		float size;
		FishScript fs;
		
		int speed = Random.Range(minSpeed,maxSpeed);
		int ySpeed = Random.Range(minYSpeed,maxYSpeed);
		
		// The extra slot holds baseObj, filled after the loop.
		fishObjs = new GameObject[fishCount + 1];
		
		//init other fishes.
		for(int c = 0;c < fishCount;c ++){
			go = Instantiate(baseObj) as GameObject;
			go.transform.parent = transform;
			size = Random.Range(minSize,maxSize);
			// The position is set before InitParams because FishScript records it there as its
			// patrol origin; the int Random.Range gives -30 to 29 with the defaults.
			go.transform.localPosition = new Vector3(Random.Range(-birthPosX,birthPosX),Random.Range(-birthPosY,birthPosY),0f);
			
			fs = go.GetComponent(typeof(FishScript)) as FishScript;
			fs.InitParams(
			Random.Range(minSpeed,maxSpeed), 
			Random.Range(minYSpeed,maxYSpeed), 
			leftBoundX, 
			rightBoundX, 
			ySwipeFrame, 
			rightDirection,
			size,
			spriteNamePrefix,
			fishFrameGap,
			fishFrameCount,
			spriteDepth);
			
			fishObjs[c] = go;
		}
		
		fishObjs[fishCount] = baseObj;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void UpdateFishesVisibility(){
		// Returns quietly when called before Start has built the array.
		if(fishObjs == null) return;
		
		for(int i = 0;i < fishObjs.Length;i++){
			// The fish's local y is summed with this point's and its grandparent's local y; the
			// fish stays active only while that sum lies within plus or minus FISH_VISIBLE_GAP
			// (1200).
			if(Mathf.Abs(fishObjs[i].transform.localPosition.y + transform.localPosition.y + transform.parent.parent.localPosition.y) > FISH_VISIBLE_GAP){
				fishObjs[i].gameObject.active = false;
			}else{
				fishObjs[i].gameObject.active = true;
			}
		}
	}
}
