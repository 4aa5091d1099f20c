using UnityEngine;

/// <summary>
/// Animates a cow by switching its sprite between cow1 and cow2 according to lowHead, with a random
/// chance to flip that flag every FRAME_GAP frames.
/// </summary>
public class CowScript : MonoBehaviour 
{
    private const int FRAME_GAP = 100;

    private UISprite _sprite;

    private bool lowHead = true;

    private int frameIndex = 0;
	// Use this for initialization
	void Start ()
    {
        _sprite = (UISprite)transform.FindChild("cowSprite").GetComponent(typeof(UISprite));
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (lowHead)
        {
            _sprite.spriteName = "cow1";
        }
        else
        {
            _sprite.spriteName = "cow2";
        }

        frameIndex++;
        if (frameIndex % FRAME_GAP == 0)
        {
            // Integer Range excludes its upper bound, so rate is 1, 2 or 3. Only 1 flips the head,
            // which gives a one-in-three chance every 100 frames.
            int rate = UnityEngine.Random.Range(1, 4);
            if (rate == 1)
            {
                lowHead = !lowHead;
            }
        }
	}
}
