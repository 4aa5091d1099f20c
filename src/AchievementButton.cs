/*
 * Click receiver whose OnClick body is empty, so clicks change nothing.
 */
using UnityEngine;

public class AchievementButton : MonoBehaviour {  

	void OnClick() {
	}
}
