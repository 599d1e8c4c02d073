// Stand-in for the Flurry Android plugin (FlurryAndroid, FlurryAndroidManager).
// A plain stand-in written from the game's calls (MyFlurryManager). Flurry's ad spaces live on
// its own servers, so no space ever has an ad: fetchAdsForSpace prints and raises
// adNotAvailableForSpaceEvent for every space. No other event is raised.
// Events below that the stand-in never raises are kept because the game subscribes to them.
#pragma warning disable 0067

using System;

public enum FlurryAdPlacement
{
	BELOW_BANNER,
	CENTERED
}

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds)
	{
		UnityEngine.Debug.Log("[Flurry] onStartSession " + apiKey + " ads=" + initializeAds + " testAds=" + enableTestAds);
	}

	public static void fetchAdsForSpace(string adSpace, FlurryAdPlacement placement)
	{
		UnityEngine.Debug.Log("[Flurry] fetchAdsForSpace " + adSpace + " " + placement + " -> not available");
		FlurryAndroidManager.RaiseAdNotAvailableForSpace(adSpace);
	}

	public static void displayAd(string adSpace, FlurryAdPlacement placement, int timeout)
	{
		UnityEngine.Debug.Log("[Flurry] displayAd " + adSpace + " " + placement + " " + timeout);
	}

	public static void removeAd(string adSpace)
	{
		UnityEngine.Debug.Log("[Flurry] removeAd " + adSpace);
	}
}

public static class FlurryAndroidManager
{
	public static event Action<string> adAvailableForSpaceEvent;
	public static event Action<string> adNotAvailableForSpaceEvent;
	public static event Action<string> onAdClosedEvent;
	public static event Action<string> onApplicationExitEvent;
	public static event Action<string> onRenderFailedEvent;
	public static event Action<string> spaceDidFailToReceiveAdEvent;
	public static event Action<string> spaceDidReceiveAdEvent;
	public static event Action<string> onAdClickedEvent;
	public static event Action<string> onAdOpenedEvent;
	public static event Action<string> onVideoCompletedEvent;

	internal static void RaiseAdNotAvailableForSpace(string adSpace)
	{
		if (adNotAvailableForSpaceEvent != null)
		{
			adNotAvailableForSpaceEvent(adSpace);
		}
	}
}
