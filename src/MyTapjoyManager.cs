/*
 * Connects the Tapjoy SDK when the component is enabled and listens to its static events until it
 * is disabled. A successful connect creates and requests the notice, video and interstitial
 * placements and asks for the currency balance, which is then moved into the local coin store.
 * Video and interstitial requests that cannot be served here are passed to the fallback managers
 * with "tapjoy" as the source, and the payVideo flag ties a video reward to a video this class
 * started.
 */
using UnityEngine;
using TapjoyUnity;

public class MyTapjoyManager : MonoBehaviour {
	public UILabel TopBarCoinLabel;
	public MyVideoAdManager VideoAdManager;
	public GameObject AdNetworkSelectManager;
	
	public TJPlacement Placement_Notice;
	public TJPlacement Placement_Video;
	public TJPlacement Placement_Interstitial;
	
	/// <summary>
	/// True only between PlayVideo showing content and the next completion or error event, so a
	/// completion this class did not start pays nothing.
	/// </summary>
	private bool payVideo;


	void OnEnable()
	{
		Tapjoy.OnConnectSuccess += HandleConnectSuccess;
		Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
		TJPlacement.OnContentReady += HandlePlacementContentReady;
		Tapjoy.OnVideoStart += HandleVideoStart;
		Tapjoy.OnVideoError += HandleVideoError;
		Tapjoy.OnVideoComplete += HandleVideoComplete;
		// The handlers are attached before connecting, so the success handler is in place whenever
		// the connect result arrives.
		TapjoyConnect();
	}
	
	void OnDisable()
	{
		Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
		Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
		TJPlacement.OnContentReady -= HandlePlacementContentReady;
		Tapjoy.OnVideoStart -= HandleVideoStart;
		Tapjoy.OnVideoError -= HandleVideoError;
		Tapjoy.OnVideoComplete -= HandleVideoComplete;
	}
	
	public void TapjoyConnect()
	{
		if (!Tapjoy.IsConnected)
		{
			Tapjoy.Connect();
		}        
	}
	
	public void ShowInterstitial(){
		// Content that is available but not yet ready is handled like no content: the request goes
		// to MyAdNetworkSelectManager.
		if (Placement_Interstitial != null && Placement_Interstitial.IsContentAvailable()){
			if(Placement_Interstitial.IsContentReady()){
				Placement_Interstitial.ShowContent();
			}else{
				AdNetworkSelectManager.GetComponent<MyAdNetworkSelectManager>().ShowInterstitial_TryAnother("tapjoy");
			}
		}else{
			AdNetworkSelectManager.GetComponent<MyAdNetworkSelectManager>().ShowInterstitial_TryAnother("tapjoy");
		}
	}

	public void PlayVideo(){
		if(Placement_Video != null && Placement_Video.IsContentAvailable()){
			if(Placement_Video.IsContentReady()){
				Placement_Video.ShowContent();
				payVideo = true;
			}else{
				VideoAdManager.ShowVideo_TryAnother("tapjoy");
			}
		}else{
			VideoAdManager.ShowVideo_TryAnother("tapjoy");
		}
	}

	public void TapjoyOfferWall_OnClick ()
	{
		Tapjoy.ShowOffers();
	}
	
	public void TapjoyReceiveEarnedMoney()
	{
		Tapjoy.GetCurrencyBalance();
	}

	/// <summary>
	/// A placement is created and requested here only once. A non-null field skips both steps; the
	/// video placement is requested again after each paid video.
	/// </summary>
	void RequestNoticePlacement(){
		if(Placement_Notice == null)
		{
			Placement_Notice = TJPlacement.CreatePlacement ("NoticePlacement");
			
			if (Placement_Notice != null)
			{
				Placement_Notice.RequestContent ();	
			}
		}
	}

	void RequestVideoPlacement(){
		if(Placement_Video == null)
		{
			Placement_Video = TJPlacement.CreatePlacement ("VideoPlacement");
			
			if (Placement_Video != null)
			{
				Placement_Video.RequestContent ();	
			}
		}
	}

	void RequestInterstitialPlacement(){
		if(Placement_Interstitial == null) {
			Placement_Interstitial = TJPlacement.CreatePlacement ("InterstitialPlacement");
			
			if (Placement_Interstitial != null) {
				Placement_Interstitial.RequestContent ();	
			}
		}
	}
	
	public void HandleConnectSuccess(){
		RequestNoticePlacement();
		RequestVideoPlacement();
		RequestInterstitialPlacement();
		TapjoyReceiveEarnedMoney();
	}
	
	/// <summary>
	/// Adds the server balance to the stored coins and then spends that same amount on the server,
	/// so it is not counted again on the next balance request; with 50 stored coins and a balance
	/// of 20, 70 is saved and shown and 20 is spent.
	/// </summary>
	public void HandleGetCurrencyBalanceResponse(string currencyName, int balance){
		int coins = MyPlayerPrefsManager.loadCoin();
		MyPlayerPrefsManager.saveCoin(coins+balance);
		
		if(TopBarCoinLabel != null && TopBarCoinLabel.enabled){
			TopBarCoinLabel.text = (coins+balance).ToString();
		}

		Tapjoy.SpendCurrency(balance);
	}
	
	public void HandlePlacementContentReady(TJPlacement placement){
		// The handler fires for every placement, but only the notice placement is shown as soon as
		// it is ready; video and interstitial content waits for PlayVideo or ShowInterstitial.
		if(placement.IsContentAvailable () && placement.GetName() == "NoticePlacement"){
			placement.ShowContent();
		}
	}
	
	public void HandleVideoStart(){
		
	}
	
	public void HandleVideoError(string status){
		// Clearing the flag keeps a later completion event from paying for the failed video before
		// the fallback chain moves on.
		payVideo = false;
		VideoAdManager.ShowVideo_TryAnother("tapjoy");
	}
	
	public void HandleVideoComplete(){
		if(payVideo){
			VideoAdManager.giveCoinsForPlayingVideo();
			Placement_Video.RequestContent();
		}
		payVideo = false;
	}
}
