// Stands in for NGUI 2.x UIButtonMessage: a click sends functionName to the target object, as a window's
// button calls a public method by name.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
