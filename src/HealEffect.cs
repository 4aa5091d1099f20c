/*
 * Spawns a heal projectile under the UI camera that flies between two slots in one side's column:
 * x 360 for the AI, -400 for the player. Slot n sits at y 200 - 90n, so slot 2 is at y 20. The
 * projectile receives the heal amount and side, and GetInstance returns null until Start runs.
 */
using UnityEngine;

public class HealEffect : MonoBehaviour {

	public GameObject healEffectPrefab;

	private static HealEffect _instance;
	// Use this for initialization
	void Start () {
		_instance = this;
	}

	public static HealEffect GetInstance(){
		return _instance;
	}

	public void InvokHealingEffect(int fromIndex, int toIndex, bool ai, int healAmt){
		int startX, startY, endX, endY;
		if (ai) {
			startX = 360; endX = 360;
		} else {
			startX = -400; endX = -400;
		}
		startY = 200 - fromIndex * 90; endY = 200 - toIndex * 90;
		GameObject objEffect = null;
		objEffect = Instantiate(healEffectPrefab) as GameObject;
		objEffect.transform.parent = UIManager.GetInstance().GetCamera().transform;
		objEffect.transform.localScale = new Vector3(1f,1f,1f);
		HealScript script = objEffect.GetComponent(typeof(HealScript)) as HealScript;
		script.SetStartPosition(startX,startY,endX,endY,toIndex);
		script.SetAttackData(healAmt, ai);
	}
}
