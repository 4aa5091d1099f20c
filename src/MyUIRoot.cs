using UnityEngine;

/// <summary>
/// Sets up screen-dependent scaling at start. It registers the instance, finds the UI camera and
/// the GameEngine object, and sets the UI root's manual height to the screen height. It then picks
/// the camera's orthographic size from a 640 by 1100 design size and scales and places GameEngine
/// relative to that height. pixelDist is then 2 divided by that height and is exposed through
/// PixelDist.
/// </summary>
public class MyUIRoot : MonoBehaviour {

    const float gameEngineX = -640;
    const float gameEngineY = -1100;

    private float gameEngineScale = 0.95f;

    public float PixelDist 
    {
        get { return pixelDist; }
    }
    
    private Camera _uiCamera;
    public Camera _ui3DCamera;

    private UIRoot _uiRoot;
    private UIRoot _ui3DRoot;

    private UIPanel _fixViewPanel;
    private GameObject gameEngine;

    private float pixelDist;

    private static MyUIRoot _instance;

    public static MyUIRoot GetInstance()
    {
        return _instance;
    }

    public void SetGameEnginePos(int row,int colum)
    {
    }

	void Start () 
    {
        _instance = this;
        _uiRoot = (UIRoot)GetComponent(typeof(UIRoot));

        _uiCamera = (Camera)_uiRoot.transform.FindChild("Camera").GetComponent(typeof(Camera));
        gameEngine = GameObject.Find("GameEngine").gameObject;

        SetAutoScreenParams();
        // Must come after SetAutoScreenParams has set manualHeight; a 1136-pixel-high screen gives
        // 2/1136.
        pixelDist = 2.0f / _uiRoot.manualHeight;

        // _ui3DCamera is assigned from outside, and its parent must carry a UIRoot.
        _ui3DRoot = (UIRoot)_ui3DCamera.transform.parent.GetComponent(typeof(UIRoot));
    }

    private void SetAndroidScreenParams()
    {
    }

    private void SetAutoScreenParams()
    {
        _uiRoot.manualHeight = Screen.height;

        // Ratios of the design size to the screen, and the larger one wins. A 640x960 screen gives
        // x = 1.0 and y ≈ 1.146, so the size is about 1.146.
        float x = 640f / Screen.width;
        float y = 1100f / Screen.height;
        if (x>y)
        {
            _uiCamera.orthographicSize = x;
        }
        else
        {
            _uiCamera.orthographicSize = y;
        }
        
        // Uniform scale of 2*0.95/manualHeight on all three axes.
        gameEngine.transform.localScale = new Vector3(2 * gameEngineScale / _uiRoot.manualHeight, 2 * gameEngineScale / _uiRoot.manualHeight, 2 * gameEngineScale / _uiRoot.manualHeight);
        // Offsets of -640 and -1100, each plus a 640*(1-0.95) = 32 margin, all divided by
        // manualHeight; x becomes -608/h and y -1068/h.
        gameEngine.transform.localPosition = new Vector3(gameEngineX / _uiRoot.manualHeight + 640 * (1-gameEngineScale) / _uiRoot.manualHeight, gameEngineY / _uiRoot.manualHeight + 640 * (1 - gameEngineScale) / _uiRoot.manualHeight, gameEngine.transform.localPosition.z);
    }

    public float UICameraSize()
    {
        return _uiCamera.orthographicSize;
    }

	void Update () 
    {
	
	}
}
