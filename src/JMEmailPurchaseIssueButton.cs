/*
 * Opens a mailto link with a prefilled purchase-issue subject and body in the default mail client.
 */
using UnityEngine;
public class JMEmailPurchaseIssueButton : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnClick()
	{
		Application.OpenURL("mailto:support@studio.example?subject=Clash%20Defense%20Purchase%20Issue&body=Describe%20your%20issue%20here");
	}
}
