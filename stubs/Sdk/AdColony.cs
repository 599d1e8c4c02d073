// Stand-in for the AdColony Unity plugin (AdColony): rewarded (V4VC) videos.
// A plain stand-in written from the game's calls (MyAdColonyManager). A zone given to Configure
// has a video; ShowV4VC / OfferV4VC print, then call OnVideoFinished(true) and
// OnV4VCResult(true, zone, 0) at once.
using System;

public static class AdColony
{
	public static Action<bool> OnVideoFinished;
	public static Action<bool, string, int> OnV4VCResult;

	private const int RewardAmount = 0;

	// Zones given to Configure; null (the reset state) means none.
	private static string[] zones;

	public static void Configure(string appVersion, string appId, string[] zoneIds)
	{
		zones = zoneIds == null ? new string[0] : (string[])zoneIds.Clone();
		UnityEngine.Debug.Log("[AdColony] Configure " + appVersion + " " + appId + " zones=" + string.Join(",", zones));
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return zones != null && Array.IndexOf(zones, zoneId) >= 0;
	}

	public static void ShowV4VC(bool postPopup, string zoneId)
	{
		UnityEngine.Debug.Log("[AdColony] ShowV4VC " + zoneId + " postPopup=" + postPopup);
		PlayVideo(zoneId);
	}

	public static void OfferV4VC(bool postPopup, string zoneId)
	{
		UnityEngine.Debug.Log("[AdColony] OfferV4VC " + zoneId + " postPopup=" + postPopup);
		PlayVideo(zoneId);
	}

	private static void PlayVideo(string zoneId)
	{
		if (OnVideoFinished != null)
		{
			OnVideoFinished(true);
		}
		if (OnV4VCResult != null)
		{
			OnV4VCResult(true, zoneId, RewardAmount);
		}
	}
}
