/*
 * A self-destructing effect. Each frame it grows the object by 4% of its starting scale and lowers
 * the alpha by 0.04. After about 25 frames the alpha reaches 0, the scale is about twice the
 * start, and the object is destroyed. The steps are counted per frame, not per second.
 */
using UnityEngine;

public class WhiteSquareScaleOut : MonoBehaviour {

	const float ALPHA_STEP = 0.04f;
	const float SCALE_STEP = 0.04f;

	float scaleAmt = 1;
	float alphaAmt = 1;
	Vector3 origScale;
  private UISprite _sprite;

  // Use this for initialization
  void Start() {
		origScale = transform.localScale;
    _sprite = GetComponent(typeof(UISprite)) as UISprite;
	}

  // Update is called once per frame
  void Update() {
    scaleAmt += SCALE_STEP;
    alphaAmt -= ALPHA_STEP;

    // Destroy is deferred, so the scale and alpha below are still applied during this final frame.
    if (alphaAmt <= 0) {
      Destroy(gameObject);
    }

    transform.localScale = new Vector3(origScale.x * scaleAmt, origScale.y * scaleAmt, origScale.z * scaleAmt);
    _sprite.alpha = alphaAmt;
	}
}
