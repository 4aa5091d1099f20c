using UnityEngine ; 

/// <summary>
/// Carries no logic; the countdown text is written by ReviveWindow.
/// </summary>
public class ReviveTimeLabel : MonoBehaviour
{
	/// Use this for initialization
	void Start ()
	{
	} 

	/// Update is called once per frame 
	void Update ()
	{
	}
}
