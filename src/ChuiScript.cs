using UnityEngine;

// Summary: Runs on the hammer ("chui") marker of the hammer booster. GameCubeBackground puts it on
// the tile tapped first; GameEngine.ChuiMode moves it off the board when the hammer is done.
public class ChuiScript : MonoBehaviour
{
	static ChuiScript _instance;

	// Use this for initialization
	void Start()
	{
		_instance = this;
	}
	
	public static ChuiScript GetInstance()
	{
		return _instance;
	}
}
