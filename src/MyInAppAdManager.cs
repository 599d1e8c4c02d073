/*
 * Fills the in-app ad screen with buttons loaded from a server. On every enable, and on resume
 * from pause, it stops any pending request and clears the grid. It then checks reachability and
 * either shows the no-internet label or posts the platform and language to IN_APP_AD_URL. The
 * reply is split on '|' into groups of four fields, and each group becomes a button from the
 * prefab that opens its URL when tapped. The loading and no-internet labels are switched at each
 * step so that only the current state shows.
 */
using UnityEngine;
using System.Collections;

public class MyInAppAdManager : MonoBehaviour
{
	public GameObject LblAdOrder_Prefab;
	public GameObject lbl_verifyInternet;
	public GameObject lbl_loading;
	public GameObject BackButton;

	void Awake()
	{
		if(BackButton != null) {
			UIEventListener.Get(BackButton).onClick = BackButtonOnClick;
		}
	}

	private void OnEnable()
	{
		// A request still in flight from an earlier enable is dropped.
		StopAllCoroutines();
		// Destroy children of IA ad button, if any.
		DestroyInAppAdButtons();
		
		if (IsThereInternetConnection())
		{
			lbl_verifyInternet.SetActive(false);
			lbl_loading.SetActive(true);
			
			StartCoroutine(loadAdsNew());
		}
		else
		{
			lbl_verifyInternet.SetActive(true);
			lbl_loading.SetActive(false);
		}
	}
	
	void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			// Coming back from pause, for example after a button opened a store link, reloads the
			// whole list.
			OnEnable();
		}
		
	}

	private void DestroyInAppAdButtons()
	{
		GameObject Grid = GameObject.Find("/UI Root/Camera/InAppAdScreen/Scrollview/Grid");
		while(Grid.transform.childCount > 0)
		{
			// This relies on NGUITools.Destroy detaching the child at once; the loop ends only
			// because childCount drops on each pass.
			NGUITools.Destroy(Grid.transform.GetChild(0).gameObject);
		}
		Grid.GetComponent<UIGrid>().Reposition();
	}
	
	void BackButtonOnClick(GameObject receivedObj)
	{
		(GameObject.Find("SoundManager")).GetComponent<MySoundManager>().PlaySoundClick();
		(GameObject.Find("GameManager")).GetComponent<MyScreensLoader>().GoBack();
	}
	
	private IEnumerator loadAdsNew()
	{
		WWWForm form = new WWWForm();
		form.AddField("platform", MyGameConstants.IN_APP_AD_PLATFORM);
		form.AddField("language", Localization.language);
		
		WWW InAppAdData = new WWW(MyGameConstants.IN_APP_AD_URL, form);
		yield return InAppAdData;
		
		// The loading label is hidden on both error and success.
		lbl_loading.SetActive(false);
		
		if (InAppAdData.error != null)
		{
			Debug.Log(InAppAdData.error);
			lbl_verifyInternet.SetActive(true);
		}
		else
		{
			showAd(InAppAdData.text);
		}
	}
	
	private void showAd(string adString)
	{
		GameObject Grid = GameObject.Find("/UI Root/Camera/InAppAdScreen/Scrollview/Grid");
		
		string[] adStrings = adString.Split('|');
		// Four fields per ad, rounded down; "A|d|i|u|B|d|i|u|" splits into 9 pieces, giving 2
		// buttons, and the trailing empty piece is ignored.
		int adStringsLength = Mathf.FloorToInt(adStrings.Length / 4);
		for (int i = 0; i < adStringsLength; i++)
		{
			GameObject AdOrder = NGUITools.AddChild(Grid, LblAdOrder_Prefab);
			// Names run from PREFIX_IP_APP_AD_ID upward (the third ad is "7002"), while the order
			// shown to the user starts at 1.
			AdOrder.name = (MyGameConstants.PREFIX_IP_APP_AD_ID + i).ToString();

			MyInAppAdButtonManager adButtonManager = AdOrder.GetComponent<MyInAppAdButtonManager>();
			adButtonManager.appOrder = (i + 1).ToString();
			adButtonManager.appName = adStrings[i * 4];
			adButtonManager.appDescription = adStrings[i * 4 + 1].Replace("<br>", "\n");
			// Setting appIcon starts the button's own icon download.
			adButtonManager.appIcon = adStrings[i * 4 + 2];
			adButtonManager.appURL = adStrings[i * 4 + 3];

			UIEventListener.Get(AdOrder).onClick = AdButtonOnClick;
		}

		// When there are more than 5 buttons, sometimes, it doesn't appear properly.  Thus, there is a need to reposition it.
		Grid.GetComponent<UIGrid>().Reposition();
		
		// Screen scrolls down to show all ad buttons.
		GameObject Scrollview = GameObject.Find("/UI Root/Camera/InAppAdScreen/Scrollview");
		// A value of 0 moves the scroll bar to the top end of the list.
		Scrollview.GetComponent<UIScrollBar>().value = 0;
	}

	private void AdButtonOnClick(GameObject ReceivedGO)
	{
		(GameObject.Find("SoundManager")).GetComponent<MySoundManager>().PlaySoundClick();

		// Opens the URL that showAd stored on this button.
		Application.OpenURL(ReceivedGO.GetComponent<MyInAppAdButtonManager>().appURL);
	}
	
	private bool IsThereInternetConnection()
	{
		// Any state other than NotReachable counts as connected; that does not prove the ad server
		// itself can be reached.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
}
