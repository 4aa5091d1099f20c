/*
 * Randomly triggers a squash-and-stretch pulse on the attached sprite. While idle, each frame
 * rolls a chance to start. Once started, the sprite widens and flattens over scaleFrameCount
 * frames, eases back over as many frames again, and then returns exactly to its original scale.
 */
using System;
using UnityEngine;
public class SpriteScaleSniffScript : MonoBehaviour
{
	private Vector3 origScale;

	private int frameIndex;

	public int scaleFrameCount = 30;

	public float scaleMax = 0.1f;

	public int ratio = 30;

	private UISprite _sprite;

	private bool animFlag;

	private void Start()
	{
		this._sprite = (base.GetComponent(typeof(UISprite)) as UISprite);
		this.origScale = this._sprite.transform.localScale;
		this.frameIndex = 0;
	}

	private void Update()
	{
		if (!this.animFlag)
		{
			// Random.Range with int bounds excludes the maximum, so with ratio 30 the roll is 1 to
			// 29 and hits 2 about once in 29 frames. A ratio of 2 always rolls 1, so the pulse
			// never starts.
			if (UnityEngine.Random.Range(1, this.ratio) == 2)
			{
				this.animFlag = true;
				this.frameIndex = 0;
			}
		}
		else
		{
			if (this.frameIndex < this.scaleFrameCount)
			{
				// With scaleMax 0.1 and 30 frames, frame 15 gives 0.05, so x grows by 5% and y
				// shrinks by 5%.
				float num = this.scaleMax * (float)this.frameIndex / (float)this.scaleFrameCount;
				this._sprite.transform.localScale = new Vector3(this.origScale.x * (1f + num), this.origScale.y * (1f - num), this._sprite.transform.localScale.z);
			}
			else if (this.frameIndex < this.scaleFrameCount * 2)
			{
				// Frames 30 to 59 ramp back down; for example, frame 45 gives 0.1 × 15 / 30 =
				// 0.05.
				float num2 = this.scaleMax * (float)(this.scaleFrameCount * 2 - this.frameIndex) / (float)this.scaleFrameCount;
				this._sprite.transform.localScale = new Vector3(this.origScale.x * (1f + num2), this.origScale.y * (1f - num2), this._sprite.transform.localScale.z);
			}
			else
			{
				// At frame 60 the sprite snaps back to origScale and goes idle, which removes any
				// rounding left from the ramp.
				this._sprite.transform.localScale = this.origScale;
				this.animFlag = false;
			}
			this.frameIndex++;
		}
	}
}
