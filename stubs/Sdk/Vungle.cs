// Stand-in for the Vungle Android plugin (VungleAndroid, VungleAndroidManager).
// A plain stand-in written from the game's calls (MyVungleManager). After init a video is
// available (init raises onCachedAdAvailableEvent); playAd prints and at once raises
// onAdStartEvent, onVideoViewEvent(30, 30) and onAdEndEvent.
using System;

public static class VungleAndroid
{
	private const double VideoLength = 30.0;

	private static bool initialized;

	public static void init(string appId)
	{
		UnityEngine.Debug.Log("[Vungle] init " + appId);
		initialized = true;
		VungleAndroidManager.RaiseCachedAdAvailable();
	}

	public static bool isVideoAvailable()
	{
		return initialized;
	}

	public static void playAd(bool incentivized, string user)
	{
		UnityEngine.Debug.Log("[Vungle] playAd incentivized=" + incentivized + " user=" + user);
		VungleAndroidManager.RaisePlayed(VideoLength, VideoLength);
	}
}

public static class VungleAndroidManager
{
	public static event Action onAdStartEvent;
	public static event Action onAdEndEvent;
	public static event Action onCachedAdAvailableEvent;
	public static event Action<double, double> onVideoViewEvent;

	internal static void RaiseCachedAdAvailable()
	{
		if (onCachedAdAvailableEvent != null)
		{
			onCachedAdAvailableEvent();
		}
	}

	internal static void RaisePlayed(double watched, double length)
	{
		if (onAdStartEvent != null)
		{
			onAdStartEvent();
		}
		if (onVideoViewEvent != null)
		{
			onVideoViewEvent(watched, length);
		}
		if (onAdEndEvent != null)
		{
			onAdEndEvent();
		}
	}
}
