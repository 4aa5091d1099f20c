// Stands in for the native store-billing plug-in (App Store / Google Play in-app purchases) that the game's
// IAPConnection talks to. There is no store here: every purchase is answered unpaid with "FAIL", one second
// later on the frame clock, as a native plug-in answers once its store sheet closes (so a second tap meanwhile
// meets the game's "please wait" guard). Only a test's own call to
// AnswerPaidForTests(true) makes it answer paid (with the product id); no key, setting or start reaches that.
using System;
using UnityEngine;

public static class StoreBilling
{
	/// How long the (absent) store sheet stays up before the answer, in seconds of Time.time.
	public const float ANSWER_SECONDS = 1f;

	static bool _answerPaid;

	/// For tests only.
	public static void AnswerPaidForTests(bool paid)
	{
		_answerPaid = paid;
	}

	/// Answers onResult ANSWER_SECONDS later with "FAIL" (or, in a test that asked for it, with productId).
	public static void Purchase(string productId, Action<string> onResult)
	{
		string result = _answerPaid ? productId : "FAIL";
		Debug.Log("Store billing stand-in: purchase " + productId + " -> " + result + (_answerPaid ? " (test)" : " (no store here, unpaid)"));
		GameObject go = new GameObject("StoreBillingAnswer");
		StoreBillingAnswer answer = go.AddComponent<StoreBillingAnswer>();
		answer.result = result;
		answer.onResult = onResult;
		answer.answerTime = Time.time + StoreBilling.ANSWER_SECONDS;
	}

	/// The store's product list: there is none here.
	public static string[] RequestProductInfo(string[] productIds)
	{
		Debug.Log("Store billing stand-in: product info for " + productIds.Length + " products: none (no store here)");
		return new string[0];
	}
}

/// Carries one answer until its time, then removes itself.
public class StoreBillingAnswer : MonoBehaviour
{
	public string result;
	public Action<string> onResult;
	public float answerTime;

	void Update()
	{
		if (Time.time < answerTime - 0.0001f) return;
		Action<string> callback = onResult;
		onResult = null;
		Destroy(gameObject);
		if (callback != null) callback(result);
	}
}
