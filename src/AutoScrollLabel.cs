/*
 * Scrolls its parent panel upward at a fixed speed each frame while moving the panel's clip range
 * down by the same distance, so the visible window stays put as the content slides through it.
 * ScrollFromStart resets position and clip to the values captured in Start, then starts scrolling.
 * Scrolling stops once the parent passes a fixed y level.
 */
using UnityEngine;

public class AutoScrollLabel : MonoBehaviour {

	private static AutoScrollLabel _instance;
	private float scrollSpeed = 20;
	/// <summary>
	/// Upper limit for the parent's local y; once it is exceeded, y is clamped here and scrolling
	/// stops.
	/// </summary>
	private float scrollYLevel=2624;
	private bool scrolling=false;
	private Vector3 _panelOrigPosition;
	private UIPanel _panel;
	private float _origClipY;
	private float _yGap;
	void Start () 
	{
		_instance = this;
		
		// Start must run before ScrollFromStart, which restores these captured values.
		_panelOrigPosition = transform.parent.localPosition;
		_panel = transform.parent.GetComponent(typeof(UIPanel)) as UIPanel;
		_origClipY = _panel.clipRange.y;
		
		_yGap = _panelOrigPosition.y - _origClipY;
		
	}
	
	// Update is called once per frame
	void Update () {
		
			if (scrolling)
			{
				if (transform.parent.localPosition.y >scrollYLevel)
				{
					transform.parent.localPosition = new Vector3(transform.parent.localPosition.x,scrollYLevel,transform.parent.localPosition.z);
					scrolling = false;
					return;
				}
				
				transform.parent.localPosition = new Vector3(transform.parent.localPosition.x
						,transform.parent.localPosition.y +scrollSpeed *Time.deltaTime,transform.parent.localPosition.z);
				
				// Clip y moves opposite to the rise: after the parent rises 40 units, clip y is
				// the original minus 40.
				_panel.clipRange = new Vector4(_panel.clipRange.x,
								_origClipY- (transform.parent.localPosition.y -_panelOrigPosition.y)
								,_panel.clipRange.z,_panel.clipRange.w);
				
			}
		
	}
	
	public static AutoScrollLabel GetInstance()
	{
		return _instance;
	}
	
	public void ScrollFromStart()
	{
		transform.parent.localPosition = _panelOrigPosition;
		_panel.clipRange = new Vector4(_panel.clipRange.x,
										_origClipY
										,_panel.clipRange.z,_panel.clipRange.w);
		scrolling = true;
	}
}
