using UnityEngine;

/// <summary>
/// Loops a water flow animation. A counter increases each update and a new zero-padded waterflow
/// frame is shown every second update. Past 60 updates the counter resets and the first frame shows
/// again.
/// </summary>
public class WaterFlowScript : MonoBehaviour 
{
    const int MAX_FRAMES = 30;
    const int FISH_JUMP_RATE = 100;
    const int JUMP_FRAME_GAP = 2;

    private UISprite _sprite;

    private bool jumping=false;

    private int fishFrameIndex = 0;
	// Use this for initialization
	void Start ()
    {
        _sprite = (UISprite)transform.FindChild("waterFlow").GetComponent(typeof(UISprite));

        _sprite.alpha = 1;
    }
	
	// Update is called once per frame
	void Update () 
    {
         fishFrameIndex++;
         if (fishFrameIndex > (MAX_FRAMES * 2))
         {
             fishFrameIndex = 0;
             _sprite.spriteName = "waterflow0001";

             return;
         }

         if (fishFrameIndex % JUMP_FRAME_GAP == 0)
         {
             // Counter 8 shows waterflow0004 and counter 60 shows waterflow0030.
             _sprite.spriteName = "waterflow" + (fishFrameIndex / 2).ToString("0000");
         }
	}
}
