/*
 * Runs the dialog shown when a stage is finished. When enabled, it pays the stage reward only if
 * the stage is not yet marked solved, and saves the new coin total at once. Clicking Next flies a
 * coin four times to the top bar while its counter rises, returns to the previous screen, and
 * calls dialogBoxDelegate. Unless the ad-free flag equals 1, it then shows an interstitial ad.
 */
using UnityEngine;
using System.Collections;

public class MyEndStageDialogBoxManager : MonoBehaviour {
	
	public GameObject NextButton;
	public UILabel LabelCoin;
	public GameObject Coin;
	public GameObject Coin_InitialPosition;
	public GameObject TopBarCoin;
	public UILabel LabelTopBarCoin;
	public MyQuestionManager QuestionManager;
	
	private int AmountOfReceivedCoins;
	
	/// <summary>
	/// Blocks clicks during OnEnable and after the first click, so only one animation runs per
	/// opening.
	/// </summary>
	private bool clickDisabled = false;

	public delegate void DialogBoxResultDelegate();
	public DialogBoxResultDelegate dialogBoxDelegate = null;
	
	void Awake() {
		if(NextButton != null) {
			UIEventListener.Get(NextButton).onClick = NextButtonOnClick;
		}
	}
	
	void OnEnable() {
		clickDisabled = true;
		
		NextButton.GetComponent<UIButton>().isEnabled = true;
		
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundEndStage();
		
		// Only the first completion of a stage pays; a repeat shows 0.
		if(!QuestionManager.VerifyIfSolvedStageFromDB()){
			
			QuestionManager.SaveNewSolvedStageToDB();
			
			AmountOfReceivedCoins = MyGameConstants.COIN_SOLVE_STAGE;
			MyPlayerPrefsManager.saveCoin(MyPlayerPrefsManager.loadCoin() + AmountOfReceivedCoins);
			LabelCoin.text = AmountOfReceivedCoins.ToString();
		}else{
			LabelCoin.text = "0";
			AmountOfReceivedCoins = 0;
		}
		
		clickDisabled = false;	
	}
	
	public void NextButtonOnClick(GameObject go){
		if(clickDisabled){
			return;
		}
		clickDisabled = true;
		
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		
		StartCoroutine(CoinAnimation());
	}
	
	private IEnumerator CoinAnimation(){
		
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().IsBusyCurrentScreenByScreen = true;
		NextButton.GetComponent<UIButton>().isEnabled = false;
		
		if(AmountOfReceivedCoins > 0){
			
			int numberOfIterationsAnimation = 4;
			// The reward was saved in OnEnable, so it is subtracted to find the count shown before
			// the reward.
			int currentAmountOfCoin = MyPlayerPrefsManager.loadCoin() - AmountOfReceivedCoins;
			// Integer division: a reward of 100 gives 25 per flight. Any remainder is covered by
			// the total written after the loop.
			int coinsPerAnimation = AmountOfReceivedCoins / numberOfIterationsAnimation;
			
			Transform fromTransform = Coin_InitialPosition.transform;
			Coin.SetActive(true);
			Coin_InitialPosition.SetActive(true);
			
			for(int i = 1; i <= numberOfIterationsAnimation; i++){

				// A zero-length tween snaps the coin back to its start before each flight.
				TweenTransform.Begin(Coin, 0.0f, fromTransform);
				TweenTransform.Begin(Coin, 0.24f, fromTransform, TopBarCoin.transform);
				
				GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundCoinDrop();
				
				// The label is not updated on the last flight; the exact total is set after the
				// loop.
				if(i < numberOfIterationsAnimation) LabelTopBarCoin.text = (currentAmountOfCoin + (i * coinsPerAnimation)).ToString();
				yield return new WaitForSeconds(0.241f);
			}
			
			Coin.SetActive(false);
			Coin_InitialPosition.SetActive(false);
			LabelTopBarCoin.text = (currentAmountOfCoin + AmountOfReceivedCoins).ToString();
			
			yield return new WaitForSeconds(0.1f);
		}
		
		NextButton.GetComponent<UIButton>().isEnabled = true;
		
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().IsBusyCurrentScreenByScreen = false;
		
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
		// dialogBoxDelegate must be assigned beforehand; invoking a null delegate throws.
		dialogBoxDelegate();
		
		if(MyPlayerPrefsManager.loadAdFree() != 1){
			GameObject.Find("AdNetworkSelectManager").GetComponent<MyAdNetworkSelectManager>().ShowInterstitial();
		}
	}
	
}
