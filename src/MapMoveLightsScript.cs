using UnityEngine;

/// <summary>
/// Moves one light downward by ySpeed units per second and destroys it once it drops below the
/// manager's minPosY. Its alpha pulses: it falls by alphaStep each frame to zero, then rises back
/// to its starting alpha. InitParams must be called before Start, as the manager does right after
/// instantiating.
/// </summary>
public class MapMoveLightsScript : MonoBehaviour {

    private int ySpeed;
    private float startupAlpha;
    private float alphaStep;

    private UISprite _sprite;

    private bool alphaDirection=true;

    public void InitParams(int ys, float sa,float ast) 
    {
        ySpeed = ys;
        startupAlpha = sa;
        alphaStep = ast;
    }

	// Use this for initialization
	void Start () 
    {
        _sprite = (UISprite)GetComponent(typeof(UISprite));

        // A random red value with full green and blue gives a tint anywhere from cyan to white.
        _sprite.color = new Color( UnityEngine.Random.Range(0f,1f),1,1,1);
        _sprite.alpha = startupAlpha;
	}
	
	// Update is called once per frame
	void Update () 
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - ySpeed*Time.deltaTime, transform.localPosition.z);
	
        // Requires the manager's instance to be set. The return stops the alpha logic from running
        // after Destroy.
        if (transform.localPosition.y < MapMoveLightsManager.GetInstance().minPosY)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }

        if (alphaDirection)
        {
            _sprite.alpha -= alphaStep;
            // The pulse turns at zero and at startupAlpha. For example, with alpha 0.6 and step
            // 0.006, each half takes 100 frames, so a full pulse takes 200.
            if (_sprite.alpha <= 0)
            {
                alphaDirection = false;
            }
        }
        else
        {
            _sprite.alpha += alphaStep;
            if (_sprite.alpha >= startupAlpha)
            {
                alphaDirection = true;
            }
        }
    }
}
