// Stand-in for the InMobi Android plugin (InMobiAndroid, InMobiAndroidManager).
// A plain stand-in written from the game's calls (MyInmobiManager). Requests answer at once:
// createBanner raises onBannerRequestSucceededEvent, loadInterstitial raises
// onInterstitialLoadedEvent. No other event is raised.
// Events below that the stand-in never raises are kept because the game subscribes to them.
#pragma warning disable 0067

using System;
using System.Collections.Generic;

public enum IMErrorCode
{
}

public enum InMobiAdPosition
{
	BOTTOM_CENTER
}

public enum InMobiAdSize
{
	IM_BANNER,
	IAB_BANNER,
	IAB_LEADERBOARD
}

public static class InMobiAndroid
{
	public static void init(string appId, Dictionary<string, string> parameters)
	{
		string text = "";
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> pair in parameters)
			{
				text += " " + pair.Key + "=" + pair.Value;
			}
		}
		UnityEngine.Debug.Log("[InMobi] init " + appId + text);
	}

	public static void createBanner(InMobiAdPosition position, string appId, InMobiAdSize size, int refreshInterval)
	{
		UnityEngine.Debug.Log("[InMobi] createBanner " + appId + " " + size + " " + position + " " + refreshInterval);
		// The real plugin raises this only after the ad network answers, but here it fires before
		// createBanner returns, so the caller's handlers run inside the call.
		InMobiAndroidManager.RaiseBannerRequestSucceeded();
	}

	public static void destroyBanner()
	{
		UnityEngine.Debug.Log("[InMobi] destroyBanner");
	}

	public static void loadInterstitial(string appId)
	{
		UnityEngine.Debug.Log("[InMobi] loadInterstitial " + appId);
		InMobiAndroidManager.RaiseInterstitialLoaded();
	}

	public static void showInterstitial()
	{
		// Nothing is shown and neither onShowInterstitialScreenEvent nor
		// onDismissInterstitialScreenEvent is raised, whereas the real plugin opens a full-screen
		// ad.
		UnityEngine.Debug.Log("[InMobi] showInterstitial");
	}
}

public static class InMobiAndroidManager
{
	// Interstitial
	public static event Action onDismissInterstitialScreenEvent;
	public static event Action<IMErrorCode> onInterstitialFailedEvent;
	public static event Action<Dictionary<string, object>> onInterstitialInteractionEvent;
	public static event Action onInterstitialLoadedEvent;
	public static event Action onLeaveApplicationEvent;
	public static event Action onShowInterstitialScreenEvent;

	// Banner
	public static event Action<Dictionary<string, object>> onBannerInteractionEvent;
	public static event Action<IMErrorCode> onBannerRequestFailedEvent;
	public static event Action onBannerRequestSucceededEvent;
	public static event Action onDismissBannerScreenEvent;
	public static event Action onShowBannerScreenEvent;

	// Incentivised
	public static event Action<Dictionary<string, object>> onIncentCompletedEvent;

	internal static void RaiseBannerRequestSucceeded()
	{
		if (onBannerRequestSucceededEvent != null)
		{
			onBannerRequestSucceededEvent();
		}
	}

	internal static void RaiseInterstitialLoaded()
	{
		if (onInterstitialLoadedEvent != null)
		{
			onInterstitialLoadedEvent();
		}
	}
}
