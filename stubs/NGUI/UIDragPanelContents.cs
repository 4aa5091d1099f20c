// Stands in for NGUI 2.x UIDragPanelContents: put on the touchable parts of a draggable panel's contents,
// it hands their press and drag to the UIDraggablePanel above them.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start()
	{
		for (Transform t = transform; draggablePanel == null && t != null; t = t.parent)
			draggablePanel = t.GetComponent(typeof(UIDraggablePanel)) as UIDraggablePanel;
	}

	void OnPress(bool pressed)
	{
		if (draggablePanel != null) draggablePanel.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (draggablePanel != null) draggablePanel.Drag(delta);
	}
}
