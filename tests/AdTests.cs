// Ads: banner space, networks from the server, banner reloads, interstitials, fallbacks;
// and More games, the list of apps from the server.
using System.Linq;
using UnityEngine;
using Xunit;

public class AdTests
{
	/// <summary>
	/// The manager is looked up through Play.Find on every use rather than kept, so a later Play in
	/// the same test is asked afresh.
	/// </summary>
	static MyAdNetworkSelectManager Ads { get { return Play.Find("AdNetworkSelectManager").GetComponent<MyAdNetworkSelectManager>(); } }

	/// <summary>
	/// Counts printed lines containing the text, so a message printed twice counts twice.
	/// </summary>
	static int Count(Play p, string text) { return p.Lines.Count(l => l.Contains(text)); }

	/// <summary>
	/// Types the answer, presses NextButton and lets two seconds pass, the step each solved level
	/// below repeats.
	/// </summary>
	static void Solve(Play p, string answer)
	{
		p.TypeAnswer(answer);
		p.Click("NextButton");
		p.Wait(2f);
	}

	/// <summary>
	/// Start screen to stage list and back: three screens shown.
	/// </summary>
	static void ThreeScreens(Play p, int times)
	{
		// Each round trip shows three screens, so times rounds show 3 × times screens; 16 rounds
		// give 48.
		for (int i = 0; i < times; i++)
		{
			p.Click("StartButton");
			p.Back();
		}
	}

	[Fact]
	public void BannerOnStartAndInterstitialsAfterLevelAndStageEnds()
	{
		using (Play p = new Play())
		{
			Assert.True(Ads.AdmobBannerBack.transform.localPosition.y > 0f);
			Assert.Equal("admob", Ads.SelectedAdNetworkForBanner);
			Assert.Equal("inmobi", Ads.SelectedAdNetworkForInterstitial);
			Assert.True(p.Printed("[AdMob] Show banner"));
			p.OpenLevel(1, 1);
			Solve(p, "SOL");
			// One interstitial after the first solved level; after the third, which ends the
			// stage, the count is three, and leaving the end-of-stage dialog adds a fourth.
			Assert.Equal(1, Count(p, "[InMobi] showInterstitial"));
			Solve(p, "GATO");
			Solve(p, "PERRO CALIENTE");
			Assert.True(Play.IsOpen("EndStageDialogBox"));
			Assert.Equal(3, Count(p, "[InMobi] showInterstitial"));
			p.Click("NextButton");
			p.Wait(2f);
			Assert.True(Play.IsOpen("ChooseStageScreen"));
			Assert.Equal(4, Count(p, "[InMobi] showInterstitial"));
		}
	}

	[Fact]
	public void BannerReloadsOnEveryFifthScreenShownInACycleOfFortyFive()
	{
		using (Play p = new Play())
		{
			p.Click("/UI Root/Camera/DailyFreeCoinDialogBox/CloseButton");
			ThreeScreens(p, 16);
			// One load at start plus one on each fifth screen of the 45-screen cycle, 45 / 5 = 9;
			// screens 46 to 48 begin a new cycle without reaching its fifth.
			Assert.Equal(1 + 9, Count(p, "[AdMob] LoadAd banner"));
		}
	}

	[Fact]
	public void AdFreeStopsBannerReloadsAndInterstitialsAndLaterBannerSpace()
	{
		using (Play p = new Play())
		{
			p.Click("/UI Root/Camera/DailyFreeCoinDialogBox/CloseButton");
			p.Click("/UI Root/Camera/StartScreen/CoinShopButton");
			// paid is static, so it is set only around the purchase click and reset at once,
			// leaving later purchases and later tests unaffected.
			GoogleIAB.paid = true;
			p.Click("CoinPack2Button");
			GoogleIAB.paid = false;
			p.Back();
			ThreeScreens(p, 5);
			p.OpenLevel(1, 1);
			Solve(p, "SOL");
			// The single banner load is the one at start; the five round trips (15 screens) and
			// the solved level after the purchase add no banner or interstitial loads.
			Assert.Equal(1, Count(p, "[AdMob] LoadAd banner"));
			Assert.False(p.Printed("[InMobi] loadInterstitial"));
			// The second launch reuses the first one's data folder, where PlayerPrefs are kept, so
			// the ad-free state here must come from what was stored.
			using (Play again = new Play(dataPath: p.DataPath))
			{
				Assert.Equal(0f, Ads.AdmobBannerBack.transform.localPosition.y);
				Assert.Equal(MyBannerSizeEnum.Empty, Ads.SelectedBannerSize);
				Ads.ShowInterstitial();
				Assert.False(again.Printed("[AdMob]") || again.Printed("[InMobi] loadInterstitial"));
			}
		}
	}

	[Fact]
	public void NetworksDefaultToAdmobAndInmobiWhenTheServerFails()
	{
		using (Play p = new Play(serverDown: true))
		{
			Assert.Equal("admob", Ads.SelectedAdNetworkForBanner);
			Assert.Equal("inmobi", Ads.SelectedAdNetworkForInterstitial);
			Assert.True(p.Printed("[AdMob] Show banner"));
			Ads.ShowInterstitial();
			Assert.True(p.Printed("[InMobi] showInterstitial"));
		}
	}

	[Fact]
	public void FailedAdNetworksHandOverOnceToTheNext()
	{
		using (Play p = new Play())
		{
			// Reporting inmobi as failed hands the banner to Flurry without InMobi creating one;
			// reporting flurry then hands it back to InMobi, whose createBanner appears only then.
			Ads.ShowBanner_TryAnother("inmobi");
			Assert.True(p.Printed("[InMobi] destroyBanner") && p.Printed("[Flurry] fetchAdsForSpace Adivina Emoji - Banner"));
			Assert.False(p.Printed("[InMobi] createBanner"));
			Ads.ShowBanner_TryAnother("flurry");
			Assert.True(p.Printed("[Flurry] removeAd Adivina Emoji - Banner") && p.Printed("[InMobi] createBanner"));

			// Even with flurry chosen for interstitials, ShowInterstitial is expected to print
			// InMobi's showInterstitial.
			Ads.SelectedAdNetworkForInterstitial = "flurry";
			Ads.ShowInterstitial();
			Assert.True(p.Printed("[InMobi] showInterstitial"));
			// One failure report from inmobi does not yet bring in Tapjoy; the second one does.
			Ads.ShowInterstitial_TryAnother("inmobi");
			Assert.False(p.Printed("[Tapjoy] ShowContent InterstitialPlacement"));
			Ads.ShowInterstitial_TryAnother("inmobi");
			Assert.True(p.Printed("[Tapjoy] ShowContent InterstitialPlacement"));
		}
	}

	[Fact]
	public void MoreGamesListsTheServersAppsAndOpensTheTappedOne()
	{
		using (Play p = new Play())
		{
			p.Click("/UI Root/Camera/DailyFreeCoinDialogBox/CloseButton");
			p.Click("MoreGamesButton");
			p.Wait(1f);
			// Three apps from the server give three grid rows; the second row's labels read, in
			// order, number, name and description.
			Transform grid = Play.Find("/UI Root/Camera/InAppAdScreen/Scrollview/Grid").transform;
			Assert.Equal(3, grid.childCount);
			string[] second = grid.GetChild(1).GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
			Assert.Equal(new[] { "2", "Palabras Ocultas", "Encuentra las palabras escondidas.\nJuego de letras." }, second);
			Texture2D icon = (Texture2D)grid.GetChild(1).gameObject.GetComponentInChildren<UITexture>().mainTexture;
			Assert.EndsWith("/icons/app2.png", icon.name);
			Assert.Null(Play.Find("lbl_verifyInternet"));
			// Clicking the object named 7001 must leave the OpenURL line with the market link as
			// the last printed line.
			p.Click("7001");
			Assert.Equal("OpenURL: market://details?id=com.example.wordhunt", p.Lines.Last());
			p.Back();
			Assert.True(Play.IsOpen("StartScreen") && !Play.IsOpen("InAppAdScreen"));
		}
	}

	[Fact]
	public void MoreGamesShowsVerifyInternetWhenOfflineOrTheServerFails()
	{
		// Runs once offline with the server up and once online with the server down; both must end
		// with the verify-internet label, no loading label and an empty grid.
		foreach (bool offline in new[] { true, false })
		{
			using (Play p = new Play(offline: offline, serverDown: !offline))
			{
				p.Click("/UI Root/Camera/DailyFreeCoinDialogBox/CloseButton");
				p.Click("MoreGamesButton");
				p.Wait(1f);
				Assert.NotNull(Play.Find("lbl_verifyInternet"));
				Assert.Null(Play.Find("lbl_loading"));
				Assert.Equal(0, Play.Find("/UI Root/Camera/InAppAdScreen/Scrollview/Grid").transform.childCount);
			}
		}
	}
}
