using UnityEngine;
using GoogleMobileAds.Api;

public class MyAdmobManager : MonoBehaviour 
{
	private BannerView bannerView;
	private InterstitialAd interstitial;
	
	
	/// <summary>
	/// Each call destroys the previous BannerView and builds a new one, shown only once its AdLoaded
	/// event fires.
	/// </summary>
	public void ShowBanner(MyBannerSizeEnum bannerSize)
	{
		string bannerUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";
		if (bannerView != null)
		{
			bannerView.Destroy();
		}
		// Empty matches no case and leaves bannerView as it was.
		switch (bannerSize) 
		{
		case MyBannerSizeEnum.Banner_320x50:
			// Banner, IABBanner and Leaderboard are 320x50, 468x60 and 728x90.
			bannerView = new BannerView(bannerUnitId, AdSize.Banner, AdPosition.Bottom);
			break;
		case MyBannerSizeEnum.Banner_468x60:
			bannerView = new BannerView(bannerUnitId, AdSize.IABBanner, AdPosition.Bottom);
			break;
		case MyBannerSizeEnum.Banner_728x90:
			bannerView = new BannerView(bannerUnitId, AdSize.Leaderboard, AdPosition.Bottom);
			break;
		}
		
		// Register for ad events.
		bannerView.AdLoaded += HandleBannerLoaded;
		
		// Load a banner ad.
		bannerView.LoadAd(createAdRequest());
	}
	
	void HandleBannerLoaded (object sender, System.EventArgs args)
	{
		bannerView.Show();
	}
	
	public void ShowInterstitial()
	{
		string interstitialUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
		if (interstitial != null)
		{
			interstitial.Destroy();
		}

		interstitial = new InterstitialAd(interstitialUnitId);
		
		// Register for ad events.
		interstitial.AdLoaded += HandleInterstitialLoaded;
		
		// Load an interstitial ad.
		interstitial.LoadAd(createAdRequest());
	}
	
	void HandleInterstitialLoaded (object sender, System.EventArgs args)
	{
		// The interstitial is shown as soon as it loads.
		if (interstitial.IsLoaded()) 
		{
			interstitial.Show();
		}
	}

	private AdRequest createAdRequest()
	{

		string testDeviceId = "SIMULATOR";
		
		// Every request marks the simulator and the listed device as test devices.
		return new AdRequest.Builder()
			.AddTestDevice(testDeviceId)
				.AddTestDevice("YOUR_TEST_DEVICE_ID") // My test device.
				.Build();
	
	}
	
}
