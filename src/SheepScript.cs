using UnityEngine;

/// <summary>
/// Animates a grazing sheep. While the head is down, it alternates sheep1 and sheep2 every 20
/// frames, with a one-in-15 chance at each switch to raise its head. Once raised, it shows sheep5
/// until the counter passes 72, then lowers again. A click raises the head at once.
/// </summary>
public class SheepScript : MonoBehaviour 
{
    const int FRAME_GAP = 20;

    const int UP_FRAME_MAX = 72;

    private UISprite _sprite;

    private bool lowHead = true;

    private int frameIndex = 0;

	// Use this for initialization
	void Start () 
    {
        _sprite = (UISprite)transform.FindChild("sheepSprite").GetComponent(typeof(UISprite));
	}
	
	// Update is called once per frame
	void Update () 
    {
        frameIndex++;
        if (!lowHead)
        {
            _sprite.spriteName = "sheep5";
            // frameIndex restarts at 0 when the head rises, so the head stays up for 73 frames.
            if (frameIndex > UP_FRAME_MAX)
            {
                frameIndex = 0;
                lowHead = true;   
            }
            return;
        }

        if (frameIndex % FRAME_GAP == 0)
        {
            // Odd multiples of 20 show sheep1 and even ones sheep2; frame 20 gives sheep1 and 40
            // gives sheep2.
            if ((frameIndex / FRAME_GAP) % 2 == 1)
            {
                _sprite.spriteName = "sheep1";
            }
            else
            {
                _sprite.spriteName = "sheep2";
            }

            if (UnityEngine.Random.Range(1, 16) == 1)
            {
                frameIndex = 0;
                lowHead = false;
            }
        }
	}
    
    void OnClick()
    {
        lowHead = false;
        frameIndex = 0;
    }
}
