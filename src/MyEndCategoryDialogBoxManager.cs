/*
 * Runs the dialog shown when a category is finished. When enabled, it pays the category reward
 * only if the category is not yet marked solved in the database, and saves the new coin total at
 * once. Clicking Next runs a coroutine that flies a coin to the top bar four times while the
 * counter there rises. The coroutine then returns to the previous screen and calls
 * dialogBoxDelegate.
 */
using UnityEngine;
using System.Collections;

public class MyEndCategoryDialogBoxManager : MonoBehaviour {
	
	public GameObject NextButton;
	public UILabel LabelCoin;
	public GameObject Coin;
	public GameObject Coin_InitialPosition;
	public GameObject TopBarCoin;
	public UILabel LabelTopBarCoin;
	public MyQuestionManager QuestionManager;
	
	/// <summary>
	/// Set in OnEnable and read by CoinAnimation; 0 means nothing was earned, so the animation is
	/// skipped.
	/// </summary>
	private int AmountOfReceivedCoins;
	
	/// <summary>
	/// Blocks clicks while OnEnable runs and from the first click onward, so a double tap cannot
	/// start two animations. It is cleared again only by the next OnEnable.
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
		
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundEndCategory();
		
		// Only the first completion pays; replaying a solved category shows 0 coins.
		if(!QuestionManager.VerifyIfSolvedCategoryFromDB()){
			
			QuestionManager.SaveNewSolvedCategoryToDB();
			
			AmountOfReceivedCoins = MyGameConstants.COIN_SOLVE_CATEGORY;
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
			// The reward was already added to the saved total in OnEnable, so it is subtracted
			// here to get the count shown before the reward.
			int currentAmountOfCoin = MyPlayerPrefsManager.loadCoin() - AmountOfReceivedCoins;
			// Integer division: a reward of 100 gives 25 per flight, so the label shows +25, +50
			// and +75. Any remainder is covered by the exact total written after the loop.
			int coinsPerAnimation = AmountOfReceivedCoins / numberOfIterationsAnimation;
			
			Transform fromTransform = Coin_InitialPosition.transform;
			Coin.SetActive(true);
			Coin_InitialPosition.SetActive(true);
			
			for(int i = 1; i <= numberOfIterationsAnimation; i++){

				// A zero-length tween snaps the coin back to its start before each new flight.
				TweenTransform.Begin(Coin, 0.0f, fromTransform);
				TweenTransform.Begin(Coin, 0.24f, fromTransform, TopBarCoin.transform);
				
				GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundCoinDrop();
				
				// The last step is skipped because the exact final total is written once the loop
				// ends.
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
		// The delegate must be assigned before Next is clicked; invoking a null delegate throws.
		dialogBoxDelegate();
	}
	
}
