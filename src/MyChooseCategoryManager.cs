/*
 * Drives the category selection screen. Awake wires a click handler onto each of six buttons.
 * OnEnable refreshes the top bar every time the screen is shown. Each click plays the click sound,
 * saves that button's category number (1 to 6) to player prefs and opens the stage selection
 * screen.
 */
using UnityEngine;

public class MyChooseCategoryManager : MonoBehaviour 
{
	public GameObject Category1Button;
	public GameObject Category2Button;
	public GameObject Category3Button;
	public GameObject Category4Button;
	public GameObject Category5Button;
	public GameObject Category6Button;
	
	public UILabel CoinLabel;
	public UILabel CategoryLabel;
	public UILabel LevelLabel;

	
	void Awake()
	{
		// UIEventListener.Get attaches or returns the listener on each button. Assigning onClick
		// with = replaces any handler set earlier.
		UIEventListener.Get(Category1Button).onClick = Category1ButtonOnClick;
		UIEventListener.Get(Category2Button).onClick = Category2ButtonOnClick;
		UIEventListener.Get(Category3Button).onClick = Category3ButtonOnClick;
		UIEventListener.Get(Category4Button).onClick = Category4ButtonOnClick;
		UIEventListener.Get(Category5Button).onClick = Category5ButtonOnClick;
		UIEventListener.Get(Category6Button).onClick = Category6ButtonOnClick;
	}
	
	void OnEnable() 
	{
		// Refreshing on each enable lets the coin count reflect changes made on other screens
		// since this one was last shown.
		RefreshTopBarText();
	}
	
	
	private void RefreshTopBarText()
	{
		// The title and prompt come from localization keys, and the coin count comes from saved
		// player prefs.
		CategoryLabel.text = Localization.Get("AppName");
		LevelLabel.text = Localization.Get("ChooseCategory");
		CoinLabel.text = MyPlayerPrefsManager.loadCoin().ToString();
	}
	
	private void Category1ButtonOnClick(GameObject receivedObj)
	{
		// The sound and screen managers are found by object name on every click. Renaming either
		// object in the scene makes Find return null here.
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		// The six handlers differ only in this number, and it is saved before the screen switch.
		MyPlayerPrefsManager.saveCategoryToPlay(1);
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.ChooseStageScreen);
	}
	
	private void Category2ButtonOnClick(GameObject receivedObj)
	{
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		MyPlayerPrefsManager.saveCategoryToPlay(2);
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.ChooseStageScreen);
	}
	
	private void Category3ButtonOnClick(GameObject receivedObj)
	{
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		MyPlayerPrefsManager.saveCategoryToPlay(3);
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.ChooseStageScreen);
	}
	
	private void Category4ButtonOnClick(GameObject receivedObj)
	{
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		MyPlayerPrefsManager.saveCategoryToPlay(4);
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.ChooseStageScreen);
	}
	
	private void Category5ButtonOnClick(GameObject receivedObj)
	{
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		MyPlayerPrefsManager.saveCategoryToPlay(5);
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.ChooseStageScreen);
	}
	
	private void Category6ButtonOnClick(GameObject receivedObj)
	{
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		MyPlayerPrefsManager.saveCategoryToPlay(6);
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.ChooseStageScreen);
	}
}
