using UnityEngine;

/// <summary>
/// Holds the bubble prefab; GetInstance returns null until Start runs.
/// </summary>
public class BubbleManager : MonoBehaviour {
	public GameObject baseBubbleObj;
	
	private static BubbleManager _instance;
	// Use this for initialization
	void Start () {
		_instance = this;
	}
	
	public static BubbleManager GetInstance(){
		return _instance;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
