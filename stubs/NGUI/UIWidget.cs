// Stands in for NGUI 2.x UIWidget: the base of the drawn widgets; it keeps what is set on it.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	// Nothing is drawn here, and there is no atlas pixel data to size the widget by: the scale stays as set.
	public void MakePixelPerfect() { }

	public void MarkAsChanged() { }
}
