/*
 * Chooses which ad network shows banners and interstitials and routes calls to that network's
 * manager. On Start, unless the player is ad-free, it measures the screen, picks a banner size and
 * shifts the banner backdrop upward. It then posts to a web service for the network names and
 * shows the banner. Names are compared as lowercase strings. "none" shows nothing, and unknown
 * names fall back to admob for banners and inmobi for interstitials. Network managers call the
 * TryAnother methods to hand a failed request to another network.
 */
using UnityEngine;
using System.Collections;

public class MyAdNetworkSelectManager : MonoBehaviour 
{	
	public string SelectedAdNetworkForBanner = "admob";
	public string SelectedAdNetworkForInterstitial = "inmobi";
	public MyBannerSizeEnum SelectedBannerSize = MyBannerSizeEnum.Empty;
	
	public GameObject AdmobBannerBack;
	
	public GameObject AdmobManager;
	public GameObject InmobiManager;
	public GameObject FlurryManager;
	public GameObject TapjoyManager;
	
	/// <summary>
	/// Each flag alternates on every TryAnother call. The first failure hands off one hop and sets
	/// the flag. The next failure only clears it and shows nothing. Example: inmobi fails and
	/// flurry is shown; if flurry then fails, nothing is shown.
	/// </summary>
	private bool alreadyTriedIBanner = false;
	private bool alreadyTriedInterstitial = false;
	
	
	public void ShowBanner_TryAnother(string from)
	{
		if(alreadyTriedIBanner)
		{
			alreadyTriedIBanner = false;
		}
		else
		{
			alreadyTriedIBanner = true;
			// Only flurry and inmobi swap banners. Any other source still sets the flag but shows
			// nothing.
			if(from.Equals("flurry"))
			{
				FlurryManager.GetComponent<MyFlurryManager>().DestroyBanner();
				InmobiManager.GetComponent<MyInmobiManager>().ShowBanner(SelectedBannerSize);
			}
			else if(from.Equals("inmobi"))
			{
				InmobiManager.GetComponent<MyInmobiManager>().DestroyBanner();
				FlurryManager.GetComponent<MyFlurryManager>().ShowBanner(SelectedBannerSize);
			}
		}
	}
	
	public void ShowInterstitial_TryAnother(string from)
	{
		if(alreadyTriedInterstitial)
		{
			alreadyTriedInterstitial = false;
		}
		else
		{
			alreadyTriedInterstitial = true;
			// Interstitial handoff follows flurry to inmobi, inmobi to tapjoy, and tapjoy to
			// flurry, one hop per failure.
			if(from.Equals("flurry"))
			{
				InmobiManager.GetComponent<MyInmobiManager>().ShowInterstitial();
			}
			else if(from.Equals("inmobi"))
			{
				TapjoyManager.GetComponent<MyTapjoyManager>().ShowInterstitial(); 
			}else if(from.Equals("tapjoy"))
			{
				FlurryManager.GetComponent<MyFlurryManager>().ShowInterstitial();
			}
		}
	}
	
	
	// Use this for initialization
	void Start () 
	{
		// Nonzero ad-free skips both the banner space and the lookup, so SelectedBannerSize stays
		// Empty and ReloadBanner does nothing.
		if(MyPlayerPrefsManager.loadAdFree() == 0)
		{
			SelectedBannerSize = CreateSpaceForBanner();
			StartCoroutine(SelectAdNetworkToUseFromWeb());
		}
	}
	
	IEnumerator SelectAdNetworkToUseFromWeb()
	{
		WWWForm form = new WWWForm();
		form.AddField("platform", "1");
		form.AddField("bundle_name", "com.dratavan.emojiquiz_es");
		
		WWW webData = new WWW("http://dratavan.example/select_ad_network_v2.php", form);
				
		// The coroutine resumes here once the request has finished.
		yield return webData;
		
		// On error, or a reply without the separator, the defaults match the field initialisers.
		if(webData.error != null || !webData.text.Contains("|"))
		{
			SelectedAdNetworkForBanner 		= "admob";
			SelectedAdNetworkForInterstitial	= "inmobi";
		}
		else
		{
			// Example: "AdMob|Flurry" gives "admob" and "flurry". Later segments are ignored, and
			// spaces are not trimmed, so " flurry" falls to the default branch.
			string[] selectedAdNetworks = webData.text.ToLower().Split('|');
			SelectedAdNetworkForBanner 		= selectedAdNetworks[0];
			SelectedAdNetworkForInterstitial		= selectedAdNetworks[1];
		}
		
		// Empty means the screen could not be measured, so no banner is requested.
		if(SelectedBannerSize != MyBannerSizeEnum.Empty)
		{
			if(SelectedAdNetworkForBanner.Equals("admob"))
			{
				AdmobManager.GetComponent<MyAdmobManager>().ShowBanner(SelectedBannerSize);
			}
			else if(SelectedAdNetworkForBanner.Equals("inmobi"))
			{
				InmobiManager.GetComponent<MyInmobiManager>().ShowBanner(SelectedBannerSize);
			}
			else if(SelectedAdNetworkForBanner.Equals("flurry"))
			{
				FlurryManager.GetComponent<MyFlurryManager>().ShowBanner(SelectedBannerSize);
			}
			else if(SelectedAdNetworkForBanner.Equals("none"))
			{
				
			}
			else
			{
				AdmobManager.GetComponent<MyAdmobManager>().ShowBanner(SelectedBannerSize);
			}
		
		}
	}
	
	/// <summary>
	/// The inmobi and flurry banners are destroyed here before being shown again.
	/// MyAdmobManager.ShowBanner destroys its own previous banner.
	/// </summary>
	public void ReloadBanner()
	{
		if(SelectedBannerSize != MyBannerSizeEnum.Empty)
		{
			if(SelectedAdNetworkForBanner.Equals("admob"))
			{
				AdmobManager.GetComponent<MyAdmobManager>().ShowBanner(SelectedBannerSize);
			}
			else if(SelectedAdNetworkForBanner.Equals("inmobi"))
			{
				InmobiManager.GetComponent<MyInmobiManager>().DestroyBanner();
				InmobiManager.GetComponent<MyInmobiManager>().ShowBanner(SelectedBannerSize);
			}
			else if(SelectedAdNetworkForBanner.Equals("flurry"))
			{
				FlurryManager.GetComponent<MyFlurryManager>().DestroyBanner();
				FlurryManager.GetComponent<MyFlurryManager>().ShowBanner(SelectedBannerSize);
			}
			else if(SelectedAdNetworkForBanner.Equals("none"))
			{
				
			}
			else
			{
				AdmobManager.GetComponent<MyAdmobManager>().ShowBanner(SelectedBannerSize);
			}
		}
	}
	
	public void ShowInterstitial()
	{
		// Ad-free status is rechecked on every call. The "tapjoy" name has no branch here and
		// falls back to inmobi.
		if(MyPlayerPrefsManager.loadAdFree() == 0)
		{
			if(SelectedAdNetworkForInterstitial.Equals("admob"))
			{
				AdmobManager.GetComponent<MyAdmobManager>().ShowInterstitial();
			}
			else if(SelectedAdNetworkForInterstitial.Equals("inmobi"))
			{
				InmobiManager.GetComponent<MyInmobiManager>().ShowInterstitial();
			}
			else if(SelectedAdNetworkForInterstitial.Equals("flurry"))
			{
				FlurryManager.GetComponent<MyFlurryManager>().ShowInterstitial();
			}
			else if(SelectedAdNetworkForInterstitial.Equals("none"))
			{
				
			}
			else
			{
				InmobiManager.GetComponent<MyInmobiManager>().ShowInterstitial();
			}
		}
	}
	
	/// <summary>
	/// Picks the widest banner that fits: the screen width must be at least densityDpi/160 times
	/// the banner width. Example: at 320 dpi the factor is 2, so a 1080-wide screen fails 1456 but
	/// passes 936 and gets 468x60. The backdrop then rises by (60/160)·320·768/height plus a fifth.
	/// For a height of 1920 that is 48 + 9.6 = 57.6.
	/// </summary>
	private MyBannerSizeEnum CreateSpaceForBanner()
	{
		try
		{
			
			float deviceDensityDPI = GetDeviceDensityDPI();
			
			if(deviceDensityDPI <= 0f)
			{
				return MyBannerSizeEnum.Empty;
			}
			
			float screenDPIdividedBy160 = deviceDensityDPI / 160f;
			Debug.Log("My screenDPIdividedBy160: " + screenDPIdividedBy160);
			
			//o:728x90, 1:468x60, 2:320x50
			if (Screen.width >= (screenDPIdividedBy160 * 728)) 
			{ 
				// The two larger sizes also need Screen.dpi above zero, or the method returns
				// Empty. The smallest size has no such check.
				if(Screen.dpi > 0f)
				{
					
					float heightToFly = 90;
					float PercentageChanged = ((heightToFly/160f) * deviceDensityDPI * 768)/Screen.height;
					PercentageChanged = PercentageChanged + (PercentageChanged/5f);
					
					float previousYPos = AdmobBannerBack.transform.localPosition.y;
					float newYpos = previousYPos + PercentageChanged;
					
					AdmobBannerBack.transform.localPosition = new Vector3(0f, newYpos, 0f);
					
					return MyBannerSizeEnum.Banner_728x90;
				}
			}
			else if (Screen.width >= (screenDPIdividedBy160 * 468))
			{
				if(Screen.dpi > 0f)
				{
					
					float heightToFly = 60;
					float PercentageChanged = ((heightToFly/160f) * deviceDensityDPI * 768)/Screen.height;
					PercentageChanged = PercentageChanged + (PercentageChanged/5f);
					
					float previousYPos = AdmobBannerBack.transform.localPosition.y;
					float newYpos = previousYPos + PercentageChanged;
					
					AdmobBannerBack.transform.localPosition = new Vector3(0f, newYpos, 0f);
					
					return MyBannerSizeEnum.Banner_468x60;
				}
			}
			else
			{
				
				float heightToFly = 50;
				float PercentageChanged = ((heightToFly/160f) * deviceDensityDPI * 768)/Screen.height;
				PercentageChanged = PercentageChanged + (PercentageChanged/5f);
				
				float previousYPos = AdmobBannerBack.transform.localPosition.y;
				float newYpos = previousYPos + PercentageChanged;
				
				AdmobBannerBack.transform.localPosition = new Vector3(0f, newYpos, 0f);
				
				return MyBannerSizeEnum.Banner_320x50;
			}
			return MyBannerSizeEnum.Empty;
		}
		catch(System.Exception)
		{
			// Any exception, including one from reading an unassigned backdrop, yields Empty and
			// therefore no banner.
			return MyBannerSizeEnum.Empty;
		}
	}

	/// <summary>
	/// On Android this reads densityDpi from the current activity's display metrics. Elsewhere it
	/// rounds Screen.dpi up to the next listed bucket; for example, 200 becomes 240. Values above
	/// 640 are returned as they are. Zero, or any exception, returns 0, which CreateSpaceForBanner
	/// treats as unknown.
	/// </summary>
	private float GetDeviceDensityDPI()
	{
		try
		{
			if(Application.platform == RuntimePlatform.Android)
			{
			    AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			    AndroidJavaClass displayMetricsClass = new AndroidJavaClass("android.util.DisplayMetrics");
			    AndroidJavaObject displayMetricsObject = new AndroidJavaObject("android.util.DisplayMetrics");
			    
			    AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			    AndroidJavaObject windowManager = activity.Call<AndroidJavaObject>("getWindowManager");
			    AndroidJavaObject display = windowManager.Call<AndroidJavaObject>("getDefaultDisplay"); 
			   display.Call("getMetrics", displayMetricsObject); 
			    
			    int densityDpi = displayMetricsObject.Get<int>("densityDpi");
				return densityDpi;
			}
			else
			{
				float dpi = Screen.dpi;
				if(dpi == 0f)
				{
					//Unknown screen.
					return 0f;
				}
				else if(dpi <= 120)
				{
					//ldpi screen.
					return 120f;
				}
				else if(dpi <= 160)
				{
					//mdpi screen.
					return 160f;
				}
				else if(dpi <= 240)
				{
					//hdpi screen.
					return 240f;
				}
				else if(dpi <= 320)
				{
					//xhdpi screen.
					return 320f;
				}
				else if(dpi <= 480)
				{
					//xxhdpi screen.
					return 480f;
				}
				else if(dpi <= 640)
				{
					//xxxhdpi screen.
					return 640f;
				}
				else
				{
					return dpi;
				}
			}
		}
		catch(System.Exception)
		{
			return 0f;
		}
	}
}
