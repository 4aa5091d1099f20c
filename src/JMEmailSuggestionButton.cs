/*
 * Opens a mailto link with a suggestion subject and an empty body.
 */
using UnityEngine;
public class JMEmailSuggestionButton : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnClick()
	{
		Application.OpenURL("mailto:support@studio.example?subject=Clash%20Defense%20Suggestion&body=");
	}
}
