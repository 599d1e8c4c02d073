/*
 * Drives the start screen: Awake wires the button GameObjects to click handlers, and Start applies
 * the saved sound setting and then checks whether today's free coins are due, opening a dialog
 * only when coins were just added. Most handlers play a click through the SoundManager object's
 * MySoundManager and then ask the GameManager object's MyScreensLoader to open a screen or dialog
 * box, looking both objects up by name on each click. Sharing captures the screen in a coroutine
 * and hands the PNG file to an Android send intent. Coins, the last free-coin time and the sound
 * state are read and saved through MyPlayerPrefsManager and PlayerPrefs.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class MyStartScreenManager : MonoBehaviour {

	/// <summary>
	/// Awake passes each of the eight buttons to UIEventListener.Get with no null check.
	/// </summary>
	public GameObject StartButton;
	public GameObject CoinShopButton;
	/// <summary>
	/// Only one of this pair is active at a time; the visible one shows the current sound state,
	/// and clicking it switches to the other state.
	/// </summary>
	public GameObject SoundOnButton;
	public GameObject SoundOffButton;
	public GameObject SelectLanguageButton;
	public GameObject MoreGamesButton;
	public GameObject ShareButton;
	public GameObject AboutButton;
	/// <summary>
	/// Holds the MyMessageDialogBoxManager whose MessageText the About handler fills in.
	/// </summary>
	public GameObject MessageDialogBox;

	void Awake(){
		// Assigning onClick replaces any handler already on that listener rather than adding to
		// it.
		UIEventListener.Get(StartButton).onClick = StartButtonOnClick;
		UIEventListener.Get(CoinShopButton).onClick = CoinShopButtonOnClick;
		UIEventListener.Get(SoundOnButton).onClick = SoundOnButtonOnClick;
		UIEventListener.Get(SoundOffButton).onClick = SoundOffButtonOnClick;
		UIEventListener.Get(SelectLanguageButton).onClick = SelectLanguageButtonOnClick;
		UIEventListener.Get(MoreGamesButton).onClick = MoreGamesButtonOnClick;
		UIEventListener.Get(ShareButton).onClick = ShareButtonOnClick;
		UIEventListener.Get(AboutButton).onClick = AboutButtonOnClick;
	}

	void AboutButtonOnClick(GameObject receivedGO){
		// The message text is written to the dialog's manager before the dialog box is opened.
		MyMessageDialogBoxManager scriptMyMessageDialogBoxManager = (MyMessageDialogBoxManager) MessageDialogBox.GetComponent("MyMessageDialogBoxManager");
		scriptMyMessageDialogBoxManager.MessageText = "Desarrollado por DrataVan\nhttp://www.dratavan.example\n\nEmojis por\nhttp://emojione.com";
		GameObject auxGO = GameObject.Find("GameManager");
		MyScreensLoader scriptMyScreensLoader = (MyScreensLoader) auxGO.GetComponent("MyScreensLoader");
		scriptMyScreensLoader.OpenDialogBox(MyScreensEnum.AboutDialogBox);
	}

	void ShareButtonOnClick(GameObject receivedGO){
		GameObject auxGO = GameObject.Find("SoundManager");
		MySoundManager scriptMySoundManager = (MySoundManager) auxGO.GetComponent("MySoundManager");
		scriptMySoundManager.PlaySoundClick();
		// The capture runs as a coroutine because it has to wait for the end of the frame before
		// it reads the screen.
		StartCoroutine(CaptureAndShare());
	}
	
	void StartButtonOnClick(GameObject receivedGO){
		GameObject auxGO = GameObject.Find("SoundManager");
		MySoundManager scriptMySoundManager = (MySoundManager) auxGO.GetComponent("MySoundManager");
		scriptMySoundManager.PlaySoundStartClick();

		// Stores category 1 as the one to play before switching to the stage selection screen.
		MyPlayerPrefsManager.saveCategoryToPlay(1);  

		GameObject auxGO2 = GameObject.Find("GameManager");
		MyScreensLoader scriptMyScreensLoader = (MyScreensLoader) auxGO2.GetComponent("MyScreensLoader");
		scriptMyScreensLoader.OpenSpecificScreen(MyScreensEnum.ChooseStageScreen);
	}

	void MoreGamesButtonOnClick(GameObject receivedGO){
		GameObject auxGO = GameObject.Find("SoundManager");
		MySoundManager scriptMySoundManager = (MySoundManager) auxGO.GetComponent("MySoundManager");
		scriptMySoundManager.PlaySoundClick();

		GameObject auxGO2 = GameObject.Find("GameManager");
		MyScreensLoader scriptMyScreensLoader = (MyScreensLoader) auxGO2.GetComponent("MyScreensLoader");
		scriptMyScreensLoader.OpenSpecificScreen(MyScreensEnum.InAppAdScreen);
	}

	void SelectLanguageButtonOnClick(GameObject receivedGO){
		GameObject auxGO = GameObject.Find("SoundManager");
		MySoundManager scriptMySoundManager = (MySoundManager) auxGO.GetComponent("MySoundManager");
		scriptMySoundManager.PlaySoundClick();

		GameObject auxGO2 = GameObject.Find("GameManager");
		MyScreensLoader scriptMyScreensLoader = (MyScreensLoader) auxGO2.GetComponent("MyScreensLoader");
		scriptMyScreensLoader.OpenDialogBox(MyScreensEnum.SelectLanguageDialogBox);
	}

	void Start () {
		ApplySoundConfig();

		// Sound is applied first, and the free-coin dialog opens only when verifyDailyFreeCoin has
		// just added coins.
		if(verifyDailyFreeCoin()){
			GameObject auxGO = GameObject.Find("GameManager");
			MyScreensLoader scriptMyScreensLoader = (MyScreensLoader) auxGO.GetComponent("MyScreensLoader");
			scriptMyScreensLoader.OpenDialogBox(MyScreensEnum.DailyFreeCoinDialogBox);
		}
	}

	/// <summary>
	/// Adds MyGameConstants.COIN_FREE_PER_DAY coins at most once per calendar day and returns true
	/// when it did. The current time is formatted to the minute in the invariant culture and parsed
	/// back, and that same string is the one stored, so stored and current values share one format.
	/// </summary>
	private bool verifyDailyFreeCoin(){
		DateTime myDateTime;
		DateTime auxDateTime;
		string myDateTimeString;
		string auxDateTimeString;
		var dateFormat = "ddd dd MMM h:mm tt yyyy";

		int coins = MyPlayerPrefsManager.loadCoin();

		myDateTimeString = System.DateTime.Now.ToString(dateFormat, System.Globalization.CultureInfo.InvariantCulture);
		myDateTime = System.DateTime.ParseExact(myDateTimeString, dateFormat, System.Globalization.CultureInfo.InvariantCulture);

		auxDateTimeString = MyPlayerPrefsManager.loadLastFreeCoinDateTime();

		// An empty stored value counts as a first launch: coins are paid and the current time
		// becomes the stored time.
		if(auxDateTimeString.Equals(string.Empty)){  
			//If user has not played game yet, is going to have coins.
			MyPlayerPrefsManager.saveCoin(coins+MyGameConstants.COIN_FREE_PER_DAY);
			MyPlayerPrefsManager.saveLastFreeCoinDateTime(myDateTimeString);
			return true;
		}

		auxDateTime = System.DateTime.ParseExact(auxDateTimeString, dateFormat, System.Globalization.CultureInfo.InvariantCulture);

		// Only the date parts are compared: a time stored yesterday evening and checked this
		// morning gives an earlier date, so coins are paid and the stored time moves to now.
		if(auxDateTime.Date < myDateTime.Date){
			MyPlayerPrefsManager.saveCoin(coins+MyGameConstants.COIN_FREE_PER_DAY);
			MyPlayerPrefsManager.saveLastFreeCoinDateTime(myDateTimeString);
			return true;
		}else if(auxDateTime.Date > myDateTime.Date)
		{
			// A stored date later than today, as after the device clock is set back, is replaced
			// by now without paying, so the next calendar day pays again.
			MyPlayerPrefsManager.saveLastFreeCoinDateTime(myDateTimeString);
			return false;
		}else{
			return false;
		}
	}
	
	void CoinShopButtonOnClick(GameObject receivedGO){
		GameObject auxGO = GameObject.Find("SoundManager");
		MySoundManager scriptMySoundManager = (MySoundManager) auxGO.GetComponent("MySoundManager");
		scriptMySoundManager.PlaySoundClick();
		
		GameObject auxGO2 = GameObject.Find("GameManager");
		MyScreensLoader scriptMyScreensLoader = (MyScreensLoader) auxGO2.GetComponent("MyScreensLoader");
		scriptMyScreensLoader.OpenDialogBox(MyScreensEnum.CoinShopDialogBox);
	}
	
	/// <summary>
	/// Sets AudioListener pause and volume together and shows the button that matches the saved
	/// state, so the screen opens in that state.
	/// </summary>
	void ApplySoundConfig(){
		if(IsSoundEnabled()){
			AudioListener.pause = false;
			AudioListener.volume = 1;
			SoundOnButton.SetActive(true);
			SoundOffButton.SetActive(false);
		}else{
			AudioListener.pause = true;
			AudioListener.volume = 0;
			SoundOnButton.SetActive(false);
			SoundOffButton.SetActive(true);
		}
	}
	
	void SoundOnButtonOnClick(GameObject receivedGO) {
		// Turns sound off and saves -100, the only value IsSoundEnabled treats as off.
		AudioListener.pause = true;
		AudioListener.volume = 0;
		MyPlayerPrefsManager.saveSoundVolume(-100);
		SoundOnButton.SetActive(false);
		SoundOffButton.SetActive(true);
	}
	
	void SoundOffButtonOnClick(GameObject receivedGO) {
		// Audio is unpaused and set to full volume before the click sound plays, so the click is
		// heard; 0 is saved, which IsSoundEnabled reads as on.
		AudioListener.pause = false;
		AudioListener.volume = 1;
		MyPlayerPrefsManager.saveSoundVolume(0);
		GameObject auxGO = GameObject.Find("SoundManager");
		MySoundManager scriptMySoundManager = (MySoundManager) auxGO.GetComponent("MySoundManager");
		scriptMySoundManager.PlaySoundClick();
		SoundOnButton.SetActive(true);
		SoundOffButton.SetActive(false);
	}
	
	bool IsSoundEnabled() {
		// The key is read directly; when it has never been saved, GetInt returns 0, so sound is on
		// by default, and any value other than -100 counts as on.
		int soundVolume = PlayerPrefs.GetInt("soundVolume");
		if(soundVolume == -100){
			return false;
		}else{
			return true;
		}
	}

	/// <summary>
	/// Android only. It builds an ACTION_SEND intent carrying the screenshot as EXTRA_STREAM and
	/// starts it from the current Unity activity, once the frame has been drawn.
	/// </summary>
	IEnumerator CaptureAndShare()
	{
		// ReadPixels reads the finished frame, so the capture waits until rendering of the current
		// frame has ended.
		yield return new WaitForEndOfFrame();
		string screenShotDir = SaveScreenshot();
		
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		// The intent carries a file URI built from the absolute path that SaveScreenshot returned.
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://"+screenShotDir);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		intentObject.Call<AndroidJavaObject>("setType", "image/png");
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		
		currentActivity.Call("startActivity", intentObject);
	}
	
	private string SaveScreenshot()
	{
		// Copies the whole screen into an RGB texture, encodes it as PNG and destroys the texture
		// before writing; every call overwrites the same file under persistentDataPath and returns
		// its full path.
		Texture2D texture = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,false);
		texture.ReadPixels(new Rect(0f,0f,Screen.width,Screen.height), 0, 0, false);
		byte[] buffer = texture.EncodeToPNG();
		UnityEngine.Object.Destroy(texture);
		string screenShotPath = Path.Combine(Application.persistentDataPath, "dratavan_screen.png");
		System.IO.File.WriteAllBytes(screenShotPath, buffer);
		return screenShotPath;
	}
}
