/*
 * Clicking the blank area closes the training banner and calls StartupViewWindowMove.
 */
using UnityEngine;

public class JMTrainingWindowBlankClick : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{

	}

	void OnClick()
	{
		MessageWindow.GetInstance().CloseTrainingBanner();
        GameEngine.GetInstance().StartupViewWindowMove();
	}
}
