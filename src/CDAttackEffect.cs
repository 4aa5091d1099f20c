/*
 * Plays a one-shot sprite animation on a UISprite: each Update moves to the next numbered frame
 * name, then fades the sprite until the object destroys itself. Per-effect sizes and timings come
 * from a lazily created shared table keyed by effect id 1 or 2. InitParams must be called with a
 * nonzero frame speed before the first Update, since the frame number is divided by it.
 */
using UnityEngine;

public class CDAttackEffect : MonoBehaviour{

	private UISprite sprite;
	private string spriteNamePrefix;
	private int totalFrames;             
    private int frameSpeed;              //the speed of the animation
	private int lastFrames;

	private bool startDisappearFlag;

	private int frameIndex = 0;

	private const float ALPHA_DISAPPEAR_STEP = 0.08f;

	public const float SCALE_FACTOR = 0.7f;

    // Use this for initialization
    void Start () {
        sprite = GetComponent(typeof(UISprite)) as UISprite;

	}
	
	// Update is called once per frame
	void Update () {

        // Fire effect example: frame speed 9 and last frame 75 give names _1 to _9 (75 / 9 + 1).
        // At count 76 the count wraps to 0 and the fade begins, while the frames keep cycling.
        frameIndex++;
        if (frameIndex > lastFrames)
        {
            frameIndex = 0;
			startDisappearFlag = true;
        }
        //设置动画
        sprite.spriteName = spriteNamePrefix + "_" + (frameIndex / frameSpeed + 1);
		//结束动画

		if(startDisappearFlag){
			// At 0.08 per frame, an opaque sprite reaches zero after 13 frames.
			sprite.alpha -= ALPHA_DISAPPEAR_STEP;
			if(sprite.alpha <= 0){
				Destroy(gameObject);
			}
		}

	}

	public void InitParams(string prefix, int frames, int fs, int lf){
		spriteNamePrefix = prefix;
		totalFrames = frames;
		frameSpeed = fs;
		lastFrames = lf;
	}
}

public class CDAttackEffectData{

	private static	CDAttackEffectData _instance = null;
	private float [] _data;
    private float[] fireEffectData = new float[]{40,36,16,9,0.8f,75};
	private float[] bomb1EffectData = new float[]{60,60,5,7,1.5f,28}; 

	private CDAttackEffectData(){}

	public static CDAttackEffectData GetInstance(){
		if(_instance == null)
		{
			_instance = new CDAttackEffectData();
		}
		return _instance;
	}

	/// <summary>
	/// Ids other than 1 and 2 leave _data null, so every numeric getter throws for them.
	/// </summary>
	private void SetData(int effectId){
		_data = null;
		switch(effectId){
		case 1:
			_data = fireEffectData;
			break;
		case 2:
			_data = bomb1EffectData;
			break;
		}
	}

	/// <summary>
	/// The array slots are read in this order: width, height, frames, frame speed, scale, last
	/// frames.
	/// </summary>
	public int GetEffectWidth(int effectId){
		SetData(effectId);
		return (int)(_data[0]);
	}

	public int GetEffectHeight(int effectId){
		SetData(effectId);
		return (int)(_data[1]);
	}

	public int GetEffectFrames(int effectId){
		SetData(effectId);
		return (int)(_data[2]);
	}
	
	public int GetEffectFrameSpeed(int effectId){
		SetData(effectId);
		return (int)(_data[3]);
	}

	public float GetEffectScale(int effectId){
		SetData(effectId);
		return _data[4];
	}

	public int GetLastFrames(int effectId){
		SetData(effectId);
		return (int)(_data[5]);
	}

	public string GetEffectSprteNamePrefix(int effectId){
		switch(effectId){
		case 1:
			return "FireEffect";
		case 2:
			return "Bomb1Effect";
		default:
			break;
		}
		return string.Empty;
	}
}
