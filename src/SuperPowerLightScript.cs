/*
 * A short-lived spinning flash. Start makes the sprite slightly transparent and draws it in front.
 * It then grows the sprite from 10 to 80 in 0.08 s, and the callback shrinks it to 1 in 0.16 s. A
 * second callback destroys the object. Update rotates it the whole time.
 */
using UnityEngine;

public class SuperPowerLightScript : MonoBehaviour {

  const int ROTATE_SPEED = 300;
  const float TWEEN_TIME_1 = 0.08f;
  const float TWEEN_TIME_2 = 0.16f;

  private UISprite _sprite;

	// Use this for initialization
	void Start () {
    _sprite = GetComponent(typeof(UISprite)) as UISprite;
    _sprite.alpha = 0.8f;
    _sprite.depth = 130;
    transform.localScale = new Vector3(10, 10, 1);
    iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(80, 80, 1), "time", TWEEN_TIME_1,
        "islocal", true, "easetype", iTween.EaseType.linear, "onComplete", "TweenComplete1", "onCompleteTarget", gameObject));

	}

  /// <summary>
  /// iTween calls this by name on this object once the growth tween ends.
  /// </summary>
  void TweenComplete1() {
    iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", TWEEN_TIME_2,
        "islocal", true, "easetype", iTween.EaseType.linear, "onComplete", "TweenComplete2", "onCompleteTarget", gameObject));
  }

  void TweenComplete2() {
    Destroy(gameObject);
  }

	// Update is called once per frame
	void Update () {
    // The rotation is scaled by frame time, so the speed is 300 degrees per second. A 1/60 s frame
    // turns it 5 degrees.
    this.transform.Rotate(new Vector3(0, 0, 1), ROTATE_SPEED * (Time.deltaTime));
  }

}
