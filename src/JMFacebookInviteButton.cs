/*
 * Button whose sprite and action follow FB.IsLoggedIn. When logged out, it shows the
 * connect-reward sprite and a click starts login without a sound. When logged in, it shows the
 * invite sprite and a click plays the sound and asks the leaderboard panel for the invite reward.
 */
using UnityEngine;
public class JMFacebookInviteButton : MonoBehaviour
{
	private UISprite _sprite;

	private void Start()
	{
		this._sprite = (base.GetComponent(typeof(UISprite)) as UISprite);
	}

	private void Update()
	{
		if (FB.IsLoggedIn)
		{
			this._sprite.alpha = 1f;
			this._sprite.spriteName = "FacebookConnectInviteButton";
		}
		else
		{
			this._sprite.alpha = 1f;
			this._sprite.spriteName = "FacebookConnectRewardButton";
		}
	}

	private void OnClick()
	{
		if (!FB.IsLoggedIn)
		{
			FacebookLeaderboardPannel.GetInstance().NotifyLoginButtonClicked();
			return;
		}
		MusicManager.GetInstance().PlayButtonClickSound();
		FacebookLeaderboardPannel.GetInstance().NotifyInviteRewardButtonClick();
	}
}
