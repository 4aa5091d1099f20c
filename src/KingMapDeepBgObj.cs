using UnityEngine;

/// <summary>
/// Moves a background layer with the map at a slower rate and slowly cycles the tint of four
/// sprites. Each update it sets its y from the map's y divided by SLOW_FACTOR. It then reads the
/// current colour back from the first sprite and moves each channel by one step toward its upper or
/// lower bound, turning at the bound. Finally it writes the result to all four sprites. Start seeds
/// that colour with the base values, so the first sprite's colour is the only stored colour state.
/// </summary>
public class KingMapDeepBgObj : MonoBehaviour {

    /// <summary>
    /// Base tint. Each channel swings within plus or minus its offset around this value; for
    /// example, red moves between 0.3253 and 0.5453.
    /// </summary>
    const float R_BASE = 0.4353f;
    const float G_BASE = 0.8353f;
    const float B_BASE = 0.8863f;

    const float R_OFF = 0.11f;
    const float G_OFF = 0.09f;
    const float B_OFF = 0.07f;

    /// <summary>
    /// Change per update. At 1/1000, red needs about 220 updates to cross from one bound to the
    /// other.
    /// </summary>
    const float R_STEP = 1/1000f;
    const float G_STEP = 1/1000f;
    const float B_STEP = 1/1000f;

    public GameObject mapObj;

    public UISprite colorBgSprite1;
    public UISprite colorBgSprite2;
    public UISprite colorBgSprite3;
    public UISprite colorBgSprite4;

    /// <summary>
    /// Start position. The map-driven offset is added to it each frame rather than accumulated.
    /// </summary>
    private Vector3 orgPos;

    private bool rDirectionFlag = true;
    private bool gDirectionFlag = true;
    private bool bDirectionFlag = true;

    /// <summary>
    /// Divisor of the map's y. With 3, a map y of -300 puts this layer at orgPos.y - 100.
    /// </summary>
    public float SLOW_FACTOR = 3;
    /// <summary>
    /// Applied only in Start. Update keeps whatever alpha it reads back from the first sprite.
    /// </summary>
    public float colorBgAlpha=0.8f;

    // Use this for initialization
    void Start()
    {
        orgPos = transform.localPosition;

        colorBgSprite1.color = new Color(R_BASE,G_BASE,B_BASE,colorBgAlpha);
        colorBgSprite2.color = new Color(R_BASE, G_BASE, B_BASE, colorBgAlpha);
        colorBgSprite3.color = new Color(R_BASE, G_BASE, B_BASE, colorBgAlpha);
        colorBgSprite4.color = new Color(R_BASE, G_BASE, B_BASE, colorBgAlpha);
    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition = new Vector3(orgPos.x, orgPos.y + mapObj.transform.localPosition.y / SLOW_FACTOR, orgPos.z);

        // Only sprite 1 is read; the other three are overwritten with its value every update.
        Color c = colorBgSprite1.color;
        float r = c.r;
        float g = c.g;
        float b = c.b;

        if (rDirectionFlag)
        {
            r += R_STEP;
            // Uses >=, so the channel turns once it reaches or passes the bound. It can overshoot
            // by up to one step.
            if (r >= R_BASE + R_OFF)
            {
                rDirectionFlag = false;
            }
        }
        else
        {
            r -= R_STEP;
            if (r <= R_BASE - R_OFF)
            {
                rDirectionFlag = true;
            }
        }

        if (gDirectionFlag)
        {
            g += G_STEP;
            if (g >= G_BASE + G_OFF)
            {
                gDirectionFlag = false;
            }
        }
        else
        {
            g -= G_STEP;
            if (g <= G_BASE - G_OFF)
            {
                gDirectionFlag = true;
            }
        }

        if (bDirectionFlag)
        {
            b += B_STEP;
            if (b >= B_BASE + B_OFF)
            {
                bDirectionFlag = false;
            }
        }
        else
        {
            b -= B_STEP;
            if (b <= B_BASE - B_OFF)
            {
                bDirectionFlag = true;
            }
        }

        colorBgSprite1.color = new Color(r, g, b,c.a);
        colorBgSprite2.color = new Color(r, g, b, c.a);
        colorBgSprite3.color = new Color(r, g, b, c.a);
        colorBgSprite4.color = new Color(r, g, b, c.a);
    }
}
