/*
 * Plays the game's sound effects on the single AudioSource that RequireComponent guarantees on
 * this object. Each method plays one assigned clip with PlayOneShot, so sounds can overlap rather
 * than cut each other off.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MySoundManager : MonoBehaviour {
    public AudioClip SoundClick;
    public AudioClip SoundStartClick;
    public AudioClip SoundLetterAdd;
    public AudioClip SoundLetterRemove;
    public AudioClip SoundShowLetterHint;
    public AudioClip SoundRemoveLetterHint;
    public AudioClip SoundWrongAnswer;
    public AudioClip SoundDailyFreeCoin;
    public AudioClip SoundEndLevel;
    public AudioClip SoundCoinDrop;
    public AudioClip SoundEndStage;
    public AudioClip SoundEndCategory;
    public AudioClip SoundEndGame;

    public void PlaySoundClick()
    {
        // audio is the legacy shortcut to this object's AudioSource. The clip plays once at the
        // source's volume without replacing the source's own clip.
        audio.PlayOneShot(SoundClick);
    }

    public void PlaySoundStartClick()
    {
        audio.PlayOneShot(SoundStartClick);
    }

    public void PlaySoundLetterAdd()
    {
        audio.PlayOneShot(SoundLetterAdd);
    }

    public void PlaySoundLetterRemove()
    {
        audio.PlayOneShot(SoundLetterRemove);
    }

    public void PlaySoundShowLetterHint()
    {
        audio.PlayOneShot(SoundShowLetterHint);
    }

    public void PlaySoundRemoveLetterHint()
    {
        audio.PlayOneShot(SoundRemoveLetterHint);
    }

    public void PlaySoundWrongAnswer()
    {
        audio.PlayOneShot(SoundWrongAnswer);
    }

    public void PlaySoundDailyFreeCoin()
    {
        audio.PlayOneShot(SoundDailyFreeCoin);
    }

    public void PlaySoundEndLevel()
    {
        audio.PlayOneShot(SoundEndLevel);
    }

    public void PlaySoundCoinDrop()
    {
        audio.PlayOneShot(SoundCoinDrop);
    }

    public void PlaySoundEndStage()
    {
        audio.PlayOneShot(SoundEndStage);
    }

    public void PlaySoundEndCategory()
    {
        audio.PlayOneShot(SoundEndCategory);
    }

    public void PlaySoundEndGame()
    {
        audio.PlayOneShot(SoundEndGame);
    }
}
