/*
 * Runs the game's screen and dialog navigation. Each full screen and popup dialog is a scene
 * object that is faded or popped in and out with tweens, and when a tween finishes it calls back
 * by name to deactivate the object. CurrentScreen and CurrentDialogBox record what is showing, and
 * IsOpenDialogBox limits the game to one dialog at a time. GoBack, called from the Escape key and
 * from dialog managers, closes the open dialog first and otherwise steps back along a fixed screen
 * path. Each screen shown also advances a stored counter that decides when the ad banner is
 * reloaded.
 */
using UnityEngine;
using System.Collections;
using System;

public class MyScreensLoader : MonoBehaviour {

    public GameObject SplashScreen;
    public GameObject StartScreen;
    public GameObject ChooseCategoryScreen;
    public GameObject ChooseStageScreen;
    public GameObject ChooseLevelScreen;
    public GameObject PlayScreen;
    public GameObject CoinShopDialogBox;
    public GameObject DailyFreeCoinDialogBox;
    public GameObject HintDialogBox;
    public GameObject MessageDialogBox;
    public GameObject EndLevelDialogBox;
    public GameObject EndStageDialogBox;
    public GameObject EndCategoryDialogBox;
    public GameObject EndGameDialogBox;
    public GameObject SelectLanguageDialogBox;
    public GameObject ExitDialogBox;
    public GameObject ToastMessage;
    public GameObject TopBar;
    public GameObject InAppAdScreen;
    public GameObject AboutDialogBox;
    public MyAdNetworkSelectManager AdNetworkSelectManager;

    /// <summary>
    /// Screen currently in front; GoBack uses it to choose where to return, and OpenSpecificScreen
    /// uses it to know which screen to hide.
    /// </summary>
    private MyScreensEnum CurrentScreen;
    /// <summary>
    /// Dialog currently shown, or MyScreensEnum.Empty once GoBack has closed it; Update reads it to
    /// choose how Escape behaves.
    /// </summary>
    private MyScreensEnum CurrentDialogBox;

    /// <summary>
    /// When another component sets this to true, GoBack does nothing. It is cleared whenever this
    /// component is enabled and when the application resumes from pause.
    /// </summary>
    public bool IsBusyCurrentScreenByScreen;
    /// <summary>
    /// True from OpenDialogBox until GoBack closes the dialog; while it is set, further
    /// OpenDialogBox calls are ignored and GoBack only closes the dialog.
    /// </summary>
    private bool IsOpenDialogBox;

    void OnEnable() {
        IsBusyCurrentScreenByScreen = false;
        IsOpenDialogBox = false;
    }

    public void OnApplicationPause(bool pause) {
        if(!pause) {
            IsBusyCurrentScreenByScreen = false;
		}
    }

    /// <summary>
    /// The splash screen is switched off at once with no fade, and the top bar is left as it is.
    /// </summary>
    public void StartInterface() {
        SplashScreen.SetActive(false);
        ShowScreenWithAnimation(StartScreen);
        CurrentScreen = MyScreensEnum.StartScreen;
    }
    
    // Update is called once per frame
    void Update () {
	    // Escape is also the key Unity reports for the Android back button. For the four
	    // end-of-progress dialogs it presses their Next button, so back cannot simply dismiss
	    // them; every other case goes through GoBack.
	    if (Input.GetKeyDown(KeyCode.Escape)) {
            Debug.Log("Escape");
            switch (CurrentDialogBox)
            {
                case MyScreensEnum.EndLevelDialogBox:
                    GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
                    EndLevelDialogBox.GetComponent<MyEndLevelDialogBoxManager>().NextButtonOnClick(EndLevelDialogBox);
                    break;
                case MyScreensEnum.EndStageDialogBox:
                    GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
                    EndStageDialogBox.GetComponent<MyEndStageDialogBoxManager>().NextButtonOnClick(EndStageDialogBox);
                    break;
                case MyScreensEnum.EndCategoryDialogBox:
                    GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
                    EndCategoryDialogBox.GetComponent<MyEndCategoryDialogBoxManager>().NextButtonOnClick(EndCategoryDialogBox);
                    break;
                case MyScreensEnum.EndGameDialogBox:
                    GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
                    EndGameDialogBox.GetComponent<MyEndGameDialogBoxManager>().NextButtonOnClick(EndGameDialogBox);
                    break;
                default:
                    Debug.Log("GoBack");
                    GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
                    GoBack();
                    break;
            }
	    }
	}

    private void OpenExitDialogBox() {
        OpenDialogBox(MyScreensEnum.ExitDialogBox);
    }

    /// <summary>
    /// The top bar is hidden for the splash, start and in-app ad screens and shown for all others.
    /// The current screen fades out while the selected one fades in. Each ShowScreenWithAnimation
    /// call, including the one for TopBar, advances the interstitial counter once.
    /// </summary>
    public void OpenSpecificScreen(MyScreensEnum SelectedScreen) {
        if (SelectedScreen == MyScreensEnum.SplashScreen ||
            SelectedScreen == MyScreensEnum.StartScreen ||
            SelectedScreen == MyScreensEnum.InAppAdScreen)
        {
            HideScreenWithAnimation(TopBar);
        } else {
            ShowScreenWithAnimation(TopBar);
        }
        HideScreenWithAnimation(GetScreenGameObject(CurrentScreen));
        ShowScreenWithAnimation(GetScreenGameObject(SelectedScreen));
        CurrentScreen = SelectedScreen;
    }

    /// <summary>
    /// Switches every screen, dialog, the toast and the top bar off at once, with no fades, and
    /// then fades the start screen in through the usual path.
    /// </summary>
    public void CloseAllScreensAndOpenStartScreen() {
        StartScreen.SetActive(false);
        ChooseCategoryScreen.SetActive(false);
        ChooseStageScreen.SetActive(false);
        ChooseLevelScreen.SetActive(false);
        PlayScreen.SetActive(false);
        CoinShopDialogBox.SetActive(false);
        DailyFreeCoinDialogBox.SetActive(false);
        HintDialogBox.SetActive(false);
        MessageDialogBox.SetActive(false);
        AboutDialogBox.SetActive(false);
        EndLevelDialogBox.SetActive(false);
        EndStageDialogBox.SetActive(false);
        EndCategoryDialogBox.SetActive(false);
        EndGameDialogBox.SetActive(false);
        SelectLanguageDialogBox.SetActive(false);
        ExitDialogBox.SetActive(false);
        ToastMessage.SetActive(false);
        TopBar.SetActive(false);
        OpenSpecificScreen(MyScreensEnum.StartScreen);
    }

    /// <summary>
    /// Only the listed dialog types open; any other value does nothing and leaves the state
    /// unchanged. If a dialog is already open, the request is dropped rather than queued.
    /// </summary>
    public void OpenDialogBox(MyScreensEnum SelectedDialogBox) {
        if (IsOpenDialogBox)
        {
            return;
        }
        switch (SelectedDialogBox) {
            case MyScreensEnum.CoinShopDialogBox:
                ShowScreenWithPopupAnimation(CoinShopDialogBox);
                IsOpenDialogBox = true;
                CurrentDialogBox = SelectedDialogBox;
                break;
            case MyScreensEnum.HintDialogBox:
                ShowScreenWithPopupAnimation(HintDialogBox);
                IsOpenDialogBox = true;
                CurrentDialogBox = SelectedDialogBox;
                break;
            case MyScreensEnum.MessageDialogBox:
                ShowScreenWithPopupAnimation(MessageDialogBox);
                IsOpenDialogBox = true;
                CurrentDialogBox = SelectedDialogBox;
                break;
            case MyScreensEnum.AboutDialogBox:
                ShowScreenWithPopupAnimation(AboutDialogBox);
                IsOpenDialogBox = true;
                CurrentDialogBox = SelectedDialogBox;
                break;
            case MyScreensEnum.DailyFreeCoinDialogBox:
                ShowScreenWithPopupAnimation(DailyFreeCoinDialogBox);
                IsOpenDialogBox = true;
                CurrentDialogBox = SelectedDialogBox;
                break;
            case MyScreensEnum.EndLevelDialogBox:
                ShowScreenWithPopupAnimation(EndLevelDialogBox);
                IsOpenDialogBox = true;
                CurrentDialogBox = SelectedDialogBox;
                break;
            case MyScreensEnum.EndStageDialogBox:
                ShowScreenWithPopupAnimation(EndStageDialogBox);
                IsOpenDialogBox = true;
                CurrentDialogBox = SelectedDialogBox;
                break;
            case MyScreensEnum.EndCategoryDialogBox:
                ShowScreenWithPopupAnimation(EndCategoryDialogBox);
                IsOpenDialogBox = true;
                CurrentDialogBox = SelectedDialogBox;
                break;
            case MyScreensEnum.EndGameDialogBox:
                ShowScreenWithPopupAnimation(EndGameDialogBox);
                IsOpenDialogBox = true;
                CurrentDialogBox = SelectedDialogBox;
                break;
            case MyScreensEnum.SelectLanguageDialogBox:
                ShowScreenWithPopupAnimation(SelectLanguageDialogBox);
                IsOpenDialogBox = true;
                CurrentDialogBox = SelectedDialogBox;
                break;
            case MyScreensEnum.ExitDialogBox:
                ShowScreenWithPopupAnimation(ExitDialogBox);
                IsOpenDialogBox = true;
                CurrentDialogBox = SelectedDialogBox;
                break;
        }
    }

    /// <summary>
    /// Steps back along a fixed path: play screen to level list, level list to stage list, stage
    /// list and category list to start, in-app ad to start, and start to the exit dialog. Any other
    /// screen resets everything to the start screen.
    /// </summary>
    public void GoBack() {
        if (IsBusyCurrentScreenByScreen)
        {
            return;
        }
        // A dialog takes priority, so back closes only the dialog and leaves the screen behind it
        // unchanged.
        if (IsOpenDialogBox)
        {
            HideScreenWithPopupAnimation(GetScreenGameObject(CurrentDialogBox));
            IsOpenDialogBox = false;
            CurrentDialogBox = MyScreensEnum.Empty;
            return;
        }
        switch (CurrentScreen) {
            case MyScreensEnum.StartScreen:
                OpenExitDialogBox();
                break;
            case MyScreensEnum.ChooseCategoryScreen:
                HideScreenWithAnimation(ChooseCategoryScreen);
                HideScreenWithAnimation(TopBar);
                ShowScreenWithAnimation(StartScreen);
                CurrentScreen = MyScreensEnum.StartScreen;
                break;
            // Back from the stage list goes straight to the start screen, not to the category
            // list.
            case MyScreensEnum.ChooseStageScreen:
                HideScreenWithAnimation(ChooseStageScreen);
                HideScreenWithAnimation(TopBar);
                ShowScreenWithAnimation(StartScreen);
                CurrentScreen = MyScreensEnum.StartScreen;
                break;
            case MyScreensEnum.ChooseLevelScreen:
                HideScreenWithAnimation(ChooseLevelScreen);
                ShowScreenWithAnimation(ChooseStageScreen);
                CurrentScreen = MyScreensEnum.ChooseStageScreen;
                break;
            case MyScreensEnum.PlayScreen:
                HideScreenWithAnimation(PlayScreen);
                ShowScreenWithAnimation(ChooseLevelScreen);
                CurrentScreen = MyScreensEnum.ChooseLevelScreen;
                break;
            case MyScreensEnum.InAppAdScreen:
                HideScreenWithAnimation(InAppAdScreen);
                ShowScreenWithAnimation(StartScreen);
                CurrentScreen = MyScreensEnum.StartScreen;
                break;
            default:
                CloseAllScreensAndOpenStartScreen();
                break;
        }
    }

    /// <summary>
    /// Maps an enum value to its assigned object. Values without a field, such as
    /// MyScreensEnum.Empty, give null.
    /// </summary>
    private GameObject GetScreenGameObject(MyScreensEnum ScreenEnum) {
        switch (ScreenEnum) {
            case MyScreensEnum.SplashScreen:
                return SplashScreen;
            case MyScreensEnum.StartScreen:
                return StartScreen;
            case MyScreensEnum.ChooseCategoryScreen:
                return ChooseCategoryScreen;
            case MyScreensEnum.ChooseStageScreen:
                return ChooseStageScreen;
            case MyScreensEnum.ChooseLevelScreen:
                return ChooseLevelScreen;
            case MyScreensEnum.PlayScreen:
                return PlayScreen;
            case MyScreensEnum.CoinShopDialogBox:
                return CoinShopDialogBox;
            case MyScreensEnum.HintDialogBox:
                return HintDialogBox;
            case MyScreensEnum.MessageDialogBox:
                return MessageDialogBox;
            case MyScreensEnum.AboutDialogBox:
                return AboutDialogBox;
            case MyScreensEnum.DailyFreeCoinDialogBox:
                return DailyFreeCoinDialogBox;
            case MyScreensEnum.EndLevelDialogBox:
                return EndLevelDialogBox;
            case MyScreensEnum.EndStageDialogBox:
                return EndStageDialogBox;
            case MyScreensEnum.EndCategoryDialogBox:
                return EndCategoryDialogBox;
            case MyScreensEnum.EndGameDialogBox:
                return EndGameDialogBox;
            case MyScreensEnum.SelectLanguageDialogBox:
                return SelectLanguageDialogBox;
            case MyScreensEnum.ExitDialogBox:
                return ExitDialogBox;
            case MyScreensEnum.InAppAdScreen:
                return InAppAdScreen;
        }
        return null;
    }

    /// <summary>
    /// Fades the screen from transparent to opaque over 0.3 seconds. The first tween has zero
    /// duration and sets alpha to 0, so the fade always starts from invisible even if the object
    /// was left half faded.
    /// </summary>
    private void ShowScreenWithAnimation(GameObject screen) {
        screen.SetActive(true);
        TweenAlpha TweenA = TweenAlpha.Begin(screen, 0f, 0f);
        TweenA.style = UITweener.Style.Once;
        TweenA.Play(true);

        TweenA = TweenAlpha.Begin(screen, 0.3f, 1f);
        TweenA.style = UITweener.Style.Once;
        TweenA.Play(true);

        // Stored counter of screens shown. For example, a stored 10 reloads the banner, because 10
        // % 5 == 0, unless loadAdFree returns 1. It is then saved as 11, or as 1 if 10 has already
        // reached ADMOB_NUMBER_SCREENS_FOR_INTERSTITIAL.
        int CountForInterstitial = MyPlayerPrefsManager.loadCountForInterstitial();

        if (CountForInterstitial % 5 == 0)
        {
            if (MyPlayerPrefsManager.loadAdFree() != 1)
            {
                AdNetworkSelectManager.ReloadBanner();
            }
        }
        if (CountForInterstitial >= MyGameConstants.ADMOB_NUMBER_SCREENS_FOR_INTERSTITIAL)
        {
            MyPlayerPrefsManager.saveCountForInterstitial(1);
        }
        else
        {
            MyPlayerPrefsManager.saveCountForInterstitial(CountForInterstitial + 1);
        }
    }

    private void HideScreenWithAnimation(GameObject screen) {
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        Texture2D[] texturesToDestroy  = FindObjectsOfType<Texture2D>();
        foreach (Texture2D t in texturesToDestroy) {
            Destroy(t);
        }

        // The screen fades to transparent over 0.3 seconds and stays active until the tween
        // finishes.
        TweenAlpha TweenA = TweenAlpha.Begin(screen, 0.3f, 0f);
        TweenA.style = UITweener.Style.Once;
        // The tween calls DesactivateScreen by its name string on this object when it finishes, so
        // renaming that method breaks the link and leaves hidden screens active.
        TweenA.eventReceiver = gameObject;
        TweenA.callWhenFinished = "DesactivateScreen";
        TweenA.Play(true);
    }

    /// <summary>
    /// Shows the dialog at full alpha at once and scales it up from zero to full size over 0.3
    /// seconds with a bounce.
    /// </summary>
    private void ShowScreenWithPopupAnimation(GameObject screen) {
        screen.SetActive (true);
        TweenAlpha TweenA = TweenAlpha.Begin(screen, 0f, 1f);
        TweenA.style = UITweener.Style.Once;
        TweenA.Play(true);

        TweenScale TweenS = TweenScale.Begin(screen, 0.3f, new Vector3(1f, 1f, 1f));
        TweenS.from = new Vector3(0f, 0f, 0f);
        TweenS.method = UITweener.Method.BounceIn;
        TweenS.Play(true);
        screen.SetActive (true);
    }

    /// <summary>
    /// Dialogs close faster than screens: they fade out over 0.2 seconds and are then deactivated
    /// through the same named callback.
    /// </summary>
    private void HideScreenWithPopupAnimation(GameObject screen) {
        TweenAlpha TweenA = TweenAlpha.Begin(screen, 0.2f, 0f);
        TweenA.style = UITweener.Style.Once;
        TweenA.eventReceiver = gameObject;
        TweenA.callWhenFinished = "DesactivateScreen";
        TweenA.Play(true);
    }

    /// <summary>
    /// Receives the finished tweener and turns off the object it animated, so one callback serves
    /// every screen and dialog.
    /// </summary>
    private void DesactivateScreen(UITweener tw) {
        tw.gameObject.SetActive(false);
    }

    /// <summary>
    /// StopAllCoroutines ends any earlier toast still waiting, so a new message restarts the full
    /// timing instead of being cut short by the older fade-out. AnimateToastMessage is the only
    /// coroutine this component starts.
    /// </summary>
    public void OpenToastMessage(string message)
    {
        ToastMessage.SetActive(true);
        ToastMessage.GetComponentInChildren<UILabel>().text = message;
        StopAllCoroutines();
        StartCoroutine(AnimateToastMessage());
    }

    /// <summary>
    /// Fades in over 0.5 seconds, holds for 3 seconds, then fades out over 0.5 seconds, about 4
    /// seconds in all, before the toast is deactivated by name callback.
    /// </summary>
    IEnumerator AnimateToastMessage()
    {
        TweenAlpha animation = TweenAlpha.Begin(ToastMessage, 0f, 0f);
        animation.style = UITweener.Style.Once;
        animation.Play(true);

        animation = TweenAlpha.Begin(ToastMessage, 0.5f, 1f);
        animation.style = UITweener.Style.Once;
        animation.Play(true);

        yield return new WaitForSeconds(3f);

        animation = TweenAlpha.Begin(ToastMessage, 0.5f, 0f);
        animation.style = UITweener.Style.Once;
        animation.eventReceiver = gameObject;
        animation.callWhenFinished = "DesactivateToastMessage";
        animation.Play(true);
    }

    private void DesactivateToastMessage(UITweener tw)
    {
        tw.gameObject.SetActive(false);
    }
}
