using UnityEngine;

/// <summary>
/// Keeps at most one pause window alive. Show destroys any existing window before instantiating the
/// prefab, and Hide destroys it. The static instance is set in Start.
/// </summary>
public class PauseWindow : MonoBehaviour 
{
    public GameObject pauseWindowPrefab;

    private GameObject _currentWindow;

    private static PauseWindow _instance;

    void Start()
    {
        _instance = this;
    }

    public static PauseWindow GetInstance()
    {
        return _instance;
    }

    public void Show()
    {
        // A second Show therefore replaces the window with a fresh copy instead of stacking
        // another one.
        if (_currentWindow != null)
        {
            GameObject.Destroy(_currentWindow);
            _currentWindow = null;
        }

        _currentWindow = (GameObject)GameObject.Instantiate(pauseWindowPrefab);
    }

    public void Hide()
    {
        if (_currentWindow != null)
        {
            GameObject.Destroy(_currentWindow);
            _currentWindow = null;
        }
    }
}
