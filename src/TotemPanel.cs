/*
 * Shows a fading score-multiplier sprite and reports the current multiplier. Start finds the totem
 * children, sets the factor to 0 and hides the sprite. Each Update measures the milliseconds since
 * scoreSetTime. Past 10000 ms it resets the factor and hides the sprite. Otherwise it fades the
 * sprite and picks the x2 to x5 image with a splash. GetScoreFactor gives callers at least 1.
 */
using UnityEngine;

public class TotemPanel : MonoBehaviour {

  /// <summary>
  /// This is the multiplier lifetime in milliseconds, compared against the elapsed time in Update.
  /// </summary>
  const int FACTOR_LAST_TIME = 10000;

  static TotemPanel _instance;
  private UISprite _totemSprite;
  private ParticleEmitter _totemEye1;
  private ParticleEmitter _totemEye2;

  private int scoreFactor;
  /// <summary>
  /// This holds the default DateTime until it is assigned. The elapsed time is then far above 10000
  /// ms, so Update keeps the factor at 0.
  /// </summary>
  private System.DateTime scoreSetTime;
  private UISprite _scoreFactorSprite;
  private ScoreFactorSplash _splashSprite;

  void Start() {
    _instance = this;
    _totemSprite = (transform.FindChild("Sprite (TotemGreen)").GetComponent(typeof(UISprite))) as UISprite;
    _totemEye1 = (transform.FindChild("TotemEyeFireLeft").GetComponent(typeof(ParticleEmitter))) as ParticleEmitter;
    _totemEye2 = (transform.FindChild("TotemEyeFireRight").GetComponent(typeof(ParticleEmitter))) as ParticleEmitter;
    _scoreFactorSprite = (transform.FindChild("Sprite (x2)").GetComponent(typeof(UISprite))) as UISprite;
    scoreFactor = 0;
    _scoreFactorSprite.alpha = 0;
    _splashSprite = _scoreFactorSprite.GetComponent(typeof(ScoreFactorSplash)) as ScoreFactorSplash;
    _splashSprite.Splash(false);

    ShowTotem(-1);
  }

  // Update is called once per frame
  void Update() {
    System.DateTime cur = System.DateTime.Now;
    float diff = (float)cur.Subtract(scoreSetTime).TotalMilliseconds;

    // Past the lifetime, the factor and the visuals are reset every frame.
    if (diff > FACTOR_LAST_TIME) {
      _scoreFactorSprite.alpha = 0;
      scoreFactor = 0;
      _splashSprite.Splash(false);
      return;
    }

    // The sprite fades linearly. At 0 ms alpha is 1.2, at 2000 ms it is 1.0, and at 10000 ms it is
    // 0.2, after which the sprite is hidden.
    _scoreFactorSprite.alpha = 1.2f - (diff / FACTOR_LAST_TIME);
    switch (scoreFactor) {
      case 2:
        _scoreFactorSprite.spriteName = "x2";
        _splashSprite.Splash(true);
        break;
      case 3:
        _scoreFactorSprite.spriteName = "x3";
        _splashSprite.Splash(true);
        break;
      case 4:
        _scoreFactorSprite.spriteName = "x4";
        _splashSprite.Splash(true);
        break;
      case 5:
        _scoreFactorSprite.spriteName = "x5";
        _splashSprite.Splash(true);
        break;
      // Factors outside 2 to 5 hide the sprite even within the lifetime.
      default:
        _scoreFactorSprite.alpha = 0;
        _splashSprite.Splash(false);
        break;
    }
  }

  public static TotemPanel GetInstance() {
    return _instance;
  }

  public int GetScoreFactor() {
    // The factor is clamped to at least 1, so 0 or a negative value gives 1 and 3 gives 3.
    return scoreFactor > 0 ? scoreFactor : 1;
  }

  public void ShowTotem(int type) {
  }
}
