/*
 * Selectable entry that reports to JMPurchaseWindow rather than the coins window. It reads the
 * parent two levels up and parses its index from the parent name from the 13th character on.
 */
using UnityEngine;
public class JMPurchaseCoinsItemScript : MonoBehaviour
{
	private int itemIndex = 1;

	private JMPurchaseWindow purchaseWindow;

	private UISprite _sprite;

	private void Start()
	{
		string name = base.transform.parent.name;
		this.itemIndex = int.Parse(name.Substring(12));
		this.purchaseWindow = (base.transform.parent.parent.GetComponent(typeof(JMPurchaseWindow)) as JMPurchaseWindow);
		this._sprite = (base.GetComponent(typeof(UISprite)) as UISprite);
	}

	private void OnClick()
	{
		this.purchaseWindow.NotifyItemClicked(this.itemIndex);
	}

	public void UnSelect()
	{
		// Indexes below 2 are never tinted, so the first entry keeps its own colour whether
		// selected or not.
		if (this.itemIndex < 2)
		{
			return;
		}
		this._sprite.color = new Color(1f, 1f, 1f, 1f);
	}

	public void Select()
	{
		if (this.itemIndex < 2)
		{
			return;
		}
		this._sprite.color = new Color(1f, 0.8f, 0f, 1f);
	}
}
