/*
 * Plays a frame-by-frame sprite effect, then fades and destroys it, taking its parameters from the
 * CDSkillEffectData singleton. Only effect id 7 has data; its array holds width, height, frames,
 * frame speed, scale, last frames and radius, in the order the getters read them.
 */
using UnityEngine;

public class CDSkillEffect : MonoBehaviour {
	private const float ALPHA_DISAPPEAR_STEP = 0.08f;
	public const float SCALE_FACTOR = 0.7f;

	private UISprite sprite;
	private string spriteNamePrefix;
	private int totalFrames;
	private int frameSpeed;
	private int lastFrames;
	private bool startDisappearFlag;
	private int frameIndex;

	// Use this for initialization
	void Start () {
		sprite = (UISprite)GetComponent(typeof(UISprite));
	}
	
	// Update is called once per frame
	void Update () {
		// Each sprite frame lasts frameSpeed updates, so InitParams must run first with a nonzero
		// speed. With speed 9, frameIndex 20 shows frame 3. A negative lastFrames fades once the
		// frame number passes totalFrames: with 7 frames, at frameIndex 63. Zero never fades.
		frameIndex++;
		if (lastFrames>0 && frameIndex > lastFrames) {
			frameIndex = 0;
			startDisappearFlag = true;
		}
		if (lastFrames<0 && frameIndex/frameSpeed + 1> totalFrames) {
			startDisappearFlag = true;
		}
		sprite.spriteName = spriteNamePrefix + "_" + ((frameIndex/frameSpeed)+1);
		
		if (startDisappearFlag) {
			// At 0.08 per update, a fully opaque effect is destroyed on the thirteenth fading
			// update.
			sprite.alpha-=ALPHA_DISAPPEAR_STEP;
			if (sprite.alpha<=0) {
				Destroy(gameObject);
			}
		}
	}
	
	public void InitParams(string prefix, int frames, int fs, int lf) {
		spriteNamePrefix = prefix;
		totalFrames = frames;
		frameSpeed = fs;
		lastFrames = lf;
	}
}

public class CDSkillEffectData {
	private static CDSkillEffectData _instance;
	private float[] _data;
	private float[] swordEffectData = new float[]{142, 111, 7, 9, 0.8f, -1, 30};

	private CDSkillEffectData() {
	}
	
	public static CDSkillEffectData GetInstance() {
		if (_instance==null) {
			_instance =new CDSkillEffectData();
		}
		return _instance;
	}
	
	/// <summary>
	/// Every getter calls this first; any id other than 7 leaves _data null, so the getter throws.
	/// </summary>
	private void SetData(int effectId) {
		_data = null;
		switch (effectId)
		{
		case 7:
			_data = swordEffectData;
			break;
		default:
			break;
		}
	}

	public int GetEffectWidth(int effectId) {
		SetData(effectId);
		return (int)_data[0];
	}

	public int GetEffectHeight(int effectId) {
		SetData(effectId);
		return (int)_data[1];
	}
	
	public int GetEffectFrames(int effectId) {
		SetData(effectId);
		return (int)_data[2];
	}
	
	public int GetEffectFrameSpeed(int effectId) {
		SetData(effectId);
		return (int)_data[3];
	}
	
	public float GetEffectScale(int effectId) {
		SetData(effectId);
		return _data[4];
	}
	
	public int GetLastFrames(int effectId) {
		SetData(effectId);
		return (int)_data[5];
	}
	
	public int GetRadis(int effectId) {
		SetData(effectId);
		return (int)_data[6];
	}
	
	public string GetEffectSprteNamePrefix(int effectId) {
		switch (effectId)
		{
		case 7:
			return "SwordEffect";
		default:
			break;
		}
		// Unknown ids get an empty prefix.
		return string.Empty;
	}
}
