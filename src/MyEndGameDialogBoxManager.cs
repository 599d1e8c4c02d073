/*
 * Runs the dialog shown when the whole game is finished. When enabled, it plays a sound and
 * records the finished game through QuestionManager; Next returns to the previous screen and calls
 * dialogBoxDelegate.
 */
using UnityEngine;

public class MyEndGameDialogBoxManager : MonoBehaviour {
	
	public GameObject NextButton;
	
	public MyQuestionManager QuestionManager;
	
	/// <summary>
	/// Cleared at the end of OnEnable and set on the first click, so later clicks are ignored until
	/// the dialog is enabled again.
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
		
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundEndGame();
		
		QuestionManager.SaveNewSolvedGameToDB();
		
		clickDisabled = false;	
	}
	
	public void NextButtonOnClick(GameObject go){
		if(clickDisabled){
			return;
		}
		clickDisabled = true;
		
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
		// dialogBoxDelegate must be set before the click; invoking a null delegate throws.
		dialogBoxDelegate();
	}
	
}
