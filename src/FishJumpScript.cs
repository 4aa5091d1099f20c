using UnityEngine;

/// <summary>
/// Plays an occasional fish jump. The sprite stays hidden until a random roll starts a jump. It
/// then shows a new numbered fish frame every second update and hides the sprite again when the
/// sequence ends.
/// </summary>
public class FishJumpScript : MonoBehaviour 
{
    const int MAX_FRAMES = 33;
    const int FISH_JUMP_RATE = 100;
    const int JUMP_FRAME_GAP = 2;

    private UISprite _sprite;

    private bool jumping=false;

    private int fishFrameIndex = 0;
	// Use this for initialization
	void Start ()
    {
        _sprite = (UISprite)transform.FindChild("fishSprite").GetComponent(typeof(UISprite));

        _sprite.alpha = 0;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (jumping)
        {
            fishFrameIndex++;
            // A jump lasts MAX_FRAMES*2 = 66 updates. On update 67 the sprite is hidden and idle
            // rolling resumes.
            if (fishFrameIndex > (MAX_FRAMES * 2))
            {
                jumping = false;
                _sprite.alpha = 0;
                return;
            }

            if (fishFrameIndex % JUMP_FRAME_GAP == 0)
            {
                // The frame name is the index halved and padded to four digits. For example, index
                // 10 shows fish0005, and the last frame, at index 66, is fish0033.
                _sprite.spriteName = "fish" + (fishFrameIndex / 2).ToString("0000");
            }
        }
        else
        {
            // Integer Range(1, 100) returns 1 to 99, so each idle frame has a 1 in 99 chance to
            // start a jump.
            int rate = UnityEngine.Random.Range(1, FISH_JUMP_RATE);
            if (rate <= 1)
            {
                jumping = true;
                fishFrameIndex = 0;
                _sprite.alpha = 1;
                _sprite.spriteName = "fish0001";
            }
        }
	}
}
