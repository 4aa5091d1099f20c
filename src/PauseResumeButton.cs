using UnityEngine;

/// <summary>
/// Resumes play by closing the pause window and playing the click sound.
/// </summary>
public class PauseResumeButton : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	}

    void Update() 
    {
	}

    void OnClick()
    {
        MessageWindow.GetInstance().ClosePauseWindow();

        MusicManager.GetInstance().PlayButtonClickSound();
    }
}
