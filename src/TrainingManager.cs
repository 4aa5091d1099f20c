/*
 * Registers itself as the shared instance in Start. ShowTrainingStep maps step numbers 1 to 4 to
 * cases that take no action; other numbers match no case.
 */
using UnityEngine;

public class TrainingManager : MonoBehaviour {

	const int TRAINING_STEP_1 = 1;
	const int TRAINING_STEP_1_EXT = 2;
	const int TRAINING_STEP_2 = 3;
	const int TRAINING_STEP_2_EXT = 4;
	static TrainingManager _instance;
	void Start () {
		_instance = this;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public static TrainingManager GetInstance(){
		return _instance;
	}
	
	public void ShowTrainingStep(int step){
		switch (step)
		{
		case TRAINING_STEP_1:
			break;
		case TRAINING_STEP_1_EXT:
			break;
		case TRAINING_STEP_2:
			break;
		case TRAINING_STEP_2_EXT:
			break;
		}
	}
}
