/*
 * Manages one Android ad SDK for banners and interstitials, and hands failed requests to a sibling
 * network selector. Awake subscribes handlers to the SDK's static events, and Start runs
 * InitializeInmobi, so handlers are in place before the first request. ShowBanner maps a size enum
 * to an SDK size and places the banner at the bottom centre. ShowInterstitial clears
 * disableInterstitial and requests a load. Whichever of the loaded or failed callbacks arrives
 * first either shows the ad or asks MyAdNetworkSelectManager to try another network, and then sets
 * the flag so later callbacks for that request do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyInmobiManager : MonoBehaviour {

	public GameObject AdNetworkSelectManager;
	
	/// <summary>
	/// False only while an interstitial request started by ShowInterstitial is still unanswered;
	/// the first load or fail callback sets it to true.
	/// </summary>
	private bool disableInterstitial;

	void Awake() {
		InMobiAndroidManager.onDismissInterstitialScreenEvent += onDismissInterstitialScreenEvent;
		InMobiAndroidManager.onInterstitialFailedEvent += onInterstitialFailedEvent;
		InMobiAndroidManager.onInterstitialInteractionEvent += onInterstitialInteractionEvent;
		InMobiAndroidManager.onInterstitialLoadedEvent += onInterstitialLoadedEvent;
		InMobiAndroidManager.onLeaveApplicationEvent += onLeaveApplicationEvent;
		InMobiAndroidManager.onShowInterstitialScreenEvent += onShowInterstitialScreenEvent;
		
		InMobiAndroidManager.onBannerInteractionEvent += onBannerInteractionEvent;
		InMobiAndroidManager.onBannerRequestFailedEvent += onBannerRequestFailedEvent;
		InMobiAndroidManager.onBannerRequestSucceededEvent += onBannerRequestSucceededEvent;
		InMobiAndroidManager.onDismissBannerScreenEvent += onDismissBannerScreenEvent;
		InMobiAndroidManager.onShowBannerScreenEvent += onShowBannerScreenEvent;
		
		InMobiAndroidManager.onIncentCompletedEvent += onIncentCompletedEvent;
	}

	// Use this for initialization
	void Start () {
		InitializeInmobi();
	}

	public void InitializeInmobi() {
		Dictionary<string, string> dic = new Dictionary<string, string>();
		// The targeting map holds string values only, so the age goes in as text.
		dic.Add("age", "17");
		
		InMobiAndroid.init("YOUR_INMOBI_APP_ID", dic);
	}
	
	public void ShowBanner(MyBannerSizeEnum selectedBannerSize) {
		// A size enum value without a case here creates no banner and does not call the fallback
		// selector.
		switch(selectedBannerSize) {
			case MyBannerSizeEnum.Banner_320x50:
				InMobiAndroid.createBanner(InMobiAdPosition.BOTTOM_CENTER, "YOUR_INMOBI_APP_ID", InMobiAdSize.IM_BANNER, 30);
				break;
			case MyBannerSizeEnum.Banner_468x60:
				InMobiAndroid.createBanner(InMobiAdPosition.BOTTOM_CENTER, "YOUR_INMOBI_APP_ID", InMobiAdSize.IAB_BANNER, 30);
				break;
			case MyBannerSizeEnum.Banner_728x90:
				InMobiAndroid.createBanner(InMobiAdPosition.BOTTOM_CENTER, "YOUR_INMOBI_APP_ID", InMobiAdSize.IAB_LEADERBOARD, 30);
				break;
		}
	}
	
	public void ShowInterstitial() {
		// Clear the flag before loading so the coming load or fail callback is acted on, even if
		// an earlier request already set it.
		disableInterstitial = false;
		InMobiAndroid.loadInterstitial("YOUR_INMOBI_APP_ID");
	}

	public void DestroyBanner() {
		InMobiAndroid.destroyBanner();
	}
	
	#region callback handlers
	
	//Banner
	void onBannerRequestFailedEvent(IMErrorCode error) {
		Debug.Log("My Inmobi onBannerRequestFailedEvent");
		// Banner failures have no guard, so each failed request is forwarded; the "inmobi" name
		// tells the selector which network just failed.
		AdNetworkSelectManager.GetComponent<MyAdNetworkSelectManager>().ShowBanner_TryAnother("inmobi");
	}
	
	//Interstitial
	void onInterstitialFailedEvent(IMErrorCode error) {
		Debug.Log("My Inmobi onInterstitialFailedEvent");
		
		// If the ad was already shown or a fallback was already requested, the failure is ignored,
		// so only one fallback happens per ShowInterstitial call.
		if(!disableInterstitial) {
			AdNetworkSelectManager.GetComponent<MyAdNetworkSelectManager>().ShowInterstitial_TryAnother("inmobi");
			disableInterstitial = true;
		}
	}
	
	void onInterstitialLoadedEvent() {
		if(!disableInterstitial) {
			// Show as soon as the ad loads, then set the flag so a repeated load event does not
			// show it again and a later failure does not trigger a fallback.
			InMobiAndroid.showInterstitial();
			disableInterstitial = true;
		}
	}
	
	/// <summary>
	/// These handlers are empty but give the subscriptions in Awake a target.
	/// </summary>
	void onBannerRequestSucceededEvent() {
	}
	
	void onDismissInterstitialScreenEvent() {
	}
	
	void onInterstitialInteractionEvent(Dictionary<string, object> data) {
	}
	
	void onLeaveApplicationEvent() {
	}
	
	void onShowInterstitialScreenEvent() {
	}
	
	//Incentivized
	void onIncentCompletedEvent(Dictionary<string, object> data) {
	}
	
	// IM Banner Events
	void onBannerInteractionEvent(Dictionary<string, object> data) {
	}
	
	void onDismissBannerScreenEvent() {
	}
	
	void onShowBannerScreenEvent() {
	}
	
	#endregion
}
