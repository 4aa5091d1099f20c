using UnityEngine;

/// <summary>
/// Parallax layer: follows the map's vertical scroll at a reduced rate, keeping its own x and z.
/// </summary>
public class KingMapCreatureObj : MonoBehaviour {
	
	public GameObject mapObj;
	
	private Vector3 orgPos;
	
	public float SLOW_FACTOR = 3;
	
	// Use this for initialization
	void Start () {
		orgPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
		// With SLOW_FACTOR 3, scrolling the map by 300 moves this object by 100.
		transform.localPosition = new Vector3(orgPos.x, orgPos.y + mapObj.transform.localPosition.y/SLOW_FACTOR, orgPos.z);
	}
}
