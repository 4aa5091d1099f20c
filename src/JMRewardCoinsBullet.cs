/*
 * Flies a reward coin sprite to a target object, then credits StagePassPanel with 10 coins.
 * SetTargetObj must be called before the flight begins, and SetDelayFrames can stagger coins.
 * Update waits, flies for TOTAL_FRAMES frames and then destroys the object.
 */
using UnityEngine;

public class JMRewardCoinsBullet : MonoBehaviour {

    public const int TOTAL_FRAMES = 30;
    public const int DELAY_FACTOR = 2;
    public const float OFFSET_FACTOR = 0.5f; // the bullet curve

    private UISprite _sprite;
    private int frameIndex;
    private int dFrameIndex;
    private int delayFrames = 1;

    private GameObject targetObject;
    private Vector3 moveAmt;


	// Use this for initialization
	void Start () {

        _sprite = GetComponent(typeof(UISprite)) as UISprite;
        frameIndex = 0;
        dFrameIndex = 0;

        _sprite.depth = 200;
        this.transform.localScale = new Vector3(40, 40, 1);
        _sprite.alpha = 0;
        
	}
	
	// Update is called once per frame
	void Update () {
        frameIndex++;

        // Waiting phase, hidden by the alpha of 0 set in Start; with delayFrames 3 this covers
        // frames 1–5.
        if (frameIndex < delayFrames * DELAY_FACTOR)
        {
 
            // wait
        }
        else if (frameIndex < delayFrames * DELAY_FACTOR + TOTAL_FRAMES)
        {
            _sprite.alpha = 1;
            // Moves the remaining distance divided by the remaining frames; the divisor is 1 on
            // the last flight frame, so that step lands on the target.
            moveAmt = (targetObject.transform.localPosition - this.transform.localPosition) / (delayFrames * DELAY_FACTOR + TOTAL_FRAMES - frameIndex);
            this.transform.localPosition += moveAmt;
            // A lift of remaining frames × 0.5 is cancelled by the next step's distance, which
            // bends the path; the last step leaves the sprite 0.5 above the target.
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + (delayFrames * DELAY_FACTOR + TOTAL_FRAMES - frameIndex) * OFFSET_FACTOR, this.transform.localPosition.z);
        }
        else
        {
            this.gameObject.name = "tobedestroyed";
            Destroy(this.gameObject);

            StagePassPanel.GetInstance().AddRewardCoins(10);
        }
	}

    public void SetDelayFrames(int d)
    {
        delayFrames = d;
    }

    public void SetTargetObj(GameObject target)
    {
        targetObject = target;
        // Only an initial value; Update recomputes moveAmt on each flight frame.
        moveAmt = (target.transform.localPosition - this.transform.localPosition)/TOTAL_FRAMES;
    }
}
