/*
 * Every frame, sets both linked button objects inactive, whichever branch the PurchaseTotalTimes
 * check takes.
 */
using UnityEngine;
public class JMColumButton : MonoBehaviour
{
	public GameObject button3Obj;

	public GameObject button4Obj;

	private void Start()
	{
	}

	private void Update()
	{
		if (GameEngine.GetInstance().PurchaseTotalTimes <= 0)
		{
			this.button3Obj.SetActive(false);
			this.button4Obj.SetActive(false);
		}
		else
		{
			this.button3Obj.SetActive(false);
			this.button4Obj.SetActive(false);
		}
	}
}
