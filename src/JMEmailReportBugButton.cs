/*
 * Opens a mailto link prefilled with a bug-report subject and a steps prompt.
 */
using UnityEngine;
public class JMEmailReportBugButton : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnClick()
	{
		Application.OpenURL("mailto:support@studio.example?subject=Clash%20Defense%20Bug%20Report&body=Reporduce%20steps");
	}
}
