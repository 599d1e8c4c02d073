/*
 * Prepares game state at launch and then opens the interface. On first run it seeds the starting
 * coins, sets a flag so this happens once, and builds the three "URI=file:" connection strings
 * under persistentDataPath. It then copies the database files out of StreamingAssets and fixes the
 * language to the default. All of this must finish before StartInterface, so that the first screen
 * finds its data files and language already in place.
 */
using UnityEngine;
using System.IO;

[RequireComponent(typeof(MyScreensLoader))]
public class MyGameManager : MonoBehaviour
{
	void Start ()
	{
		if(MyPlayerPrefsManager.loadZeroIfFirstTime() == 0)
		{
			MyPlayerPrefsManager.saveCoin(MyGameConstants.COIN_FIRST_TIME);
			MyPlayerPrefsManager.saveZeroIfFirstTime(1);
		}

		MyGameConstants.DB_CONNECTION_STRING_FILE_QUESTION = "URI=file:" + Application.persistentDataPath + "/" + MyGameConstants.FILE_QUESTION_NAME;
		MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE = "URI=file:" + Application.persistentDataPath + "/" + MyGameConstants.FILE_GAMESTATE_NAME;
		MyGameConstants.DB_CONNECTION_STRING_FILE_HINT = "URI=file:" + Application.persistentDataPath + "/" + MyGameConstants.FILE_HINT_NAME;

		// The question file is overwritten on every launch so the bundled questions always replace
		// old ones; game state and hints are copied only when missing, so player progress
		// survives.
		CopyFile(MyGameConstants.FILE_QUESTION_NAME);
		CopyFileIfNoFile(MyGameConstants.FILE_GAMESTATE_NAME);
		CopyFileIfNoFile(MyGameConstants.FILE_HINT_NAME);

		Localization.language = MyGameConstants.DEFAULT_LANGUAGE;
		MyPlayerPrefsManager.saveLanguage(MyGameConstants.DEFAULT_LANGUAGE);
			
		Debug.Log("MyGameManager. End SetLanguage. Time:" + Time.realtimeSinceStartup);
		Debug.Log("MyGameManager. Start StartInterface. Time:" + Time.realtimeSinceStartup);
			
		(GameObject.Find("GameManager")).GetComponent<MyScreensLoader>().StartInterface();
		Debug.Log("MyGameManager. End StartInterface. Time:" + Time.realtimeSinceStartup);
	}
	
	public void CopyFileIfNoFile(string filename)
	{
		string newFilePath = Application.persistentDataPath + "/" + filename;
		
		if (File.Exists(newFilePath))
		{
		}
		else
		{
			WWW www = new WWW(Application.streamingAssetsPath + "/" + filename);
			// streamingAssetsPath can be a URL rather than a plain path, so it is read through
			// WWW; this loop blocks the main thread until the download completes.
			while (!www.isDone) {}
			
			File.WriteAllBytes(newFilePath, www.bytes);
		}
	}

	public void CopyFile(string filename)
	{
		string newFilePath = Application.persistentDataPath + "/" + filename;
		
		WWW www = new WWW(Application.streamingAssetsPath + "/" + filename);
		while (!www.isDone) {}
		
		File.WriteAllBytes(newFilePath, www.bytes);
	}
}
