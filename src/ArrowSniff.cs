/*
 * Pulses this object's UISprite alpha while sniff is on: Update raises it by alphaStep each frame
 * and drops it back to alphaLevel once it passes 1. Turning sniff off puts the alpha back at
 * alphaLevel.
 */
using UnityEngine;

public class ArrowSniff : MonoBehaviour {

	float tweenTime;
	
	bool sniff;
	private UISprite _sprite;
	
	float alphaLevel = 0.6f;
	float alphaStep = 0.03f;
	
	// Use this for initialization
	void Start () {
		tweenTime = 0.2f;
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
		sniff = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(sniff){
			// From 0.6 at 0.03 per frame, alpha passes 1 on the 14th frame (1.02), so each pulse
			// lasts about 14 frames.
			_sprite.alpha = _sprite.alpha + alphaStep;
			if(_sprite.alpha > 1f) _sprite.alpha = alphaLevel;
			
			_sprite.MarkAsChanged();
		}
	}
	
	/// <summary>
	/// FadeInFinish and FadeOutFinish queue each other through iTween's onComplete, swinging the
	/// colour between opaque and 0.6 alpha over tweenTime, and the chain ends once sniff is false.
	/// </summary>
	void FadeInFinish(){
		if(!sniff) return;
		Debug.Log("Arrow sniff pang");
		iTween.ColorTo(gameObject,iTween.Hash("color",new Color(1f,1f,1f,1f),"time",tweenTime,"onComplete","FadeOutFinish","onCompleteTarget",gameObject));
	}
	
	void FadeOutFinish(){
		if(!sniff) return;
		Debug.Log("Arrow sniff ping");
		iTween.ColorTo(gameObject,iTween.Hash("color",new Color(1f,1f,1f,0.6f),"time",tweenTime,"onComplete","FadeInFinish","onCompleteTarget",gameObject));
	}
	
	public void Sniff(bool on){
		sniff = on;
		if(on){
		}
		else{
			_sprite.alpha = alphaLevel;
		}
	}
}
