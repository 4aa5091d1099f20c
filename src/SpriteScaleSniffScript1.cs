/*
 * Uses the same random pulse timing as SpriteScaleSniffScript, but x and y grow together, so the
 * sprite swells uniformly by up to scaleMax and then shrinks back. The z scale keeps its current
 * value throughout.
 */
using System;
using UnityEngine;
public class SpriteScaleSniffScript1 : MonoBehaviour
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
			// Random.Range excludes the upper bound, so ratio 30 rolls 1 to 29 and starts roughly
			// once in 29 frames. A ratio of 2 never starts the pulse.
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
				// With scaleMax 0.1 and 30 frames, frame 15 scales both axes to 105% of the
				// original.
				float num = this.scaleMax * (float)this.frameIndex / (float)this.scaleFrameCount;
				this._sprite.transform.localScale = new Vector3(this.origScale.x * (1f + num), this.origScale.y * (1f + num), this._sprite.transform.localScale.z);
			}
			else if (this.frameIndex < this.scaleFrameCount * 2)
			{
				// On the way down, frame 45 gives 0.1 × (60 − 45) / 30 = 0.05, the mirror of frame
				// 15.
				float num2 = this.scaleMax * (float)(this.scaleFrameCount * 2 - this.frameIndex) / (float)this.scaleFrameCount;
				this._sprite.transform.localScale = new Vector3(this.origScale.x * (1f + num2), this.origScale.y * (1f + num2), this._sprite.transform.localScale.z);
			}
			else
			{
				// Restoring origScale exactly ends the pulse at its original size before the next
				// roll can start another.
				this._sprite.transform.localScale = this.origScale;
				this.animFlag = false;
			}
			this.frameIndex++;
		}
	}
}
