/*
 * Plays the click sound, then passes a fixed app-request JSON record to the leaderboard panel's
 * parser. The record's data field names a life request, so each click runs the panel's request
 * handling on the same known input.
 */
using UnityEngine;

public class FacebookButtonClickScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick() {
		MusicManager.GetInstance().PlayButtonClickSound();
		FacebookLeaderboardPannel.GetInstance().ParseAppRequestResult("{\"id\":\"1000000000000001\",\"application\":{\"name\":\"Clans Defense\",\"id\":\"APP_ID_PLACEHOLDER\"},\"to\":{\"id\":\"100000000000001\",\"name\":\"Sample Player\"},\"from\":{\"id\":\"100000000000002\",\"name\":\"Demo Friend\"},\"data\":\"ConfirmFriendLifeRequest:100000000000002\",\"message\":\"Have fun and play with me!\",\"created_time\":\"2014-04-12T16:20:15+0000\"}");
	}
}
