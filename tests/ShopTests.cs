// The coin shop: packs bought through the store stand-in, free coins, videos for
// coins and Tapjoy's earned currency.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TapjoyUnity;
using Xunit;

public class ShopTests
{
	const string Shop = "/UI Root/Camera/CoinShopDialogBox/";

	static string Toast { get { return Play.Text("/UI Root/Camera/ToastMessage/UILabelMessage"); } }

	/// <summary>
	/// A first launch shows the daily dialog, so it is closed before the shop button is tapped.
	/// </summary>
	static void OpenShop(Play p)
	{
		p.Click("/UI Root/Camera/DailyFreeCoinDialogBox/CloseButton");
		p.Click("/UI Root/Camera/StartScreen/CoinShopButton");
	}

	static void Reopen(Play p)
	{
		p.Click(Shop + "CloseButton");
		p.Click("/UI Root/Camera/StartScreen/CoinShopButton");
	}

	/// <summary>
	/// Searches for each text from the index of the previous match, so the texts must be printed in
	/// this order. One line may match two neighbouring texts.
	/// </summary>
	static void InOrder(Play p, params string[] texts)
	{
		int at = 0;
		foreach (string text in texts)
		{
			at = p.Lines.FindIndex(at, l => l.Contains(text));
			Assert.True(at >= 0, text);
		}
	}

	static string Day(int days)
	{
		// A date the given number of days away, in the format the stored video date is parsed with
		// below.
		return DateTime.Now.AddDays(days).ToString("MM-dd-yy hh:mm:ss", CultureInfo.InvariantCulture);
	}

	[Fact]
	public void CoinShopSellsFivePacksAndGrantsOnlyWhatIsPaid()
	{
		using (Play p = new Play())
		{
			OpenShop(p);
			string[] labels = { "1000", "USD$0.99", "2500", "USD$1.99", "7500", "USD$4.99", "20000", "USD$9.99", "50000", "USD$19.99" };
			Assert.Equal(labels, Enumerable.Range(1, 5).SelectMany(i => new[] { "_CoinAmountLabel", "_PriceLabel" }.Select(l => Play.Text(Shop + "CoinPack" + i + l))));
			int coins = Play.Coins;
			p.Click("CoinPack2Button");
			// Without a paid purchase the store reports unpaid, and nothing is granted.
			Assert.True(p.Printed("purchaseProduct coinpack2 -> unpaid"));
			Assert.Equal(coins, Play.Coins);
			Assert.Equal(0, MyPlayerPrefsManager.loadAdFree());
		}
	}

	[Fact]
	public void EachPaidPackAddsItsCoinsAndOnlyPacksTwoToFiveRemoveAds()
	{
		using (Play p = new Play())
		{
			OpenShop(p);
			int[] amounts = { 1000, 2500, 7500, 20000, 50000 };
			// Static flag that makes purchases paid; it is reset after the loop because later
			// tests share it.
			GoogleIAB.paid = true;
			for (int i = 0; i < 5; i++)
			{
				int coins = Play.Coins;
				p.Click("CoinPack" + (i + 1) + "Button");
				Assert.Equal(coins + amounts[i], Play.Coins);
				// Pack 1 leaves ads on; every other pack sets ad-free to 1.
				Assert.Equal(i == 0 ? 0 : 1, MyPlayerPrefsManager.loadAdFree());
				string toast = string.Format(Localization.Get("SuccessIAP"), amounts[i]);
				// Only the purchase that first removes ads, pack 2, adds the restart note to the
				// toast.
				Assert.Equal(i == 1 ? toast + "\n" + Localization.Get("RestartToHideAd") : toast, Toast);
				// Each pack is consumed after it is granted, so it can be bought again.
				Assert.Equal("[GoogleIAB] consumeProduct coinpack" + (i + 1), p.Lines.Last(l => l.StartsWith("[GoogleIAB]")));
			}
			GoogleIAB.paid = false;
		}
	}

	[Fact]
	public void OfflineShopButtonsOnlyShowTheirToast()
	{
		using (Play p = new Play(offline: true))
		{
			OpenShop(p);
			int coins = Play.Coins;
			foreach (string button in new[] { "CoinPack1Button", "CoinPack2Button", "AdColonyButton", "TapJoyButton", "FacebookLikeUsButton", "FacebookAppShareButton", "RateAppButton" })
			{
				// Waits for the previous toast to go before the next tap.
				p.Wait(4f);
				Assert.False(Play.IsOpen("ToastMessage"));
				p.Click(button);
				// Offline, pack 1 reports an IAP error; every other button reports no internet.
				Assert.Equal(Localization.Get(button == "CoinPack1Button" ? "ErrorInIAP" : "VerifyInternet"), Toast);
			}
			p.Wait(2f);
			Assert.Equal(coins, Play.Coins);
			Assert.False(p.Printed("OpenURL") || p.Printed("purchaseProduct") || p.Printed("ShowOffers") || p.Printed("fetchAdsForSpace"));
		}
	}

	[Fact]
	public void FreeCoinButtonsPayAndStayDisabled()
	{
		using (Play p = new Play())
		{
			OpenShop(p);
			int coins = Play.Coins;
			p.Click("FacebookLikeUsButton");
			p.Click("FacebookAppShareButton");
			p.Click("RateAppButton");
			// Each of the three buttons pays 250.
			Assert.Equal(coins + 750, Play.Coins);
			InOrder(p, "OpenURL: fb://page/", "OpenURL: http://www.facebook.com/", "[Facebook] Init", "[Facebook] Login", "[Facebook] Feed", "OpenURL: market://details?id=");
			Reopen(p);
			// After the shop is reopened, no button responds. || stops at the first true, so all
			// three must be false for the assertion to pass.
			Assert.False(p.Click("FacebookLikeUsButton") || p.Click("FacebookAppShareButton") || p.Click("RateAppButton"));
			Assert.Equal(coins + 750, Play.Coins);
		}
	}

	[Fact]
	public void LikeUsTappedTwicePaysOnceAndEachButtonKeepsItsOwnFlagAcrossLaunches()
	{
		int coins;
		using (Play p = new Play())
		{
			OpenShop(p);
			coins = Play.Coins;
			UIEventListener like = UIEventListener.Get(Play.Find("FacebookLikeUsButton"));
			like.onClick(like.gameObject);
			// The second call comes with no wait, like a double tap, and is not paid.
			like.onClick(like.gameObject);
			p.Wait(2f);
			Assert.Equal(coins + 250, Play.Coins);
			// Relaunching on the same folder keeps the like flag, while the other two buttons
			// still pay 250 each.
			using (Play again = new Play(dataPath: p.DataPath))
			{
				again.Click("/UI Root/Camera/StartScreen/CoinShopButton");
				Assert.False(again.Click("FacebookLikeUsButton"));
				Assert.True(again.Click("RateAppButton"));
				Assert.True(again.Click("FacebookAppShareButton"));
				Assert.Equal(coins + 750, Play.Coins);
			}
		}
	}

	[Fact]
	public void VideoInTheShopPaysThirtyUpToFiveTimesADay()
	{
		using (Play p = new Play())
		{
			OpenShop(p);
			int coins = Play.Coins;
			for (int i = 0; i < 6; i++)
			{
				p.Click("AdColonyButton");
			}
			// Five videos pay 5 × 30 = 150; the sixth is refused with the try-tomorrow toast.
			Assert.Equal(coins + 150, Play.Coins);
			Assert.Equal(Localization.Get("AdColonyTryTomorrow"), Toast);
			// The shop's video button asks Flurry first, then AdColony.
			InOrder(p, "[Flurry] fetchAdsForSpace", "[AdColony] ShowV4VC");
		}
	}

	[Fact]
	public void VideoCapResetsOnANewDayAndAFutureDateRefusesOnce()
	{
		using (Play p = new Play())
		{
			OpenShop(p);
			for (int i = 0; i < 5; i++)
			{
				p.Click("AdColonyButton");
			}
			int coins = Play.Coins;
			// A stored date from yesterday resets the cap, so one more video pays 30.
			MyPlayerPrefsManager.saveLastVideoDateTime(Day(-1));
			p.Click("AdColonyButton");
			Assert.Equal(coins + 30, Play.Coins);

			// A stored date in the future refuses the next video and the stored date is rewritten
			// to today, so the tap after it pays.
			MyPlayerPrefsManager.saveLastVideoDateTime(Day(1));
			p.Click("AdColonyButton");
			Assert.Equal(coins + 30, Play.Coins);
			Assert.Equal(Localization.Get("AdColonyTryTomorrow"), Toast);
			Assert.Equal(DateTime.Today, DateTime.ParseExact(MyPlayerPrefsManager.loadLastVideoDateTime(), "MM-dd-yy hh:mm:ss", CultureInfo.InvariantCulture).Date);
			p.Click("AdColonyButton");
			Assert.Equal(coins + 60, Play.Coins);
		}
	}

	[Fact]
	public void EachVideoNetworkHandsOverToTheNextAndAfterTapjoyComesTheToast()
	{
		using (Play p = new Play())
		{
			MyVideoAdManager video = Play.Find("VideoAdManager").GetComponent<MyVideoAdManager>();
			int coins = Play.Coins;
			// Each name passed leads to the next network: flurry to AdColony, adcolony to Vungle,
			// vungle to Tapjoy.
			video.ShowVideo_TryAnother("flurry");
			video.ShowVideo_TryAnother("adcolony");
			video.ShowVideo_TryAnother("vungle");
			InOrder(p, "[AdColony] ShowV4VC", "[Vungle] playAd", "[Tapjoy] ShowContent VideoPlacement");
			p.Wait(0.1f);
			// The three videos pay 90 in all; a second Tapjoy video adds 30.
			Assert.Equal(coins + 90, Play.Coins);
			video.ShowVideo_TryAnother("vungle"); // a second Tapjoy video
			p.Wait(0.1f);
			Assert.Equal(coins + 120, Play.Coins);
			// After Tapjoy there is no network left, so the toast is shown.
			video.ShowVideo_TryAnother("tapjoy");
			Assert.Equal(Localization.Get("AdColonyTryTomorrow"), Toast);
		}
		using (Play p = new Play(offline: true)) // Tapjoy never connects
		{
			// Without Tapjoy, the chain after Vungle ends at once in the toast.
			Play.Find("VideoAdManager").GetComponent<MyVideoAdManager>().ShowVideo_TryAnother("vungle");
			Assert.Equal(Localization.Get("AdColonyTryTomorrow"), Toast);
		}
	}

	[Fact]
	public void TapjoyConnectsAndItsEarnedCurrencyMovesIntoCoinsOnce()
	{
		// The folder is made beforehand and holds a Tapjoy balance of 120 for the first launch to
		// find.
		string data = Path.Combine(Path.GetTempPath(), "quiztest-" + Guid.NewGuid().ToString("N"));
		string balance = Path.Combine(data, "tapjoy.txt");
		Directory.CreateDirectory(data);
		File.WriteAllText(balance, "120\n");
		try
		{
			using (Play p = new Play(dataPath: data))
			{
				Assert.True(p.Printed("[Tapjoy] Connect") && Tapjoy.IsConnected);
				// The starting 1030 coins gain the 120 balance, and the balance is spent down to
				// 0.
				Assert.Equal(1030 + 120, Play.Coins);
				Assert.Equal("0", File.ReadAllText(balance));
				File.WriteAllText(balance, "120\n");
				OpenShop(p);
				// Opening the shop collects the new balance again.
				Assert.Equal(1030 + 240, Play.Coins);
				Assert.Equal("0", File.ReadAllText(balance));
				p.Click("TapJoyButton");
				Assert.Equal("[Tapjoy] ShowOffers", p.Lines.Last());
				Reopen(p);
				Assert.Equal(1030 + 240, Play.Coins);
			}
		}
		finally
		{
			// Play deletes only a folder it made itself, so this one is removed here.
			Directory.Delete(data, true);
		}
	}
}
