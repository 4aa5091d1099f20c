// Stands in for NGUI 2.x UIRoot: the root of a UI, scaled so the screen is manualHeight pixels high.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}
