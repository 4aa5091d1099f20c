// Stands in for NGUI 2.x UIPanel: the panel that clips its widgets to clipRange (center x, y, width, height).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}
