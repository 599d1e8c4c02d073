/*
 * Runs two Facebook sharing flows as a chain of SDK callbacks: each public entry point checks
 * initialization, then login, and starts only the first missing step, handing it a callback that
 * resumes the flow. For the coin reward, initialization calls FacebookLogin, login calls
 * FacebookFeed(FBResult), and that posts the feed and grants the coins. For the screenshot,
 * initialization calls FacebookAppShareScreenshot again and login calls TakeScreenshot(FBResult).
 * That starts a coroutine which captures the frame and uploads it as a photo.
 */
using UnityEngine;
using System.Collections;

public class MyFacebookManager : MonoBehaviour
{
	public UILabel TopBarCoinLabel;
	public UIButton FacebookAppShareButton;

	/// <summary>
	/// One call can reach the feed, because each callback chains into the next step once init and
	/// login succeed.
	/// </summary>
	public void FacebookAppShareForCoins()
	{
		Debug.Log("Facebook. FacebookAppShareForCoins");

		if (! FB.IsInitialized)
		{
			Debug.Log("Facebook. if (!FB.IsInitialized)");
			FacebookInitialize();
		}
		else if (! FB.IsLoggedIn)
		{
			Debug.Log("Facebook. if (!FB.IsLoggedIn)");
			FacebookLogin();
		}
		else
		{
			Debug.Log("Facebook. if (is Initialized and Logged)");
			FacebookFeed();
		}
	}

	public void FacebookAppShareScreenshot()
	{
		Debug.Log("Facebook. FacebookAppShareForCoins");

		if (! FB.IsInitialized)
		{
			Debug.Log("Facebook. if (!FB.IsInitialized)");
			// When initialization completes, the SDK calls this same method again; it now passes
			// the first check and moves on to login.
			FB.Init(FacebookAppShareScreenshot, OnHideUnity);
		}
		else if (! FB.IsLoggedIn)
		{
			Debug.Log("Facebook. if (!FB.IsLoggedIn)");
			FB.Login("email", TakeScreenshot);
		}
		else
		{
			Debug.Log("Facebook. if (is Initialized and Logged)");
			StartCoroutine(TakeScreenshot());
		}
	}

	private void FacebookInitialize()
	{
		Debug.Log("Facebook. FacebookInitialize()");
		FB.Init(FacebookLogin, OnHideUnity);
	}
	
	private void FacebookLogin()
	{
		Debug.Log("Facebook. FacebookLogin()");
		// This resolves to the FacebookFeed(FBResult) overload, which posts only if the login
		// really succeeded.
		FB.Login("email", FacebookFeed);
	}

	private void FacebookFeed()
	{
		Debug.Log("Facebook. FacebookFeed()");

		FB.Feed(
			string.Empty,
			MyGameConstants.APP_WEB_URL,
			Localization.Get("AppName"),
			MyGameConstants.COMPANY_URL,
			Localization.Get("AppDescription"),
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			null,
			GiveCoinsForFacebookAppShare
			);

		// The reward is saved as soon as the feed dialog is requested, not in its callback; with
		// 100 coins stored, both the saved and the shown total become 350.
		int coin = MyPlayerPrefsManager.loadCoin();
		MyPlayerPrefsManager.saveCoin(coin + MyGameConstants.COIN_FACEBOOK_APP_SHARE);
		if (TopBarCoinLabel != null && TopBarCoinLabel.enabled)
		{
			TopBarCoinLabel.text = (coin + MyGameConstants.COIN_FACEBOOK_APP_SHARE).ToString();
		}
		MyPlayerPrefsManager.saveIfSharedAppUsingFacebook(1);
		// Disabling the button stops the reward from being collected twice from this screen.
		FacebookAppShareButton.isEnabled = false;
	}

	private void FacebookFeed(FBResult result)
	{
		if (FB.IsLoggedIn)
		{
			FacebookFeed();
		}
	}

	private void GiveCoinsForFacebookAppShare(FBResult response)
	{
	}

	private void OnHideUnity(bool isGameShown)
	{
		Debug.Log("Facebook. OnHideUnity(bool isGameShown) isGameShown=" + isGameShown);
	}

	public void FacebookTakeScreenshot()
	{
		StartCoroutine(TakeScreenshot());
	}
	
	private void TakeScreenshot(FBResult result)
	{
		if (FB.IsLoggedIn)
		{
			StartCoroutine(TakeScreenshot());
		}
	}
	
	IEnumerator TakeScreenshot()
	{
		// ReadPixels must run after the frame has finished rendering, so the coroutine waits for
		// the end of the frame.
		yield return new WaitForEndOfFrame();
		
		var width = Screen.width;
		var height = Screen.height;
		var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		byte[] screenshot = tex.EncodeToPNG();
		// The texture is no longer needed once the PNG bytes exist.
		Destroy(tex);
		
		var wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", screenshot, "InteractiveConsole.png");
		wwwForm.AddField("message", Localization.Get("AppDescription"));

		// Sends the PNG and a localized message as a multipart form to the user's photos edge.
		FB.API("me/photos", Facebook.HttpMethod.POST, TakeScreenshotCallback, wwwForm);

	}

	void TakeScreenshotCallback(FBResult result)
	{
	}
}
