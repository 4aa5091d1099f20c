using UnityEngine;

/// <summary>
/// Spawns falling light sprites for the map. Start registers the static instance and creates 15
/// lights. The i-th light is placed at a random y between i*1000 and (i+1)*1000, so they start
/// spread over 0 to 15000. After that, Update spawns a new light at maxPosY with a small chance
/// each frame. Each light gets a random size, x and rotation, plus a speed, starting alpha and
/// alpha step through InitParams. The lights read minPosY back through GetInstance to know when to
/// destroy themselves.
/// </summary>
public class MapMoveLightsManager : MonoBehaviour {

    private static MapMoveLightsManager _instance;

    public GameObject moveLightPrefab;

    private int frameIndex = 0;

    public int birthRate = 100;

    public int maxSpeed = 800;
    public int minSpeed = 200;

    public int maxRotation = 30;
    public int minRotation = -30;

    public float maxAlpha = 0.8f;
    public float minAlpha = 0.4f;

    public float maxAlphaStep = 0.010f;
    public float minAlphaStep = 0.004f;

    public int maxWidth = 900;
    public int minWidth = 200;

    public int maxHeight = 300;
    public int minHeight = 40;

    public int maxPosY = 15000;
    public int minPosY = -1000;

    public int maxPosX = 200;
    public int minPosX = -200;

    public static MapMoveLightsManager GetInstance() 
    {
        return _instance;
    }
	// Use this for initialization
	void Start () 
    {
        // Set before any light created here runs its Update, because each light reads
        // GetInstance().minPosY every frame.
        _instance = this;
        for (int i = 0; i < 15; i++)
        {
            GameObject light = (GameObject)GameObject.Instantiate(moveLightPrefab);
            light.transform.parent = transform;
            // Integer Range excludes the max, so with the defaults width is 200 to 899 and height
            // is 40 to 299.
            light.transform.localScale = new Vector3(UnityEngine.Random.Range(minWidth, maxWidth), UnityEngine.Random.Range(minHeight, maxHeight), 1);
            light.transform.localPosition = new Vector3(UnityEngine.Random.Range(minPosX, maxPosX), UnityEngine.Random.Range(i * 1000, (i + 1) * 1000), 1);
            light.transform.Rotate(new Vector3(0, 0, 1), UnityEngine.Random.Range(minRotation, maxRotation));

            MapMoveLightsScript script = (MapMoveLightsScript)light.GetComponent(typeof(MapMoveLightsScript));
            // InitParams runs before the new light's Start, which needs startupAlpha. Float Range
            // includes both ends.
            script.InitParams(UnityEngine.Random.Range(minSpeed, maxSpeed), UnityEngine.Random.Range(minAlpha, maxAlpha), UnityEngine.Random.Range(minAlphaStep, maxAlphaStep));
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        frameIndex++;
        // Fixed one-in-99 chance per frame, so the number of lights spawned per second grows with
        // frame rate.
        if (UnityEngine.Random.Range(1, 100) == 1)
        {
            GameObject light = (GameObject)GameObject.Instantiate(moveLightPrefab);
            light.transform.parent = transform;
            light.transform.localScale = new Vector3(UnityEngine.Random.Range(minWidth, maxWidth), UnityEngine.Random.Range(minHeight, maxHeight), 1);
            // New lights enter at the top, y = maxPosY, and fall toward minPosY.
            light.transform.localPosition = new Vector3(UnityEngine.Random.Range(minPosX, maxPosX), maxPosY, 1);
            light.transform.Rotate(new Vector3(0, 0, 1), UnityEngine.Random.Range(minRotation, maxRotation));

            MapMoveLightsScript script = (MapMoveLightsScript)light.GetComponent(typeof(MapMoveLightsScript));
            script.InitParams(UnityEngine.Random.Range(minSpeed, maxSpeed), UnityEngine.Random.Range(minAlpha, maxAlpha), UnityEngine.Random.Range(minAlphaStep, maxAlphaStep));
        }
	}
}
