// Stands in for the Umeng analytics SDK's GA class: it records each call in Calls and prints it (nothing is sent).
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
	public static class GA
	{
		public enum PaySource { AppStore = 1 }

		public static List<string> Calls = new List<string>();

		public static void Pay(double cash, PaySource source, double coin)
		{
			Record("Pay " + cash + " " + source + " " + coin);
		}

		public static void FailLevel(string level)
		{
			Record("FailLevel " + level);
		}

		static void Record(string call)
		{
			Calls.Add(call);
			Debug.Log("Umeng GA." + call);
		}
	}
}
