/*
 * Toggles Facebook login from the settings window. Update copies FB.IsLoggedIn into _connected
 * each frame and sets the label; OnClick acts on that copy, either logging out or asking
 * FacebookLeaderboardPannel to start a login.
 */
using UnityEngine;

public class JMSettingFacebookConnectButton : MonoBehaviour
{
	bool _connected = false;
	private UISprite _sprite;
	public UILabel _textLabel;
	// Use this for initialization
	void Start()
	{
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
	}

	// Update is called once per frame
	void Update()
	{
		_connected = FB.IsLoggedIn;

		if (_connected)
		{
			_textLabel.text = "Disconnect";
		}
		else
		{
			_textLabel.text = "Connect";
		}
	}

	void OnClick()
	{
		MusicManager.GetInstance().PlayButtonClickSound();

		if (_connected)
		{
			// logout
			FB.Logout();
		}
		else
		{
			// login
			FacebookLeaderboardPannel.GetInstance().NotifyLoginButtonClicked();
		}

	}

}
