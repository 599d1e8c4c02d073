/*
 * Runs rewarded videos through a fixed chain of ad networks and keeps a daily video limit.
 * ShowVideo starts with Flurry; a manager that cannot play calls ShowVideo_TryAnother with its own
 * name, as the Tapjoy and Vungle managers do, and the chain moves on to AdColony, then Vungle,
 * then Tapjoy, and after Tapjoy shows a try-tomorrow toast. giveCoinsForPlayingVideo pays the
 * reward and counts the play that verifyIfPlayVideo checks against the limit.
 */
using UnityEngine;
using System;

public class MyVideoAdManager : MonoBehaviour {
	public UILabel TopBarCoinLabel;
	public MyVungleManager VungleManager;
	public MyFlurryManager FlurryManager;
	public MyAdColonyManager AdColonyManager;
	public MyTapjoyManager TapjoyManager;

	public void ShowVideo_TryAnother(string from){
		// The limit is checked again at every step of the chain; a source name matching none of
		// the four branches does nothing.
		if(verifyIfPlayVideo()){
			if (string.Equals(from, "flurry")){
				// AdColony is initialized right before it is tried in the chain.
				AdColonyManager.Initialize();
				AdColonyManager.PlayVideo();
			}
			else if (string.Equals(from, "adcolony")){
				VungleManager.PlayVideo();
			}
			else if (string.Equals(from, "vungle")){
				TapjoyManager.PlayVideo();
			}
			else if (string.Equals(from, "tapjoy")){
				GameObject auxScreensLoader = GameObject.Find("GameManager");
				MyScreensLoader screensLoader = (MyScreensLoader) auxScreensLoader.GetComponent("MyScreensLoader");
				screensLoader.OpenToastMessage(Localization.Get("AdColonyTryTomorrow"));
			}
		}else{
			GameObject auxScreensLoader = GameObject.Find("GameManager");
			MyScreensLoader screensLoader = (MyScreensLoader) auxScreensLoader.GetComponent("MyScreensLoader");
			screensLoader.OpenToastMessage(Localization.Get("AdColonyTryTomorrow"));
		}
	}
	
	public void ShowVideo(){
		if(verifyIfPlayVideo()){
			FlurryManager.PlayVideo();
		}else{
			GameObject auxScreensLoader = GameObject.Find("GameManager");
			MyScreensLoader screensLoader = (MyScreensLoader) auxScreensLoader.GetComponent("MyScreensLoader");
			screensLoader.OpenToastMessage(Localization.Get("AdColonyTryTomorrow"));
		}
	}
	
	public void giveCoinsForPlayingVideo(){

		int coins = MyPlayerPrefsManager.loadCoin();
		MyPlayerPrefsManager.saveCoin(coins+MyGameConstants.COIN_WATCH_VIDEO);
		
		if(TopBarCoinLabel != null && TopBarCoinLabel.enabled){
			TopBarCoinLabel.text = (coins+MyGameConstants.COIN_WATCH_VIDEO).ToString();
		}

		int videoPlayTimes = MyPlayerPrefsManager.loadVideoPlayTimes();
		// This count is the one verifyIfPlayVideo compares with MAX_VIDEO_PLAY_PER_DAY.
		MyPlayerPrefsManager.saveVideoPlayTimes(videoPlayTimes+1);
	}

	/// <summary>
	/// Returns whether another video may be watched today. The first check ever, or the first on a
	/// new date, resets the play count to 0 and stores now; a stored date later than today stores
	/// now and refuses. On the same date the count decides: with a limit of 3, counts 0 to 2 allow
	/// a video and 3 refuses.
	/// </summary>
	public bool verifyIfPlayVideo(){
		DateTime myDateTime;
		DateTime auxDateTime;
		string myDateTimeString;
		string auxDateTimeString;
		var dateFormat = "MM-dd-yy hh:mm:ss";
		
		myDateTimeString = System.DateTime.Now.ToString(dateFormat);
		myDateTime = System.DateTime.ParseExact(myDateTimeString, dateFormat, System.Globalization.CultureInfo.InvariantCulture);
		
		auxDateTimeString = MyPlayerPrefsManager.loadLastVideoDateTime();
		
		if(auxDateTimeString.Equals(string.Empty)){  
			//If user has not played video yet.
			MyPlayerPrefsManager.saveVideoPlayTimes(0);
			MyPlayerPrefsManager.saveLastVideoDateTime(myDateTimeString);
			return true;
		}
		
		auxDateTime = System.DateTime.ParseExact(auxDateTimeString, dateFormat, System.Globalization.CultureInfo.InvariantCulture);
		
		if(auxDateTime.Date < myDateTime.Date){
			MyPlayerPrefsManager.saveVideoPlayTimes(0);
			MyPlayerPrefsManager.saveLastVideoDateTime(myDateTimeString);
			return true;
		}else if(auxDateTime.Date > myDateTime.Date)
		{
			MyPlayerPrefsManager.saveLastVideoDateTime(myDateTimeString);
			return false;
		}else{
			int videoPlayTimes = MyPlayerPrefsManager.loadVideoPlayTimes();
			if(videoPlayTimes < MyGameConstants.MAX_VIDEO_PLAY_PER_DAY){
				return true;
			}else{
				return false;
			}
		}
		
	}
}
