/*
 * Runs the exit dialog: both buttons play a click sound and go back a screen, and Exit also calls
 * Application.Quit, which Unity ignores in the editor.
 */
using UnityEngine;

public class MyExitDialogBox : MonoBehaviour {
	
	public GameObject ExitButton;
	public GameObject BackButton;
	
	void Awake() {
		// Both button fields must be assigned, since they are used here without a null check.
		UIEventListener.Get(ExitButton).onClick = ExitButtonOnClick;
		UIEventListener.Get(BackButton).onClick = BackButtonOnClick;
	}
	
	public void ExitButtonOnClick(GameObject go){
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
		Application.Quit();
	}
	
	public void BackButtonOnClick(GameObject go){
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
	}
	
	
}
