/*
 * Wraps Unity PlayerPrefs with one static load/save pair per stored setting, and each pair shares
 * a single string key, so callers never repeat key text. A key that was never written reads back
 * as the PlayerPrefs default: 0 for ints and an empty string for strings. The category, stage and
 * level loaders are the exception, because they turn 0 into 1. No method here calls
 * PlayerPrefs.Save, so values reach disk whenever Unity next saves PlayerPrefs.
 */
using UnityEngine;
using System;

public class MyPlayerPrefsManager
{
	#region Last Video DateTime

	/// <summary>
	/// Gives an empty string until saveLastVideoDateTime has stored a value, so any caller that
	/// parses the result as a date has to handle the empty case.
	/// </summary>
	public static string loadLastVideoDateTime ()
	{
		return  PlayerPrefs.GetString ("lastVideoDateTime");
	}

	public static void saveLastVideoDateTime (string value)
	{
		PlayerPrefs.SetString ("lastVideoDateTime", value);
	}


	#endregion

	#region Video Play Times


	/// <summary>
	/// Reads 0 when nothing has been saved yet.
	/// </summary>
	public static int loadVideoPlayTimes ()
	{
		return  PlayerPrefs.GetInt ("videoPlayTimes");
	}

	public static void saveVideoPlayTimes (int value)
	{
		PlayerPrefs.SetInt ("videoPlayTimes", value);
	}


	#endregion

	#region Zero If First Time

	/// <summary>
	/// Reads 0 until a value is saved, which lets callers tell whether this key was ever written.
	/// </summary>
	public static int loadZeroIfFirstTime ()
	{
		return  PlayerPrefs.GetInt ("zeroIfFirstTime");
	}
	
	public static void saveZeroIfFirstTime (int value)
	{
		PlayerPrefs.SetInt ("zeroIfFirstTime", value);
	}
	
	
	#endregion

	#region Bundle Version

	/// <summary>
	/// Returns whatever string was last saved, or an empty string if none was, so comparing against
	/// the current bundle version shows a change.
	/// </summary>
	public static string loadBundleVersion ()
	{
		return  PlayerPrefs.GetString ("bundleVersion");
	}

	public static void saveBundleVersion (string value)
	{
		PlayerPrefs.SetString ("bundleVersion", value);
	}


	#endregion

	#region Last Free Coin DateTime

	/// <summary>
	/// Gives an empty string when unset, like loadLastVideoDateTime.
	/// </summary>
	public static string loadLastFreeCoinDateTime ()
	{
		return  PlayerPrefs.GetString ("lastFreeCoinDateTime");
	}
	
	public static void saveLastFreeCoinDateTime (string value)
	{
		PlayerPrefs.SetString ("lastFreeCoinDateTime", value);
	}
	
	
	#endregion

	#region Coin

	/// <summary>
	/// A new player starts with 0 because the key is unset; the balance is held as a 32-bit int.
	/// </summary>
	public static int loadCoin ()
	{
		return  PlayerPrefs.GetInt ("coin");
	}
	
	public static void saveCoin (int value)
	{
		PlayerPrefs.SetInt ("coin", value);
	}
	
	
	#endregion




	#region Category, Stage and Level to play

	/// <summary>
	/// GetInt returns 0 for a missing key, and 0 is mapped to 1 so the first play starts at
	/// category 1. A saved 0 also reads back as 1. For example, nothing saved gives 1, and a saved
	/// 3 gives 3.
	/// </summary>
	public static int loadCategoryToPlay ()
	{
		
		if (PlayerPrefs.GetInt ("categoryToPlay") == 0) {
			return 1;
		} else
			return PlayerPrefs.GetInt ("categoryToPlay");
	}

	public static void saveCategoryToPlay (int value)
	{
		PlayerPrefs.SetInt ("categoryToPlay", value);
	}
	
	
	/// <summary>
	/// Uses the same 0-to-1 mapping as loadCategoryToPlay, so an unset stage reads as 1.
	/// </summary>
	public static int loadStageToPlay ()
	{
		if (PlayerPrefs.GetInt ("stageToPlay") == 0) {
			return 1;
		} else
			return PlayerPrefs.GetInt ("stageToPlay");
	}
	
	public static void saveStageToPlay (int value)
	{
		PlayerPrefs.SetInt ("stageToPlay", value);
	}
	
	
	/// <summary>
	/// Uses the same 0-to-1 mapping, so an unset level reads as 1.
	/// </summary>
	public static int loadLevelToPlay ()
	{
		if (PlayerPrefs.GetInt ("levelToPlay") == 0) {
			return 1;
		} else
			return PlayerPrefs.GetInt ("levelToPlay");
	}
	
	public static void saveLevelToPlay (int value)
	{
		PlayerPrefs.SetInt ("levelToPlay", value);
	}
	
	
	#endregion



	#region Language

	/// <summary>
	/// Returns an empty string when no language has been stored.
	/// </summary>
	public static string loadLanguage ()
	{
		return  PlayerPrefs.GetString ("userLanguage");
	}
	
	public static void saveLanguage (string value)
	{
		PlayerPrefs.SetString ("userLanguage", value);
	}


	#endregion

	#region Show Hint Setting	

	/// <summary>
	/// Stored as an int flag, and an unset key reads as 0.
	/// </summary>
	public static int loadShowHintSetting ()
	{
		return  PlayerPrefs.GetInt ("showHint");
	}

	public static void saveShowHintSetting (int value)
	{
		PlayerPrefs.SetInt ("showHint", value);
	}

	#endregion

	#region Sound Volume

	/// <summary>
	/// Returns 0 when nothing has been saved, so the stored volume is 0 until something is written.
	/// </summary>
	public static int loadSoundVolume ()
	{
		return  PlayerPrefs.GetInt ("soundVolume");
	}
	
	public static void saveSoundVolume (int value)
	{
		PlayerPrefs.SetInt ("soundVolume", value);
	}
	
	#endregion

	#region InterstitialAd Count

	/// <summary>
	/// A counter kept between sessions that reads 0 when unset; callers increment it and save it
	/// back.
	/// </summary>
	public static int loadCountForInterstitial ()
	{
		return  PlayerPrefs.GetInt ("countForInterstitial");
	}
	
	public static void saveCountForInterstitial (int value)
	{
		PlayerPrefs.SetInt ("countForInterstitial", value);
	}
	
	
	#endregion

	#region Ad Free ?

	/// <summary>
	/// Each of these flags is stored as an int and reads 0 until saved.
	/// </summary>
	public static int loadAdFree ()
	{
		return  PlayerPrefs.GetInt ("adFree");
	}
	
	public static void saveAdFree (int value)
	{
		PlayerPrefs.SetInt ("adFree", value);
	}

	public static int loadIfSharedAppUsingFacebook ()
	{
		return  PlayerPrefs.GetInt ("ifSharedAppUsingFacebook");
	}

	public static void saveIfSharedAppUsingFacebook (int value)
	{
		PlayerPrefs.SetInt ("ifSharedAppUsingFacebook", value);
	}

	public static int loadIfLikedUsUsingFacebook ()
	{
		return  PlayerPrefs.GetInt ("ifLikedUsUsingFacebook");
	}
	
	public static void saveIfLikedUsUsingFacebook (int value)
	{
		PlayerPrefs.SetInt ("ifLikedUsUsingFacebook", value);
	}




	public static int loadIfRateApp ()
	{
		return  PlayerPrefs.GetInt ("rateApp");
	}
	
	public static void saveIfRateApp (int value)
	{
		PlayerPrefs.SetInt ("rateApp", value);
	}

	#endregion
}
