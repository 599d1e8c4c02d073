/*
 * Wires the optional back and coin shop buttons of a top bar; each click plays the click sound and
 * then asks the GameManager object's MyScreensLoader either to go back or to open the coin shop
 * dialog box.
 */
using UnityEngine;

public class MyTopBarManager : MonoBehaviour {

	public GameObject BackButton;
	public GameObject CoinShopButton;

	void Awake () {
		// Either button may be left unassigned, so a bar without a back or shop button still
		// works.
		if(BackButton != null){
			UIEventListener.Get(BackButton).onClick = BackButtonOnClick;
		}
		
		if(CoinShopButton != null){
			UIEventListener.Get(CoinShopButton).onClick = CoinShopButtonOnClick;
		}
	}
	
	void OnEnable () {

	}

	void BackButtonOnClick(GameObject receivedObj){
		GameObject localAux = GameObject.Find("SoundManager");
		MySoundManager localMySoundManager = (MySoundManager) localAux.GetComponent("MySoundManager");
		localMySoundManager.PlaySoundClick();

		GameObject auxGO = GameObject.Find("GameManager");
		MyScreensLoader localMyScreensLoader = (MyScreensLoader) auxGO.GetComponent("MyScreensLoader");
		localMyScreensLoader.GoBack();
	}

	void CoinShopButtonOnClick(GameObject receivedObj){
		GameObject localAux = GameObject.Find("SoundManager");
		MySoundManager localMySoundManager = (MySoundManager) localAux.GetComponent("MySoundManager");
		localMySoundManager.PlaySoundClick();

		GameObject auxGO = GameObject.Find("GameManager");
		MyScreensLoader scriptMyScreensLoader = (MyScreensLoader) auxGO.GetComponent("MyScreensLoader");
		scriptMyScreensLoader.OpenDialogBox(MyScreensEnum.CoinShopDialogBox);
	}
}
