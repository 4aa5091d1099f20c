// Stands in for NGUI 2.x UIDraggablePanel: a UIPanel's contents dragged by touch. While pressed, a drag
// (handed on by UIDragPanelContents) moves the panel by the drag along scale, and its clip range the other
// way, so the clipped view stays on screen while the contents shift (no momentum, no spring back).
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = new Vector3(1, 1, 0);

	bool mPressed;

	public void Press(bool pressed)
	{
		mPressed = pressed;
	}

	public void Drag(Vector2 delta)
	{
		if (!mPressed) return;
		Vector3 relative = Vector3.Scale(new Vector3(delta.x, delta.y, 0), scale);
		transform.localPosition += relative;
		UIPanel panel = GetComponent(typeof(UIPanel)) as UIPanel;
		panel.clipRange = new Vector4(panel.clipRange.x - relative.x, panel.clipRange.y - relative.y, panel.clipRange.z, panel.clipRange.w);
	}
}
