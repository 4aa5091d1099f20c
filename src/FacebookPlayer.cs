using UnityEngine;

/// <summary>
/// The player's marker on the stage map. CurrentStage is the map stage it stands at: it starts at the
/// furthest stage reached, as the map scrolls to it in MapPanel.Start, and whoever moves the marker on to
/// the next stage sets it. _playerMDefault is the picture shown when no Facebook profile picture is loaded.
/// </summary>
public class FacebookPlayer : MonoBehaviour {

	private static FacebookPlayer _instance;

	public Material _playerMDefault;

	private int _currentStage = 1;

	// Use this for initialization
	void Start () {
		_instance = this;
		_currentStage = StageManager.HighestStage / MapPanel.SUB_STAGE_NUM + 1;
	}

	public static FacebookPlayer GetInstance(){
		return _instance;
	}

	public int CurrentStage{
		get{
			return _currentStage;
		}
		set{
			_currentStage = value;
		}
	}
}
