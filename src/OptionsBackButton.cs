using UnityEngine;

/// <summary>
/// Receives the options back button's click and does nothing with it.
/// </summary>
public class OptionsBackButton : MonoBehaviour 
{
    void OnClick()
    {
    }
}
