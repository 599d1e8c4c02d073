/*
 * Shows the daily free-coin popup: enabling it plays the daily-coin sound, Start writes the
 * per-day amount as "+N" (e.g. "+50" when COIN_FREE_PER_DAY is 50), and the close button plays a
 * click and asks the screen loader to go back.
 */
using UnityEngine;

public class MyDailyFreeCoinManager : MonoBehaviour {

	#region Public fields
	
	public UILabel LabelFreeCoin;
		public GameObject CloseButton;
	
	#endregion
	
	#region Private fields
	
	private bool clickDisabled=false;
	
	#endregion

	#region Private methods
	void Awake() {
		clickDisabled=true;
		UIEventListener.Get(CloseButton).onClick=CloseButtonOnClick;
		clickDisabled=false;
	}
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable() {
		clickDisabled=false;
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundDailyFreeCoin();
	}
		void Start(){
		LabelFreeCoin.text ="+"+ MyGameConstants.COIN_FREE_PER_DAY.ToString();
		}
		
		void CloseButtonOnClick(GameObject receivedGO) {
		clickDisabled=true;
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
		}
	#endregion
}
