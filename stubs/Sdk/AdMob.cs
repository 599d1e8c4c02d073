// Stand-in for the AdMob Unity plugin (GoogleMobileAds.Api): banners and interstitials.
// A plain stand-in written from the game's calls (MyAdmobManager). Every ad loads at once:
// LoadAd prints the request and raises AdLoaded synchronously; Show and Destroy print the ad.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Bottom
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize("Banner"); // 320x50
		public static readonly AdSize IABBanner = new AdSize("IABBanner"); // 468x60
		public static readonly AdSize Leaderboard = new AdSize("Leaderboard"); // 728x90

		private readonly string name;

		private AdSize(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class AdRequest
	{
		public class Builder
		{
			/// <summary>
			/// The device id is ignored, whereas the real builder marks requests from that device
			/// as test requests.
			/// </summary>
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		private readonly string unitId;
		private readonly AdSize size;
		private readonly AdPosition position;

		public event EventHandler<EventArgs> AdLoaded;

		public BannerView(string unitId, AdSize size, AdPosition position)
		{
			this.unitId = unitId;
			this.size = size;
			this.position = position;
		}

		/// <summary>
		/// Loads succeed at once, raising AdLoaded inside the call; the real SDK loads
		/// asynchronously and can fail.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			UnityEngine.Debug.Log("[AdMob] LoadAd banner " + unitId + " " + size + " " + position);
			if (AdLoaded != null)
			{
				AdLoaded(this, EventArgs.Empty);
			}
		}

		public void Show()
		{
			UnityEngine.Debug.Log("[AdMob] Show banner " + unitId + " " + size + " " + position);
		}

		public void Destroy()
		{
			UnityEngine.Debug.Log("[AdMob] Destroy banner " + unitId + " " + size + " " + position);
		}
	}

	public class InterstitialAd
	{
		private readonly string unitId;
		private bool loaded;

		public event EventHandler<EventArgs> AdLoaded;

		public InterstitialAd(string unitId)
		{
			this.unitId = unitId;
		}

		public void LoadAd(AdRequest request)
		{
			UnityEngine.Debug.Log("[AdMob] LoadAd interstitial " + unitId);
			loaded = true;
			if (AdLoaded != null)
			{
				AdLoaded(this, EventArgs.Empty);
			}
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			UnityEngine.Debug.Log("[AdMob] Show interstitial " + unitId);
		}

		public void Destroy()
		{
			UnityEngine.Debug.Log("[AdMob] Destroy interstitial " + unitId);
		}
	}
}
