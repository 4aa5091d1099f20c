using UnityEngine;

// Summary: Runs on game objects for about 2s.
// This script is used to destroy surprise box after 2 seconds.
public class DestroyMe2S : MonoBehaviour
{
    // Life time by frame count.
    private const int LIFE_TIME_BY_FRAME_COUNT = 50;
    
    // Frame count
    private int _frames;

    public DestroyMe2S()
    {
    }

    // Use this for initialization
    void Start()
    {
        _frames = 0;
    }

    // Update is called once per frame
    void Update()
    {
        _frames++;
        // The object lasts 51 frames, which is about 2 s only at roughly 25 fps, since the count
        // is in frames and not in time.
        if (_frames > LIFE_TIME_BY_FRAME_COUNT)
        {
            Destroy(base.gameObject);
        }
    }
}
