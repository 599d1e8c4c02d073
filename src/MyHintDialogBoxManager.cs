/*
 * Shows a confirmation dialog for a hint. Its setters push values straight into the NGUI widgets,
 * and HintType shows exactly one of three icons. OK and Cancel both play a click, return to the
 * previous screen, and then report true or false through dialogBoxDelegate. clickDisabled is set
 * in Awake and after the first click, then cleared on each OnEnable. As a result, each showing of
 * the dialog answers only once.
 */
using UnityEngine;

public class MyHintDialogBoxManager : MonoBehaviour
{
	public UISprite SolveHintIcon;
	public UISprite ShowLetterHintIcon;
	public UISprite RemoveLetterHintIcon;
	private MyHintEnum _HintType;
	
	public GameObject OkButton;
	public GameObject CancelButton;
	public UILabel UILabelTitle;
	private string _TitleText;
	public UILabel UILabelMessage;
	private string _MessageText;

	public MyHintEnum HintType
	{
		get {return _HintType; }
		set {
			_HintType = value;
			// A value other than these three cases leaves the icons as they were.
			switch(_HintType)
			{
			case MyHintEnum.HINT_SOLVE_QUESTION:
				SolveHintIcon.enabled = true;
				ShowLetterHintIcon.enabled = false;
				RemoveLetterHintIcon.enabled = false;
				break;
			case MyHintEnum.HINT_SHOW_LETTER:
				SolveHintIcon.enabled = false;
				ShowLetterHintIcon.enabled = true;
				RemoveLetterHintIcon.enabled = false;
				break;
			case MyHintEnum.HINT_REMOVE_LETTER:
				SolveHintIcon.enabled = false;
				ShowLetterHintIcon.enabled = false;
				RemoveLetterHintIcon.enabled = true;
				break;
			}
		}
	}
	
	public string TitleText
	{
		get {return _TitleText; }
		set {
			_TitleText = value;
			UILabelTitle.text = _TitleText;
		}
	}
	
	public string MessageText
	{
		get {return _MessageText; }
		set {
			_MessageText = value;
			UILabelMessage.text = _MessageText;
		}
	}

	/// <summary>
	/// Guards against a double tap answering twice in one showing.
	/// </summary>
	private bool clickDisabled; 

	private void Awake()
	{
		clickDisabled = true;

		if(OkButton != null) {
			UIEventListener.Get(OkButton).onClick = OkButtonOnClick;
		}
		if(CancelButton != null) {
			UIEventListener.Get(CancelButton).onClick = CancelButtonOnClick;
		}
	}

	private void OnEnable()
	{
		clickDisabled = false;
	}

	public delegate void DialogBoxResultDelegate(bool response);
	/// <summary>
	/// The delegate is not cleared after use, so a later showing reuses it unless the caller
	/// replaces it.
	/// </summary>
	public DialogBoxResultDelegate dialogBoxDelegate;
	
	void OkButtonOnClick(GameObject go)
	{
		if (clickDisabled) {
			return;
		}

		// Set before GoBack, so a second tap during the closing transition is ignored.
		clickDisabled = true;

		(GameObject.Find("SoundManager")).GetComponent<MySoundManager>().PlaySoundClick();
		(GameObject.Find("GameManager")).GetComponent<MyScreensLoader>().GoBack();
		if(dialogBoxDelegate != null) {
			dialogBoxDelegate(true);
		}
	}
	
	void CancelButtonOnClick(GameObject go)
	{
		if (clickDisabled) {
			return;
		}
		
		clickDisabled = true;

		(GameObject.Find("SoundManager")).GetComponent<MySoundManager>().PlaySoundClick();
		(GameObject.Find("GameManager")).GetComponent<MyScreensLoader>().GoBack();
		if(dialogBoxDelegate != null) {
			dialogBoxDelegate(false);
		}
	}
}
