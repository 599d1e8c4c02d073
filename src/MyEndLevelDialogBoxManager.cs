/*
 * Runs the dialog shown after a level is solved. When enabled, it pays the level reward only the
 * first time the level is marked solved, saves the coin total at once, shows the answer, and
 * clears option state and hints in QuestionManager. Clicking Next animates coins in steps of 10 to
 * the top bar, returns to the previous screen and calls dialogBoxDelegate. After that it shows an
 * interstitial ad unless the ad-free flag equals 1.
 */
using UnityEngine;
using System.Collections;

public class MyEndLevelDialogBoxManager : MonoBehaviour {
	
	public GameObject NextButton;
	public UILabel LabelAnswer;
	public UILabel LabelArtist;
	public UILabel LabelCoin;
	public GameObject Coin;
	public GameObject Coin_InitialPosition;
	public GameObject TopBarCoin;
	public UILabel LabelTopBarCoin;
	public MyQuestionManager QuestionManager;
	
	/// <summary>
	/// Written in OnEnable and read by CoinAnimation; 0 skips the animation.
	/// </summary>
	private int AmountOfReceivedCoins;
	
	/// <summary>
	/// Stops a second click from starting another animation; only the next OnEnable resets it.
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
		
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundEndLevel();
		
		// A level that is already solved gives 0 coins but still shows the answer.
		if(!QuestionManager.VerifyIfSolvedLevelFromDB()){
			
			QuestionManager.SaveNewSolvedLevelToDB();
			
			AmountOfReceivedCoins = MyGameConstants.COIN_SOLVE_LEVEL;
			MyPlayerPrefsManager.saveCoin(MyPlayerPrefsManager.loadCoin() + AmountOfReceivedCoins);

		}else{
			
			AmountOfReceivedCoins = 0;
		}
		
		
		LabelAnswer.text = QuestionManager.answerInString;
		LabelCoin.text = AmountOfReceivedCoins.ToString();
		
		// Option state and both hints are cleared every time this dialog opens, whether or not
		// coins were paid.
		QuestionManager.removeOptionsState();
		QuestionManager.removeSolveQuestionHint();
        QuestionManager.removeQuestionImageScaleHint();
		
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
		
			int numberOfCoinsPerIteration = 10;
			// Coins were already saved in OnEnable, so subtracting the reward gives the count
			// shown before it.
			int currentAmountOfCoin = MyPlayerPrefsManager.loadCoin() - AmountOfReceivedCoins;
			// Integer division: a reward of 50 gives five flights, and a reward under 10 gives
			// none, so the loop is skipped and only the final total is written.
			int numberOfIterations = AmountOfReceivedCoins / numberOfCoinsPerIteration;
			
			// The label is reset to the pre-reward count before the flights add onto it.
			LabelTopBarCoin.text = currentAmountOfCoin.ToString();
			
			Transform fromTransform = Coin_InitialPosition.transform;
			Coin.SetActive(true);
			Coin_InitialPosition.SetActive(true);
			
			for(int i = 1; i <= numberOfIterations; i++){
				
				TweenTransform.Begin(Coin, 0.01f, fromTransform);
				TweenTransform.Begin(Coin, 0.24f, fromTransform, TopBarCoin.transform);
				
				GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundCoinDrop();
				
				yield return new WaitForSeconds(0.241f);
				// The label rises after each flight has landed; the last step is left to the exact
				// total written after the loop.
				if(i < numberOfIterations) LabelTopBarCoin.text = (currentAmountOfCoin + (i * numberOfCoinsPerIteration)).ToString();
				
			}
			
			Coin.SetActive(false);
			Coin_InitialPosition.SetActive(false);
			LabelTopBarCoin.text = (currentAmountOfCoin + AmountOfReceivedCoins).ToString();
			
			yield return new WaitForSeconds(0.1f);
		}
		
		NextButton.GetComponent<UIButton>().isEnabled = true;
		
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().IsBusyCurrentScreenByScreen = false;
		
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
		// dialogBoxDelegate must be set before the click; invoking a null delegate throws.
		dialogBoxDelegate();
		
		// The ad is requested only after the screen has gone back and the delegate has run.
		if(MyPlayerPrefsManager.loadAdFree() != 1){
			GameObject.Find("AdNetworkSelectManager").GetComponent<MyAdNetworkSelectManager>().ShowInterstitial();
		}
	}
	
}
