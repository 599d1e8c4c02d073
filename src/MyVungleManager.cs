/*
 * Initializes the Vungle Android plugin on Start and listens to its events while the component is
 * enabled. PlayVideo plays an ad when one is available and otherwise hands over to
 * MyVideoAdManager with "vungle" as the source.
 */
using UnityEngine;

public class MyVungleManager : MonoBehaviour {
	
	public MyVideoAdManager VideoAdManager;
	
	private void Start () {
		VungleAndroid.init("YOUR_VUNGLE_APP_ID");
	}
	
	void OnEnable () {
		VungleAndroidManager.onAdStartEvent += onAdStartEvent;
		VungleAndroidManager.onAdEndEvent += onAdEndEvent;
		VungleAndroidManager.onCachedAdAvailableEvent += onCachedAdAvailableEvent;
		VungleAndroidManager.onVideoViewEvent += onVideoViewEvent;
	}
	
	void OnDisable () {
		VungleAndroidManager.onAdStartEvent -= onAdStartEvent;
		VungleAndroidManager.onAdEndEvent -= onAdEndEvent;
		VungleAndroidManager.onCachedAdAvailableEvent -= onCachedAdAvailableEvent;
		VungleAndroidManager.onVideoViewEvent -= onVideoViewEvent;
	}

	public void PlayVideo(){
		if(VungleAndroid.isVideoAvailable()){
			VungleAndroid.playAd(false, string.Empty);
		}else{
			VideoAdManager.ShowVideo_TryAnother("vungle");
		}
	}
	
	
	#region VungleAndroidManager event handlers
	
	void onAdStartEvent()
	{
		UnityEngine.Debug.Log("My Vungle onAdStartEvent");
	}
	
	void onAdEndEvent()
	{
		// The reward is paid on every ad-end event; the watched and length values from
		// onVideoViewEvent are only logged.
		VideoAdManager.giveCoinsForPlayingVideo();
	}
	
	void onCachedAdAvailableEvent()
	{
		Debug.Log("My Vungle onCachedAdAvailableEvent");
	}
	
	void onVideoViewEvent(double watched, double length)
	{
		Debug.Log("My Vungle onVideoViewEvent. watched: " + watched + ", length: " + length);
	}
	
	#endregion
	
}
