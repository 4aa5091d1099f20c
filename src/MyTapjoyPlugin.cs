/// <summary>
/// The game's side of the Tapjoy plug-in: opens the offer wall.
/// </summary>
public static class MyTapjoyPlugin {

	public static void ShowOffers(){
		TapjoyPlugin.ShowOffers();
	}
}
