/*
 * Runs the coin shop screen: five in-app coin packs bought through the Google Play billing plugin,
 * plus offer-wall, video-ad, Facebook share, Facebook like and rate-app buttons that grant coins.
 * Awake wires every button and billing event once and shows default prices. Each OnEnable, which
 * also runs again on resume, enables only the one-time reward buttons not yet claimed in player
 * prefs, initializes billing, and queries the five SKUs so store prices replace the defaults and
 * pending purchases get consumed. A successful purchase adds the pack's coins to the saved
 * balance, sets the ad-free flag for packs 2 to 5, and consumes the product so it can be bought
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MyCoinShopScreenManager : MonoBehaviour {

	#region Public fields

	public GameObject CloseButton;
	public GameObject CoinPack1Button;
	public GameObject CoinPack2Button;
	public GameObject CoinPack3Button;
	public GameObject CoinPack4Button;
	public GameObject CoinPack5Button;
	public GameObject TapJoyButton;
	public GameObject AdColonyButton;
	public GameObject FacebookAppShareButton;
	public GameObject FacebookLikeUsButton;
	public GameObject RateAppButton;

	/// <summary>
	/// Updated only when it is set and enabled, after purchases and rewards.
	/// </summary>
	public UILabel TopBarCoinLabel;
	public UILabel CoinPack1_CoinAmountLabel;
	public UILabel CoinPack1_PriceLabel;
	public UILabel CoinPack2_CoinAmountLabel;
	public UILabel CoinPack2_PriceLabel;
	public UILabel CoinPack3_CoinAmountLabel;
	public UILabel CoinPack3_PriceLabel;
	public UILabel CoinPack4_CoinAmountLabel;
	public UILabel CoinPack4_PriceLabel;
	public UILabel CoinPack5_CoinAmountLabel;
	public UILabel CoinPack5_PriceLabel;
	public UILabel FacebookShareAppCoinLabel;
	public UILabel FacebookLikeUSCoinLabel;
	public UILabel RateAppCoinLabel;

	public MyTapjoyManager TapJoyManager;
	public MyVideoAdManager VideoAdManager;

	#endregion

	#region Private fields

	/// <summary>
	/// Blocks the offer-wall, video and close handlers; set in Awake, cleared on every enable, and
	/// set again by the close button so repeated taps cannot call GoBack twice.
	/// </summary>
	private bool clickDisabled = false;
	/// <summary>
	/// Set by OnApplicationPause; the Facebook like coroutine clears it, opens the app link and
	/// reads it one second later to tell whether the app was left.
	/// </summary>
	private bool leftApp = false;

	#endregion

	#region Private methods

	void Awake() {
		// Awake runs once per component, so the billing subscriptions made here are not repeated
		// by the later OnEnable calls.
		clickDisabled=true;
		UIEventListener.Get(CoinPack1Button).onClick=CoinPack1ButtonOnClick;
		UIEventListener.Get(CoinPack2Button).onClick=CoinPack2ButtonOnClick;
		UIEventListener.Get(CoinPack3Button).onClick=CoinPack3ButtonOnClick;
		UIEventListener.Get(CoinPack4Button).onClick=CoinPack4ButtonOnClick;
		UIEventListener.Get(CoinPack5Button).onClick=CoinPack5ButtonOnClick;
		UIEventListener.Get(CloseButton).onClick=CloseButtonOnClick;
		UIEventListener.Get(TapJoyButton).onClick=TapJoyButtonOnClick;
		UIEventListener.Get(AdColonyButton).onClick=AdColonyButtonOnClick;
		UIEventListener.Get(FacebookLikeUsButton).onClick=FacebookLikeUsButtonOnClick;
		UIEventListener.Get(FacebookAppShareButton).onClick=FacebookAppShareButtonOnClick;
		UIEventListener.Get(RateAppButton).onClick=RateAppButtonOnClick;

		GoogleIABManager.queryInventorySucceededEvent+=queryInventorySucceededEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent+=purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent+=purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent+=purchaseFailedEvent;

		//write initial labels
		CoinPack1_CoinAmountLabel.text=MyGameConstants.COIN_PACK1_COIN_AMOUNT.ToString();
		CoinPack2_CoinAmountLabel.text=MyGameConstants.COIN_PACK2_COIN_AMOUNT.ToString();
		CoinPack3_CoinAmountLabel.text=MyGameConstants.COIN_PACK3_COIN_AMOUNT.ToString();
		CoinPack4_CoinAmountLabel.text=MyGameConstants.COIN_PACK4_COIN_AMOUNT.ToString();
		CoinPack5_CoinAmountLabel.text=MyGameConstants.COIN_PACK5_COIN_AMOUNT.ToString();
		CoinPack1_PriceLabel.text=MyGameConstants.COIN_PACK1_DEFAULT_PRICE;
		CoinPack2_PriceLabel.text=MyGameConstants.COIN_PACK2_DEFAULT_PRICE;
		CoinPack3_PriceLabel.text=MyGameConstants.COIN_PACK3_DEFAULT_PRICE;
		CoinPack4_PriceLabel.text=MyGameConstants.COIN_PACK4_DEFAULT_PRICE;
		CoinPack5_PriceLabel.text=MyGameConstants.COIN_PACK5_DEFAULT_PRICE;
		FacebookShareAppCoinLabel.text=MyGameConstants.COIN_FACEBOOK_APP_SHARE.ToString();
		FacebookLikeUSCoinLabel.text=MyGameConstants.COIN_FACEBOOK_LIKE_US.ToString();
		RateAppCoinLabel.text=MyGameConstants.COIN_RATE_APP.ToString();
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable() {
		clickDisabled=false;

		//enable or disable Facebook Share App button according to saved logs
		if(MyPlayerPrefsManager.loadIfSharedAppUsingFacebook()==1) {
			//usuario ja clicou no botao, entao deixa ele desabilitado
			FacebookAppShareButton.GetComponent<UIButton>().isEnabled=false;
		}
		else {
			//usuario ainda não clicou, entao deixa ele habilitado
			FacebookAppShareButton.GetComponent<UIButton>().isEnabled=true;
		}

		//enable or disable Facebook Like Us button according to saved logs
		if(MyPlayerPrefsManager.loadIfLikedUsUsingFacebook()==1) {
			FacebookLikeUsButton.GetComponent<UIButton>().isEnabled=false;
		}
		else {
			FacebookLikeUsButton.GetComponent<UIButton>().isEnabled=true;
		}

		//enable or disable Rate App button according to saved logs
		if(MyPlayerPrefsManager.loadIfRateApp()==1) {
			RateAppButton.GetComponent<UIButton>().isEnabled=false;
		}
		else {
			RateAppButton.GetComponent<UIButton>().isEnabled=true;
		}

		// Billing is initialized before the inventory query, and the query's results arrive later
		// through queryInventorySucceededEvent.
		GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
		// The order matters: queryInventorySucceededEvent maps availableItem[0] to pack 1 through
		// availableItem[4] to pack 5 by position.
		string[] skus = new string[]{"coinpack1",
			"coinpack2",
			"coinpack3",
			"coinpack4",
			"coinpack5"};
		GoogleIAB.queryInventory(skus);

		// Connects again on each enable and resume, then collects any money the offer-wall manager
		// reports as earned.
		TapJoyManager.TapjoyConnect();
		TapJoyManager.TapjoyReceiveEarnedMoney();
	}

	private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> availableItem) {
		CoinPack1_PriceLabel.text=availableItem[0].price;
		CoinPack2_PriceLabel.text=availableItem[1].price;
		CoinPack3_PriceLabel.text=availableItem[2].price;
		CoinPack4_PriceLabel.text=availableItem[3].price;
		CoinPack5_PriceLabel.text=availableItem[4].price;

		// Each item still owned from an earlier purchase is consumed, so that pack can be bought
		// again.
		for (int i = 0; i < purchases.Count; i++) {
			GoogleIAB.consumeProduct(purchases[i].productId);
		}
	}

	private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature) {
	}

	private void purchaseSucceededEvent(GooglePurchase purchase) {
		Debug.Log("MyLog purchase.productid: "+purchase.productId);

		// Read before any saveAdFree call below, so the checks further down see the state from
		// before this purchase.
		int adFree=MyPlayerPrefsManager.loadAdFree(); //variável que verifica se usuario já comprou preço que retira ads

		int purchasedCoinAmount=0;
		if(purchase.productId.Equals("coinpack1")) {
			// Pack 1 grants coins only and leaves the ad-free flag unchanged.
			purchasedCoinAmount=MyGameConstants.COIN_PACK1_COIN_AMOUNT;

			GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(string.Format(Localization.Get("SuccessIAP"),purchasedCoinAmount));

			Debug.Log("MyLog purchasedCoinAmount: "+purchasedCoinAmount);
		}
		else if(purchase.productId.Equals("coinpack2")) {
			purchasedCoinAmount=MyGameConstants.COIN_PACK2_COIN_AMOUNT;
			// Packs 2 to 5 also switch on the ad-free flag.
			MyPlayerPrefsManager.saveAdFree(1);

			// Because adFree was read earlier, the restart hint appears only on the first purchase
			// that removes ads; later ones show just the coin message.
			if(adFree==0) {
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(string.Format(Localization.Get("SuccessIAP"),purchasedCoinAmount)+"\n"+Localization.Get("RestartToHideAd"));
			}
			else {
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(string.Format(Localization.Get("SuccessIAP"),purchasedCoinAmount));
			}

			Debug.Log("MyLog purchasedCoinAmount: "+purchasedCoinAmount);
		}
		else if(purchase.productId.Equals("coinpack3")) {
			purchasedCoinAmount=MyGameConstants.COIN_PACK3_COIN_AMOUNT;
			MyPlayerPrefsManager.saveAdFree(1);

			if(adFree==0) {
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(string.Format(Localization.Get("SuccessIAP"),purchasedCoinAmount)+"\n"+Localization.Get("RestartToHideAd"));
			}
			else {
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(string.Format(Localization.Get("SuccessIAP"),purchasedCoinAmount));
			}

			Debug.Log("MyLog purchasedCoinAmount: "+purchasedCoinAmount);
		}
		else if(purchase.productId.Equals("coinpack4")) {
			purchasedCoinAmount=MyGameConstants.COIN_PACK4_COIN_AMOUNT;
			MyPlayerPrefsManager.saveAdFree(1);

			if(adFree==0) {
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(string.Format(Localization.Get("SuccessIAP"),purchasedCoinAmount)+"\n"+Localization.Get("RestartToHideAd"));
			}
			else {
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(string.Format(Localization.Get("SuccessIAP"),purchasedCoinAmount));
			}

			Debug.Log("MyLog purchasedCoinAmount: "+purchasedCoinAmount);
		}
		else if(purchase.productId.Equals("coinpack5")) {
			purchasedCoinAmount=MyGameConstants.COIN_PACK5_COIN_AMOUNT;
			MyPlayerPrefsManager.saveAdFree(1);

			if(adFree==0) {
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(string.Format(Localization.Get("SuccessIAP"),purchasedCoinAmount)+"\n"+Localization.Get("RestartToHideAd"));
			}
			else {
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(string.Format(Localization.Get("SuccessIAP"),purchasedCoinAmount));
			}

			Debug.Log("MyLog purchasedCoinAmount: "+purchasedCoinAmount);
		}
		Debug.Log("MyLog purchasedCoinAmount before: "+purchasedCoinAmount);

		//save new coin amount that user has acquired from IAP
		MyPlayerPrefsManager.saveCoin(MyPlayerPrefsManager.loadCoin()+purchasedCoinAmount);
		if(TopBarCoinLabel!=null && TopBarCoinLabel.enabled) {
			TopBarCoinLabel.text=MyPlayerPrefsManager.loadCoin().ToString();
		}

		//comsume product so user can buy it again
		GoogleIAB.consumeProduct(purchase.productId);
	}

	private void purchaseFailedEvent(string error) {
	}

	/// <summary>
	/// Consumes the SKU before starting the purchase, and the outcome arrives later through the
	/// billing events. Any exception from the lookups or the plugin calls is only logged. When
	/// offline, this pack shows ErrorInIAP, while packs 2 to 5 show VerifyInternet.
	/// </summary>
	void CoinPack1ButtonOnClick(GameObject GO_received) {
		try {
			GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
			if(IsThereInternetConnection()){
				GoogleIAB.consumeProduct("coinpack1");
				GoogleIAB.purchaseProduct("coinpack1");
			}else
			{
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("ErrorInIAP"));
			}
		}catch(Exception exc) {
			Debug.Log("MyException"+exc.Message);
		}
	}
	/// <summary>
	/// Same flow for coinpack2; purchaseSucceededEvent grants its coins and sets the ad-free flag.
	/// </summary>
	void CoinPack2ButtonOnClick(GameObject GO_received) {
		try {
			GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
			if(IsThereInternetConnection()){
				GoogleIAB.consumeProduct("coinpack2");
				GoogleIAB.purchaseProduct("coinpack2");
			}else
			{
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("VerifyInternet"));
			}
		}catch(Exception exc) {
			Debug.Log("MyException"+exc.Message);
		}
	}
	void CoinPack3ButtonOnClick(GameObject GO_received) {
		try {
			GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
			if(IsThereInternetConnection()){
				GoogleIAB.consumeProduct("coinpack3");
				GoogleIAB.purchaseProduct("coinpack3");
			}else
			{
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("VerifyInternet"));
			}
		}catch(Exception exc) {
			Debug.Log("MyException"+exc.Message);
		}
	}
	void CoinPack4ButtonOnClick(GameObject GO_received) {
		try {
			GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
			if(IsThereInternetConnection()){
				GoogleIAB.consumeProduct("coinpack4");
				GoogleIAB.purchaseProduct("coinpack4");
			}else
			{
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("VerifyInternet"));
			}
		}catch(Exception exc) {
			Debug.Log("MyException"+exc.Message);
		}
	}
	void CoinPack5ButtonOnClick(GameObject GO_received) {
		try {
			GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
			if(IsThereInternetConnection()){
				GoogleIAB.consumeProduct("coinpack5");
				GoogleIAB.purchaseProduct("coinpack5");
			}else
			{
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("VerifyInternet"));
			}
		}catch(Exception exc) {
			Debug.Log("MyException"+exc.Message);
		}
	}
	/// <summary>
	/// Ignored while clickDisabled is set; reconnects before opening the offer wall.
	/// </summary>
	void TapJoyButtonOnClick(GameObject GO_received) {
		if(clickDisabled) {
			return;
		}

		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		if(IsThereInternetConnection()){
			TapJoyManager.TapjoyConnect();
			TapJoyManager.TapjoyOfferWall_OnClick();
		}else
		{
			GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("VerifyInternet"));
		}
	}

	/// <summary>
	/// Ignored while clickDisabled is set; the video manager handles showing the ad.
	/// </summary>
	void AdColonyButtonOnClick(GameObject GO_received) {
		if(clickDisabled) {
			return;
		}

		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		if(IsThereInternetConnection()){
			VideoAdManager.ShowVideo();
		}else
		{
			GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("VerifyInternet"));
		}
	}

	/// <summary>
	/// The reward is given in the coroutine, after its one-second wait.
	/// </summary>
	void FacebookLikeUsButtonOnClick(GameObject GO_received) {
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		if(IsThereInternetConnection()){
			StartCoroutine(ExecuteFacebookLikeUsButtonOnClick());
		}else
		{
			GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("VerifyInternet"));
		}
	}

	/// <summary>
	/// Opens the Facebook app page first. If no pause happened within a second, the app is assumed
	/// not to have opened, and the web page is opened instead. Coins are then granted if not
	/// already claimed.
	/// </summary>
	IEnumerator ExecuteFacebookLikeUsButtonOnClick() {
		leftApp=false;
		Application.OpenURL("fb://page/000000000000000");

		yield return new WaitForSeconds (1f);

		if(!leftApp) {
			Application.OpenURL("http://www.facebook.com/dratavan");
		}

		//if she has not liked yet, give coins!!
		int CurrentCoins = MyPlayerPrefsManager.loadCoin ();
		if(MyPlayerPrefsManager.loadIfLikedUsUsingFacebook()==0) {
			MyPlayerPrefsManager.saveCoin (CurrentCoins + MyGameConstants.COIN_FACEBOOK_LIKE_US);
			if(TopBarCoinLabel!=null && TopBarCoinLabel.enabled) {
				TopBarCoinLabel.text=(CurrentCoins+MyGameConstants.COIN_FACEBOOK_LIKE_US).ToString();
			}
		}

		// Saved after the check above, so the grant happens at most once per saved flag.
		MyPlayerPrefsManager.saveIfLikedUsUsingFacebook(1);

		//disable button ao clicar e deu coins
		FacebookLikeUsButton.GetComponent<UIButton>().isEnabled=false;
	}

	void OnApplicationPause(bool pause) {
		// Set on both pause and resume; this is the value the like coroutine reads after its wait.
		// Resuming also reruns OnEnable to refresh button states and query the store again.
		leftApp=true;
		if(!pause) {
			this.OnEnable();
		}
	}

	void FacebookAppShareButtonOnClick(GameObject GO_received) {
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		
		if(IsThereInternetConnection()){
			
			Debug.Log("Facebook Share App Button Click");
			
			GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("WaitWhileLoadingFacebook"));
			// Only starts the share; no coins or claimed flag are set in this class.
			GameObject.Find("FacebookManager").GetComponent<MyFacebookManager>().FacebookAppShareForCoins();
			
		}else
		{
			GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("VerifyInternet"));
		}
		
	}

	/// <summary>
	/// Opens the store listing, tries the market link first, then grants COIN_RATE_APP coins right
	/// away and saves the rated flag. No saved flag is checked here, so disabling the button, both
	/// here and in OnEnable, is what limits the reward to one claim.
	/// </summary>
	void RateAppButtonOnClick(GameObject GO_received) {
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		if(IsThereInternetConnection()) {
			try {
				//caso tenha GooglePlay execute o link e gaurde que já deu coins logo não dá mais.
				Application.OpenURL("market://details?id=com.dratavan.emojiquiz_es");
			}
			catch {
				// Reached only if opening the market link throws; the web store page is opened
				// instead.
				Application.OpenURL("http://play.google.com/store/apps/details?id=com.dratavan.emojiquiz_es");
			}
			
			//save that player has been given coins for rating 5 stars (we do not know for sure if she really did it, but she might...)
			int CurrentCoins = MyPlayerPrefsManager.loadCoin ();
			MyPlayerPrefsManager.saveCoin (CurrentCoins + MyGameConstants.COIN_RATE_APP);
			if(TopBarCoinLabel!=null && TopBarCoinLabel.enabled) {
				TopBarCoinLabel.text=(CurrentCoins+MyGameConstants.COIN_RATE_APP).ToString();
			}
			
			MyPlayerPrefsManager.saveIfRateApp(1);
			
			//disable button ao clicar e deu coins
			RateAppButton.GetComponent<UIButton>().isEnabled=false;
		}
		else
		{
			GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenToastMessage(Localization.Get("VerifyInternet"));
		}
	}

	/// <summary>
	/// Closes the window when the close button is hit.
	/// </summary>
	/// <param name="GO_received">G o_received.</param>
	void CloseButtonOnClick(GameObject GO_received) {
		if (clickDisabled) {
			return;
		}

		// Set before GoBack, so a second tap during the transition returns early; OnEnable clears
		// it the next time the screen opens.
		clickDisabled=true;
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();

		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
	}

	/// <summary>
	/// Returns true for any reachability other than NotReachable, whether over a carrier network or
	/// a local network.
	/// </summary>
	private bool IsThereInternetConnection() {
		if(Application.internetReachability != NetworkReachability.NotReachable){
			return true;
		}else
		{
			return false;
		}
	}

	#endregion
}
