using UnityEngine;

public class MyFlurryManager : MonoBehaviour
{
	public GameObject AdNetworkSelectManager;
	public MyVideoAdManager VideoAdManager;
	
	private bool isBannerVisible;
	private bool isInterstitialVisible;

	void OnEnable()
	{
		// Listen to all impression-related events
		FlurryAndroidManager.adAvailableForSpaceEvent += adAvailableForSpaceEvent;
		FlurryAndroidManager.adNotAvailableForSpaceEvent += adNotAvailableForSpaceEvent;
		FlurryAndroidManager.onAdClosedEvent += onAdClosedEvent;
		FlurryAndroidManager.onApplicationExitEvent += onApplicationExitEvent;
		FlurryAndroidManager.onRenderFailedEvent += onRenderFailedEvent;
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent += spaceDidFailToReceiveAdEvent;
		FlurryAndroidManager.spaceDidReceiveAdEvent += spaceDidReceiveAdEvent;
		FlurryAndroidManager.onAdClickedEvent += onAdClickedEvent;
		FlurryAndroidManager.onAdOpenedEvent += onAdOpenedEvent;
		FlurryAndroidManager.onVideoCompletedEvent += onVideoCompletedEvent;
	}
	
	void OnDisable()
	{
		// Remove all the event handlers
		FlurryAndroidManager.adAvailableForSpaceEvent -= adAvailableForSpaceEvent;
		FlurryAndroidManager.adNotAvailableForSpaceEvent -= adNotAvailableForSpaceEvent;
		FlurryAndroidManager.onAdClosedEvent -= onAdClosedEvent;
		FlurryAndroidManager.onApplicationExitEvent -= onApplicationExitEvent;
		FlurryAndroidManager.onRenderFailedEvent -= onRenderFailedEvent;
		FlurryAndroidManager.spaceDidFailToReceiveAdEvent -= spaceDidFailToReceiveAdEvent;
		FlurryAndroidManager.spaceDidReceiveAdEvent -= spaceDidReceiveAdEvent;
		FlurryAndroidManager.onAdClickedEvent -= onAdClickedEvent;
		FlurryAndroidManager.onAdOpenedEvent -= onAdOpenedEvent;
		FlurryAndroidManager.onVideoCompletedEvent -= onVideoCompletedEvent;
	}

	void Start()
	{
		// initialize Flurry
		FlurryAndroid.onStartSession( "YOUR_FLURRY_API_KEY", true, false );
	}
	
	public void ShowBanner(MyBannerSizeEnum selectedBannerSize)
	{
		if (selectedBannerSize == MyBannerSizeEnum.Empty)
		{
			return;
		}
		
		isBannerVisible = false;
		FlurryAndroid.fetchAdsForSpace(MyGameConstants.FLURRY_ID_BANNER,FlurryAdPlacement.BELOW_BANNER);
	}
	
	public void ShowInterstitial()
	{
		isInterstitialVisible = false;
		FlurryAndroid.fetchAdsForSpace(MyGameConstants.FLURRY_ID_INTERSTITIAL, FlurryAdPlacement.CENTERED);
	}

	public void PlayVideo()
	{
		FlurryAndroid.fetchAdsForSpace(MyGameConstants.FLURRY_ID_VIDEO, FlurryAdPlacement.CENTERED);
	}
	
	public void DestroyBanner()
	{
		Debug.Log("My Flurry DestroyBanner");
		FlurryAndroid.removeAd(MyGameConstants.FLURRY_ID_BANNER);
	}

	private void adAvailableForSpaceEvent(string adSpace)
	{
		// Ad has downloaded successfully for the specified space
		Debug.Log("My Flurry adAvailableForSpaceEvent: " + adSpace);
	}

	private void adNotAvailableForSpaceEvent(string adSpace)
	{
		// Ad is not available for the specified space
		Debug.Log("My Flurry adNotAvailableForSpaceEvent: " + adSpace);

		// When SpaceEvent is not received, try display another Ad Network
		if (adSpace.Equals(MyGameConstants.FLURRY_ID_BANNER))
		{
			AdNetworkSelectManager.GetComponent<MyAdNetworkSelectManager>().ShowBanner_TryAnother("flurry");
			isBannerVisible = false;
		}
		else if (adSpace.Equals(MyGameConstants.FLURRY_ID_INTERSTITIAL))
		{
			FlurryAndroid.removeAd(adSpace);
			AdNetworkSelectManager.GetComponent<MyAdNetworkSelectManager>().ShowInterstitial_TryAnother("flurry");
			isInterstitialVisible = false;
		}
		else if (adSpace.Equals(MyGameConstants.FLURRY_ID_VIDEO))
		{
			FlurryAndroid.removeAd(adSpace);
			
			VideoAdManager.ShowVideo_TryAnother("flurry");
		}
	}

	private void spaceDidFailToReceiveAdEvent(string adSpace)
	{
		Debug.Log("My Flurry spaceDidFailToReceiveAdEvent: " + adSpace);

		// When SpaceEvent is not received, try display another Ad Network
		if (adSpace.Equals(MyGameConstants.FLURRY_ID_BANNER))
		{
			AdNetworkSelectManager.GetComponent<MyAdNetworkSelectManager>().ShowBanner_TryAnother("flurry");
			isBannerVisible = false;
		}
		else if (adSpace.Equals(MyGameConstants.FLURRY_ID_INTERSTITIAL))
		{
			FlurryAndroid.removeAd(adSpace);
			AdNetworkSelectManager.GetComponent<MyAdNetworkSelectManager>().ShowInterstitial_TryAnother("flurry");
			isInterstitialVisible = false;
		}
		else if (adSpace.Equals(MyGameConstants.FLURRY_ID_VIDEO))
		{
			FlurryAndroid.removeAd(adSpace);
			
			VideoAdManager.ShowVideo_TryAnother("flurry");
		}
	}
	
	private void spaceDidReceiveAdEvent(string adSpace)
	{
		// Space has been loaded successfully
		Debug.Log("My Flurry spaceDidReceiveAdEvent: " + adSpace);

		if (adSpace.Equals(MyGameConstants.FLURRY_ID_BANNER))
		{
			if (! isBannerVisible)
			{
				FlurryAndroid.displayAd(MyGameConstants.FLURRY_ID_BANNER,FlurryAdPlacement.BELOW_BANNER, 1000);
				isBannerVisible = true;
			}
		}
		else if (adSpace.Equals(MyGameConstants.FLURRY_ID_INTERSTITIAL))
		{
			if (! isInterstitialVisible)
			{
				FlurryAndroid.displayAd(MyGameConstants.FLURRY_ID_INTERSTITIAL, FlurryAdPlacement.CENTERED, 1000);
				isInterstitialVisible = true;
			}
		}
		else if (adSpace.Equals(MyGameConstants.FLURRY_ID_VIDEO))
		{
			FlurryAndroid.displayAd(MyGameConstants.FLURRY_ID_VIDEO, FlurryAdPlacement.CENTERED, 1000);
		}

	}
	
	private void onVideoCompletedEvent(string adSpace)
	{
		FlurryAndroid.removeAd(adSpace);

		Debug.Log("My Flurry onVideoCompletedEvent: " + adSpace);

		VideoAdManager.giveCoinsForPlayingVideo();

	}
	
	private void onAdClosedEvent(string adSpace)
	{
		// -> called when the ad is closed and control is being returned to the application.
		Debug.Log("My Flurry onAdClosedEvent: " + adSpace);
		FlurryAndroid.removeAd(adSpace);
	}
	
	private void onApplicationExitEvent(string adSpace)
	{
		// -> called when the ad is about to exit the application.
		// -> Example : when a Market link is clicked
		Debug.Log("My Flurry onApplicationExitEvent: " + adSpace);
	}
	
	private void onRenderFailedEvent(string adSpace)
	{
		// -> called when the Ad could not be rendered due to a server error.
		Debug.Log("My Flurry onRenderFailedEvent: " + adSpace);
	}
	
	private void onAdClickedEvent(string adSpace)
	{
		// -> called when the Ad is clicked or comes into focus (the default
		// -> browser or an overlay is presented to the user as a result of the click)
		Debug.Log("My Flurry onAdClickedEvent: " + adSpace);
	}
	
	private void onAdOpenedEvent(string adSpace)
	{
		// -> called when the ad is about to be presented to the user
		Debug.Log("My Flurry onAdOpenedEvent: " + adSpace);
	}
}
