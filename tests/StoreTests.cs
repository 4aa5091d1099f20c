// Jobs E1-E11 (store, currency, lives, boosters, ads), driven through the host's scene and commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StoreTests
{
	// ---- helpers ----

	static string Warning()
	{
		// This reads the open warning box's message, so a box must be showing when it is called.
		return Play.Label("WarningBox(Clone)/Message-Label");
	}

	/// <summary>
	/// The current balance; a fresh launch starts at 1000, as E1 asserts.
	/// </summary>
	static int Diamonds { get { return UserManager.GetInstance().Diamonds; } }

	/// A tap that buys, with the store answering paid (a test's own call), and the answer a second later.
	static void BuyPaid(string button)
	{
		// The paid answer is turned off again in finally, so a failing click cannot make a later
		// purchase succeed.
		StoreBilling.AnswerPaidForTests(true);
		try
		{
			Play.Click(button);
			Play.Fast(40);
		}
		finally
		{
			StoreBilling.AnswerPaidForTests(false);
		}
	}

	// ---- E1. Buy a diamond pack ----

	[Fact]
	public void E1_DiamondPackBoughtWithoutAStoreFailsAndLeavesDiamondsAsTheyWere()
	{
		// Without a paid answer, Purchasing is set at once and cleared by the answer forty frames
		// later. Diamonds stay at 1000, ads stay on and the shop stays open.
		Play.Launch();
		Play.OpenMap();
		Play.Click("DiamondButton");
		Play.Fast(15);
		Assert.NotNull(Play.Find("DiamondShop(Clone)"));
		Play.Click("DiamondShop(Clone)/PurchaseItem7/Item");
		Play.Click("DiamondShop(Clone)/BuyButton");
		Assert.True(IAPConnection.GetInstance().Purchasing);
		Play.Fast(40);	// the store's answer comes a second later
		Assert.Equal("Purchase failed! Try it later!", Warning());
		Assert.False(IAPConnection.GetInstance().Purchasing);
		Assert.Equal(1000, Diamonds);
		Assert.Equal(0, PlayerPrefs.GetInt("AdDisableRecord", 0));
		Assert.NotNull(Play.Find("DiamondShop(Clone)"));
		Play.Click("DiamondShop(Clone)/CloseButton");
		Play.Fast(1);
		Assert.Null(Play.Find("DiamondShop(Clone)"));
		Play.NoErrors();
	}

	/// <summary>
	/// Buying with nothing selected only warns and starts no purchase. A second tap while a
	/// purchase is pending warns too, and only one failure answer follows.
	/// </summary>
	[Fact]
	public void E1_BuyWithNothingSelectedOrASecondTapDuringAPurchaseOnlyWarns()
	{
		Play.Launch();
		Play.OpenMap();
		Play.Click("DiamondButton");
		Play.Fast(15);
		Play.Click("DiamondShop(Clone)/BuyButton");
		Assert.Equal("Select an item to buy!", Warning());
		Assert.False(IAPConnection.GetInstance().Purchasing);

		Play.Click("DiamondShop(Clone)/PurchaseItem2/Item");
		Play.Click("DiamondShop(Clone)/BuyButton");
		Play.Click("DiamondShop(Clone)/BuyButton");
		Assert.Equal("Processing the last purchase request. Please wait.", Warning());
		Play.Fast(40);
		Assert.Equal("Purchase failed! Try it later!", Warning());
		Assert.Equal(1000, Diamonds);
		Play.NoErrors();
	}

	/// <summary>
	/// The shop view is view 5. Ruby1 paid takes 1000 to 4200, turns ads off and counts one
	/// purchase.
	/// </summary>
	[Fact]
	public void E1_APaidDiamondPackFromTheShopViewAddsDiamondsAndTurnsAdsOff()
	{
		Play.Launch();
		Play.OpenMap();
		Play.Click("ShopButton");
		Assert.Equal(5, UIManager.GetInstance().CurrentView());
		BuyPaid("Ruby1");
		Assert.Equal(4200, Diamonds);
		Assert.Equal("Purchase succeed. Have fun!!", Warning());
		Assert.Equal(1, PlayerPrefs.GetInt("AdDisableRecord", 0));
		Assert.False(IAPConnection.GetInstance().Purchasing);
		Assert.Equal(1, GameEngine.GetInstance().PurchaseTotalTimes);
		Play.NoErrors();
	}

	// ---- E2. First-purchase and Christmas offers ----

	[Fact]
	public void E2_OfferWindowsOpenAndCloseAndBuyLeavesTheDiamondShopOpen()
	{
		// Closing the Christmas window removes it. Buying from the first-purchase window closes
		// that window and opens the diamond shop in its place.
		Play.Launch();
		Play.OpenMap();
		Play.Click("ChristmasButton");
		Play.Fast(15);
		Assert.NotNull(Play.Find("ChristmasPurchaseWindow(Clone)"));
		Play.Click("ChristmasPurchaseWindow(Clone)/CloseButton");
		Play.Fast(1);
		Assert.Null(Play.Find("ChristmasPurchaseWindow(Clone)"));

		Play.Click("FirstPurchaseButton");
		Play.Fast(15);
		Assert.NotNull(Play.Find("FirstPurchaseWindow(Clone)"));
		Play.Click("FirstPurchaseWindow(Clone)/BuyButton");
		Play.Fast(15);
		Assert.Null(Play.Find("FirstPurchaseWindow(Clone)"));
		Assert.NotNull(Play.Find("DiamondShop(Clone)"));

		Play.NoErrors();
	}

	// ---- E3. The life package ----

	[Fact]
	public void E3_APaidLifePackageRaisesMaxLivesByFiveAndClosesTheLivesWindow()
	{
		// A paid life package raises max lives from 5 to 10, closes the lives window and turns ads
		// off.
		Play.Launch();
		Play.OpenMap();
		Play.Click("LifeButton");
		Play.Fast(15);
		BuyPaid("LifeWindow(Clone)/MaxLivesButton");
		Assert.Equal(10, LifeManager.GetInstance().MaxLives);
		Assert.Null(Play.Find("LifeWindow(Clone)"));
		Assert.Equal("Purchase succeed. Have fun!!", Warning());
		Assert.Equal(1, PlayerPrefs.GetInt("AdDisableRecord", 0));
		Play.NoErrors();
	}

	[Fact]
	public void E3_ASecondTapDuringTheLifePackagePurchaseWarnsAndAFailedOneKeepsMaxLives()
	{
		// The second tap hits the pending purchase and warns. The unpaid answer then leaves max
		// lives at 5.
		Play.Launch();
		Play.OpenMap();
		Play.Click("LifeButton");
		Play.Fast(15);
		Play.Click("LifeWindow(Clone)/MaxLivesButton");
		Play.Click("LifeWindow(Clone)/MaxLivesButton");
		Assert.Equal("Processing previous request. Please wait!", Warning());
		Play.Fast(40);
		Assert.Equal("Purchase failed! Try it later!", Warning());
		Assert.Equal(5, LifeManager.GetInstance().MaxLives);
		Assert.False(IAPConnection.GetInstance().Purchasing);
		Play.NoErrors();
	}

	// ---- E4. Lives window: refill ----

	[Fact]
	public void E4_RefillSpends2000DiamondsAndFillsTheLives()
	{
		// Three lives used leaves 2, and 1500 added makes 2500 diamonds. The refill spends 2000,
		// leaving 500, and fills lives to 5.
		Play.Launch();
		Play.OpenMap();
		LifeManager.GetInstance().UseLife(3);
		UserManager.GetInstance().AddDiamonds(1500);
		Play.Click("LifeButton");
		Play.Fast(15);
		Play.Click("LifeWindow(Clone)/RefillButton");
		Assert.Equal(500, Diamonds);
		Assert.Equal(5, LifeManager.GetInstance().CurrentLives);
		Play.Fast(1);
		Assert.Null(Play.Find("LifeWindow(Clone)"));
		Assert.Equal("Life refilled. Have fun!", Warning());
		Play.NoErrors();
	}

	[Fact]
	public void E4_RefillWithTooFewDiamondsOpensTheDiamondShopInstead()
	{
		// One life used leaves 4. With 1000 diamonds, below the refill's 2000, the lives window
		// closes, the diamond shop opens and nothing is spent.
		Play.Launch();
		Play.OpenMap();
		LifeManager.GetInstance().UseLife(1);
		Play.Click("LifeButton");
		Play.Fast(15);
		Play.Click("LifeWindow(Clone)/RefillButton");
		Play.Fast(15);
		Assert.Null(Play.Find("LifeWindow(Clone)"));
		Assert.NotNull(Play.Find("DiamondShop(Clone)"));
		Assert.Equal(1000, Diamonds);
		Assert.Equal(4, LifeManager.GetInstance().CurrentLives);
		Play.NoErrors();
	}

	[Fact]
	public void E4_WithFullLivesTheRefillAndCoinsButtonsDoNothingAndTheCoinsPriceFollowsMissingLives()
	{
		// With full lives the coins price is 0, the coins button is dimmed (red 0.4) and refill
		// does nothing. With two lives missing the price shows 100; paying it fills lives to 5,
		// and the price goes back to 0.
		Play.Launch();
		Play.OpenMap();
		Play.Click("LifeButton");
		Play.Fast(15);
		Assert.Equal("0", Play.Label("LifeWindow(Clone)/CoinsButton/_priceLabel"));
		UISprite coins = Play.Find("LifeWindow(Clone)/CoinsButton").GetComponent(typeof(UISprite)) as UISprite;
		Assert.Equal(0.4f, coins.color.r, 3);
		Play.Click("LifeWindow(Clone)/RefillButton");
		Play.Fast(2);
		Assert.NotNull(Play.Find("LifeWindow(Clone)"));
		Assert.Null(Play.Find("WarningBox(Clone)"));
		Assert.Equal(1000, Diamonds);

		LifeManager.GetInstance().UseLife(2);
		Play.Fast(1);
		Assert.Equal("100", Play.Label("LifeWindow(Clone)/CoinsButton/_priceLabel"));
		Play.Click("LifeWindow(Clone)/CoinsButton");
		Assert.Equal(5, LifeManager.GetInstance().CurrentLives);
		Play.Fast(1);
		Assert.Equal("0", Play.Label("LifeWindow(Clone)/CoinsButton/_priceLabel"));
		Play.NoErrors();
	}

	/// A first launch's Play: stage 1-1.
	static void IntoFirstStage()
	{
		// View 2 is the stage view, and thirty frames let the board's first fill finish.
		Play.Click("PlayButton");
		Assert.Equal(2, UIManager.GetInstance().CurrentView());
		Play.Fast(30);	// the board's first fill ends
	}

	// ---- E7. "Buy coins" with diamonds ----

	[Fact]
	public void E7_BuyingCoinsSpendsTheSelectedItemsDiamonds()
	{
		// Selecting item 3 tints it (green 0.8). Buying it spends 100 diamonds, taking 1000 to
		// 900.
		Play.Launch();
		Play.OpenMap();
		Play.Click("ShopButton");
		Play.Fast(1);
		Play.Click("CoinsPanel/PurchaseItem3/Item");
		UISprite item = Play.Find("CoinsPanel/PurchaseItem3/Item").GetComponent(typeof(UISprite)) as UISprite;
		Assert.Equal(0.8f, item.color.g, 3);
		Play.Click("CoinsBuyButton");
		Assert.Equal(900, Diamonds);
		Assert.Equal("Buy coins succeed. Have fun!!", Warning());
		Play.NoErrors();
	}

	[Fact]
	public void E7_BuyingCoinsWithNothingSelectedWarnsAndWithTooFewDiamondsOpensTheShop()
	{
		// Buying with nothing selected only warns. After spending 960, the 40 left are too few for
		// item 4, so the diamond shop opens and the balance stays at 40.
		Play.Launch();
		Play.OpenMap();
		Play.Click("ShopButton");
		Play.Fast(1);
		Play.Click("CoinsBuyButton");
		Assert.Equal("Select an item to buy!", Warning());
		Assert.Equal(1000, Diamonds);

		UserManager.GetInstance().UseDiamonds(960);
		Play.Click("CoinsPanel/PurchaseItem4/Item");
		Play.Click("CoinsBuyButton");
		Play.Fast(15);
		Assert.NotNull(Play.Find("DiamondShop(Clone)"));
		Assert.Equal(40, Diamonds);
		Play.NoErrors();
	}

	// ---- E8. Daily bonus ----

	[Fact]
	public void E8_TheFirstDayIsClaimedOnceAndTheNextDaysAreComing()
	{
		// Clicking the day-2 item before it is due changes nothing. Claiming day 1 adds 10
		// diamonds, shows the tick and the "+ 10" flash, and reopening the window on the same day
		// still offers nothing new.
		Play.Launch();
		Play.OpenMap();
		Play.Click("DailyBonusButton");
		Play.Fast(15);
		Assert.Equal("Tap to Claim", Play.Label("Item1/tipsLabel"));
		Assert.Equal("Coming...", Play.Label("Item2/tipsLabel"));
		Assert.Equal("20", Play.Label("Item2/Amount-Label"));
		Play.Click("Item2");
		Assert.Equal(1000, Diamonds);

		Play.Click("Item1");
		Assert.Equal(1010, Diamonds);
		Assert.Equal("Claimed!", Play.Label("Item1/tipsLabel"));
		UISprite tick = Play.Find("Item1/duihao").GetComponent(typeof(UISprite)) as UISprite;
		Assert.Equal(1f, tick.alpha);
		Play.Fast(15);
		Assert.Equal("+ 10", Play.Label("BonusFlashWindow(Clone)/bonusAmount"));
		Play.Click("BonusFlashWindow(Clone)/CloseButton");
		Play.Click("DailyBonusWindow(Clone)/CloseButton");
		Play.Fast(1);
		Assert.Null(Play.Find("DailyBonusWindow(Clone)"));

		// Same day: the next item is not claimable yet.
		Play.Click("DailyBonusButton");
		Play.Fast(15);
		Assert.Equal("Claimed!", Play.Label("Item1/tipsLabel"));
		Assert.Equal("Coming...", Play.Label("Item2/tipsLabel"));
		Play.Click("Item2");
		Assert.Equal(1010, Diamonds);
		Play.NoErrors();
	}

	// ---- E9. Shop view, offer wall, product info ----

	[Fact]
	public void E9_TheShopViewOpensFromBothButtonsAndTheOfferWallOpens()
	{
		// The chart and shop buttons both open view 5, and back returns to view 1. The offer-wall
		// click is checked only through its log line.
		Play.Launch();
		Play.OpenMap();
		Play.Click("ChartButton");
		Assert.Equal(5, UIManager.GetInstance().CurrentView());
		Play.Click("StoreBackButton");
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		Play.Click("ShopButton");
		Assert.Equal(5, UIManager.GetInstance().CurrentView());
		Play.Click("StoreBackButton");
		string wall = Play.Output(() => Play.Click("OfferWallButton"));
		Assert.Contains("Tapjoy stand-in: offer wall", wall);
		Play.NoErrors();
	}

	// ---- E10. Ads ----

	static string LeaveTheFirstStageByPause()
	{
		// This enters stage 1-1, pauses and goes back to the map. It returns the log captured
		// during the back click, where the ad decision is written.
		IntoFirstStage();
		Play.Click("PauseButton");
		Play.Fast(15);
		string output = Play.Output(() => Play.Click("PauseMenu(Clone)/BackButton"));
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		return output;
	}

	[Fact]
	public void E10_LeavingAStageShowsAnInterstitial()
	{
		Play.Launch();
		string output = LeaveTheFirstStageByPause();
		Assert.Contains("Ads stand-in: interstitial", output);
		Play.Fast(15);
		Play.NoErrors();
	}

	[Fact]
	public void E10_AfterAPurchaseLeavingAStageShowsNoInterstitial()
	{
		// A paid pack turns ads off, so leaving a stage logs "ads disabled" and shows no
		// interstitial. The warning is dismissed first so its box does not sit over the shop's
		// back button.
		Play.Launch();
		Play.OpenMap();
		Play.Click("ShopButton");
		BuyPaid("Ruby1");
		Play.Click("WarningBox(Clone)/OKButton");
		Play.Click("StoreBackButton");
		Play.Click("Stage1");
		Play.Click("btnButton1");
		Play.Click("PlayGameButton");
		Play.Fast(30);
		Play.Click("PauseButton");
		Play.Fast(15);
		string output = Play.Output(() => Play.Click("PauseMenu(Clone)/BackButton"));
		Assert.DoesNotContain("Ads stand-in: interstitial", output);
		Assert.Contains("ads disabled", output);
		Play.Fast(15);
		Play.NoErrors();
	}

	// ---- E11. Boost selection view ----

	[Fact]
	public void E11_SwitchesToggleAndTheTotalPriceFollows()
	{
		// The boost view is view 6, with every switch on at a total of 700. Switch 1 off gives 500
		// (it is worth 200), switch 3 off gives 350 (it is worth 150), and switch 1 on again gives
		// 550.
		Play.Launch();
		Play.OpenMap();
		Play.Click("BoostButton");
		Assert.Equal(6, UIManager.GetInstance().CurrentView());
		Assert.Equal("700", Play.Label("Boost/totalPriceLabel"));
		Play.Click("Switch1");
		Assert.Equal("switchOff", Play.Sprite("Boost/switch1"));
		Assert.Equal("500", Play.Label("Boost/totalPriceLabel"));
		Play.Click("Switch3");
		Assert.Equal("350", Play.Label("Boost/totalPriceLabel"));
		Play.Click("Switch1");
		Assert.Equal("switchOn", Play.Sprite("Boost/switch1"));
		Assert.Equal("550", Play.Label("Boost/totalPriceLabel"));
		Play.Click("BoostBackButton");
		Assert.Equal(1, UIManager.GetInstance().CurrentView());
		Play.NoErrors();
	}

	// ---- rules: the purchase answer ----

	// Each diamond pack the store answers paid takes its own branch: its amount, the shop closed, ads off.
	// The shop's items are in reverse order: item 2 buys pack 6, item 7 pack 1 (E1).
	[Theory]
	[InlineData(6, 29000)]
	public void Rule_EachPaidDiamondPackTakesItsOwnBranch(int item, int diamonds)
	{
		// Item 6 paid adds 29000, taking 1000 to 30000. Unlike the failed purchase in E1, a
		// success closes the shop.
		Play.Launch();
		Play.OpenMap();
		Play.Click("DiamondButton");
		Play.Fast(15);
		Play.Click("DiamondShop(Clone)/PurchaseItem" + item + "/Item");
		BuyPaid("DiamondShop(Clone)/BuyButton");
		Assert.Equal(1000 + diamonds, Diamonds);
		Assert.Equal("Purchase succeed. Have fun!!", Warning());
		Assert.False(IAPConnection.GetInstance().Purchasing);
		Assert.Equal(1, PlayerPrefs.GetInt("AdDisableRecord", 0));
		Assert.Null(Play.Find("DiamondShop(Clone)"));
		Play.NoErrors();
	}
}
