using UnityEngine;

/// <summary>
/// Places crabs on the map stages at startup.
/// </summary>
public class CrabManager : MonoBehaviour {
	private static CrabManager _instance;
	
	public GameObject crabPrefab;
	
	public int birthStageGap = 6;
	public int maxSpeed = 150;
	public int minSpeed = 50;
	
	public int maxPosOffset = 20;
	
	public float maxSize = 1.2f;
	public float minSize = 0.8f;
	
	public int maxWaitFrame = 160;
	public int minWaitFrame = 30;
	
	// Use this for initialization
	void Start () {
		_instance = this;
		
		GameObject go;
		CrabScript cs;
		float size;
		//The first birth stage is a random value below birthStageGap, and then each index is added birthStageGap.
		for(int i = Random.Range(1, birthStageGap); i <= MapPanel.STAGE_NUM; i = i + birthStageGap){
			go = Instantiate(crabPrefab) as GameObject;
			go.transform.parent = transform;
			size = Random.Range(minSize,maxSize);
			go.transform.localScale = new Vector3(size * 30, size * 18, 1f);
			// Needs a sibling named "Stage" plus the index.
			go.transform.localPosition = transform.parent.FindChild("Stage" + i).transform.localPosition;
			
			cs =  go.GetComponent(typeof(CrabScript)) as CrabScript;
			cs.InitParams(Random.Range(minSpeed,maxSpeed),i,size);
		}		
	}
	
	public static CrabManager GetInstance(){
		return _instance;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
