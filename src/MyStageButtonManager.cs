/*
 * Drives one stage button in the stage list. Setting StageText, StageProgressValue,
 * StageProgressBarText or Solved stores the value and pushes it at once into the button's label,
 * slider, progress text or check image, so callers only assign properties.
 */
using UnityEngine;

public class MyStageButtonManager : MonoBehaviour {
    private string _StageText;
    private float _StageProgressValue;
    private string _StageProgressBarText;
    private bool _Solved;
    public UISprite checkLockImage;
    public UILabel progressBarText;

    /// <summary>
    /// Write-only; the image is enabled when the value is true and hidden when it is false.
    /// </summary>
    public bool Solved
    {
        set
        {
            _Solved = value;
            ChangeSolved();
        }
    }

    public string StageText
    {
        get
        {
            return _StageText;
        }
        set
        {
            _StageText = value;
            ChangeStageText();
        }
    }

    public float StageProgressValue
    {
        get
        {
            return _StageProgressValue;
        }
        set
        {
            _StageProgressValue = value;
            ChangeProgressValue();
        }
    }

    public string StageProgressBarText
    {
        get
        {
            return _StageProgressBarText;
        }
        set
        {
            _StageProgressBarText = value;
            ChangeProgressBarText();
        }
    }

    void ChangeStageText()
    {
        // Writes to the first UILabel found on this object or its children. The progress text has
        // its own assigned label field.
        gameObject.GetComponentInChildren<UILabel>().text = _StageText;
    }

    void ChangeProgressValue()
    {
        // Writes the value unchanged into the UISlider found on this object or its children.
        gameObject.GetComponentInChildren<UISlider>().value = _StageProgressValue;
    }

    void ChangeProgressBarText()
    {
        progressBarText.text = _StageProgressBarText;
    }

    void ChangeSolved()
    {
        if (_Solved)
        {
            checkLockImage.enabled = true;
        } else {
            checkLockImage.enabled = false;
        }
    }
}
