/*
 * Configures AdColony on Start and plays a rewarded video in one zone when PlayVideo is called.
 * When no ad is available, it asks MyVideoAdManager to try another network. When a reward result
 * reports success, it asks that manager to grant coins.
 */
using UnityEngine;

public class MyAdColonyManager : MonoBehaviour 
{	
	public MyVideoAdManager VideoAdManager;
	
	void Start () 
	{
		Initialize();
	}
	
	public void Initialize()
	{
		AdColony.OnVideoFinished = OnVideoFinished;
		AdColony.OnV4VCResult = OnV4VCResult;

		AdColony.Configure("version:1.00,store:google", "YOUR_ADCOLONY_APP_ID", new string[] { "YOUR_ADCOLONY_ZONE_ID" });
	}
	
	private void PlayV4VCAd( string zoneID, bool prePopup, bool postPopup )
	{
		if( AdColony.IsV4VCAvailable( zoneID ) )
		{
			// prePopup chooses between offering and showing the video directly. PlayVideo passes
			// false for both popups.
			if( prePopup )
				AdColony.OfferV4VC( postPopup, zoneID );
			else
				AdColony.ShowV4VC( postPopup, zoneID );
		}
		else
		{
			VideoAdManager.ShowVideo_TryAnother("adcolony");
		}
	}

	void OnVideoFinished (bool ad_was_shown)
	{
		Debug.Log ("On Video Finished");
	}

	void OnV4VCResult( bool success, string name, int amount )
	{
		if(success)
		{
			// The reward name and amount are ignored, and the coin grant is left to
			// MyVideoAdManager.
			VideoAdManager.giveCoinsForPlayingVideo();
		}
	}
	
	public void PlayVideo()
	{
		PlayV4VCAd("YOUR_ADCOLONY_ZONE_ID", false, false);
	}
}
