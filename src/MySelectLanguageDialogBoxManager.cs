/*
 * Handles the language picker dialog. Each language button sets the active localization language,
 * saves it to player prefs and closes the dialog through the screen loader's GoBack, and the close
 * button only closes the dialog. A flag accepts one click per opening of the dialog.
 */
using UnityEngine;

public class MySelectLanguageDialogBoxManager : MonoBehaviour
{
    public GameObject CloseButton;
    public GameObject EnglishButton;
    public GameObject SpanishButton;
    public GameObject KoreanButton;
    public GameObject PortugueseButton;
    public GameObject FrenchButton;
    public GameObject ItalianButton;

    /// <summary>
    /// Set by the first accepted click and cleared only when the dialog is enabled again. This
    /// stops a double tap from calling GoBack twice, because the second call would close the dialog
    /// and then go back one screen as well.
    /// </summary>
    private bool clickDisabled;

    /// <summary>
    /// Clicks start blocked. OnEnable runs after Awake when the object becomes active, so the first
    /// opening clears the flag. The null checks let the dialog run with some language buttons left
    /// unassigned.
    /// </summary>
    void Awake() {
        clickDisabled = true;
        if (CloseButton != null) UIEventListener.Get(CloseButton).onClick = CloseButtonOnClick;
        if (EnglishButton != null) UIEventListener.Get(EnglishButton).onClick = EnglishButtonOnClick;
        if (SpanishButton != null) UIEventListener.Get(SpanishButton).onClick = SpanishButtonOnClick;
        if (KoreanButton != null) UIEventListener.Get(KoreanButton).onClick = KoreanButtonOnClick;
        if (PortugueseButton != null) UIEventListener.Get(PortugueseButton).onClick = PortugueseButtonOnClick;
        if (FrenchButton != null) UIEventListener.Get(FrenchButton).onClick = FrenchButtonOnClick;
        if (ItalianButton != null) UIEventListener.Get(ItalianButton).onClick = ItalianButtonOnClick;
    }

    void OnEnable() {
        clickDisabled = false;
    }

    void EnglishButtonOnClick(GameObject go)
    {
        if (clickDisabled) return;
        clickDisabled = true;
        GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
        // Localization.language changes the language for the current run, and saveLanguage stores
        // it so it can be restored on a later launch.
        Localization.language = "English";
        MyPlayerPrefsManager.saveLanguage("English");
        GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
    }

    void SpanishButtonOnClick(GameObject go)
    {
        if (clickDisabled) return;
        clickDisabled = true;
        GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
        Localization.language = "Spanish";
        MyPlayerPrefsManager.saveLanguage("Spanish");
        GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
    }

    void KoreanButtonOnClick(GameObject go)
    {
        if (clickDisabled) return;
        clickDisabled = true;
        GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
        Localization.language = "Korean";
        MyPlayerPrefsManager.saveLanguage("Korean");
        GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
    }

    void PortugueseButtonOnClick(GameObject go)
    {
        if (clickDisabled) return;
        clickDisabled = true;
        GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
        Localization.language = "Portuguese";
        MyPlayerPrefsManager.saveLanguage("Portuguese");
        GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
    }

    void FrenchButtonOnClick(GameObject go)
    {
        if (clickDisabled) return;
        clickDisabled = true;
        GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
        Localization.language = "French";
        MyPlayerPrefsManager.saveLanguage("French");
        GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
    }

    void ItalianButtonOnClick(GameObject go)
    {
        if (clickDisabled) return;
        clickDisabled = true;
        GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
        Localization.language = "Italian";
        MyPlayerPrefsManager.saveLanguage("Italian");
        GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
    }

    /// <summary>
    /// Closes the dialog without changing or saving the language.
    /// </summary>
    void CloseButtonOnClick(GameObject go)
    {
        if (clickDisabled) return;
        clickDisabled = true;
        GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
        GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
    }
}
