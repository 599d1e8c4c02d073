/*
 * Message dialog that shows text and closes through its close button. Each time it is enabled it
 * allows one close click, which plays a click sound, asks the screen loader to go back and then
 * calls the optional result delegate.
 */
using UnityEngine;

public class MyMessageDialogBoxManager : MonoBehaviour {
	
	public GameObject CloseButton;
	public UILabel UILabelMessage;
	
	private string _MessageText;
	
	public DialogBoxResultDelegate dialogBoxDelegate;
	
	private bool clickDisabled;
	
	public delegate void DialogBoxResultDelegate();

	public string MessageText {
		get { return _MessageText; }
		set {
			_MessageText = value;
			UILabelMessage.text = _MessageText;
		}
	}

	void Awake() {
		// Clicks stay blocked until OnEnable, and each showing of the dialog opens them again.
		clickDisabled = true;
		if(CloseButton != null) { UIEventListener.Get(CloseButton).onClick = CloseButtonOnClick; }
	}
	
	void OnEnable() {
		clickDisabled = false;
	}
	
	void CloseButtonOnClick(GameObject go) {
		if(clickDisabled) { return; }
		// Setting the flag before acting means quick repeat clicks cause only one GoBack per
		// showing.
		clickDisabled = true;
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
		// The caller's delegate runs after navigation back has been requested.
		if(dialogBoxDelegate != null) { dialogBoxDelegate(); }
	}
	
}
