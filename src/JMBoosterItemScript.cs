/*
 * Drives one booster slot's icon. SetLocked picks the background sprite and shows either the
 * number badge or the "duihao" sprite, and a click forwards this slot's bIndex to the booster
 * panel instance.
 */
using UnityEngine;
public class JMBoosterItemScript : MonoBehaviour
{
	private UISprite _sprite;

	private UISprite _numSprite;

	private UISprite _duihaoSprite;

	/// <summary>
	/// bIndex is appended to "propsBoost" to choose the unlocked background, so slot 2 shows
	/// "propsBoost2".
	/// </summary>
	public int bIndex = 1;

	private void Start()
	{
		// These child names must match exactly, because FindChild returns null for a missing child
		// and the GetComponent call on it then throws.
		this._sprite = (this.transform.FindChild("background").GetComponent(typeof(UISprite)) as UISprite);
		this._numSprite = (this.transform.FindChild("numIcon").GetComponent(typeof(UISprite)) as UISprite);
		this._duihaoSprite = (this.transform.FindChild("duihao").GetComponent(typeof(UISprite)) as UISprite);
	}

	private void Update()
	{
	}

	/// <summary>
	/// When l is true the slot shows the lock sprite and hides both overlays. Otherwise e decides
	/// between the badge and the "duihao" sprite.
	/// </summary>
	public void SetLocked(bool l, bool e)
	{
		if (l)
		{
			this._sprite.spriteName = "propsLock";
			this._numSprite.alpha = 0f;
			this._duihaoSprite.alpha = 0f;
		}
		else
		{
			this._sprite.spriteName = "propsBoost" + this.bIndex;
			this._numSprite.alpha = 1f;
			this._duihaoSprite.alpha = 0f;
			// When e is true the number badge is hidden and the "duihao" sprite shows in its
			// place.
			if (e)
			{
				this._numSprite.spriteName = "propsBoostNum1";
				this._numSprite.alpha = 0f;
				this._duihaoSprite.alpha = 1f;
			}
			else
			{
				this._numSprite.spriteName = "propsBoost+";
				this._numSprite.alpha = 1f;
				this._duihaoSprite.alpha = 0f;
			}
		}
	}

	private void OnClick()
	{
		JMBoosterPanel.GetInstance().NotifyBoosterItemClicked(this.bIndex);
	}
}
