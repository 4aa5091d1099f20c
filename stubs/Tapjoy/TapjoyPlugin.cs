// Stands in for the Tapjoy plug-in (the offer wall) behind the game's MyTapjoyPlugin.
// It shows nothing and says so on the console.
using UnityEngine;

public static class TapjoyPlugin
{
	public static void ShowOffers()
	{
		Debug.Log("Tapjoy stand-in: offer wall (nothing shown)");
	}
}
