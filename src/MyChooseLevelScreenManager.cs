/*
 * Builds the level-selection grid for the category and stage saved in player prefs. Each time the
 * screen is enabled or the app resumes, it refreshes the top bar, deletes the old buttons under
 * the grid object, and creates one button for each matching QUESTION row, ordered by level. A
 * click reads the level back from the button name, saves it and opens the play screen.
 */
using UnityEngine;

public class MyChooseLevelScreenManager : MonoBehaviour {


	#region Public fields

	public GameObject LevelButtonWithNumber_Prefab;

	public GameObject LevelButtonWithImage_Prefab;

	public UILabel CoinLabel;
	public UILabel CategoryLabel;
	public UILabel LevelLabel;

	#endregion


	#region Private methods

	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	void OnApplicationPause(bool pause) {
		//OnApplicationResume
		if(!pause) {
			// Resuming reruns the whole rebuild, so the coin count and solved marks pick up
			// changes made while the app was paused.
			this.OnEnable();
		}
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable() {
		this.RefreshTopBarText();
		// Old buttons are removed first; otherwise each re-enable would add a second copy of every
		// level button.
		this.DestroyLevelButtons();
		this.LoadLevelButtons();
	}

	private void RefreshTopBarText() {
		//refresh top bar text
		this.CategoryLabel.text = Localization.Get("AppName");
		this.LevelLabel.text = Localization.Get("ChooseLevel");
		this.CoinLabel.text = MyPlayerPrefsManager.loadCoin().ToString();
	}

	private void DestroyLevelButtons() {
		//destroy already instantiated buttons
		GameObject GridGO = GameObject.Find("/UI Root/Camera/ChooseLevelScreen/Scrollview/Grid");
		// The loop ends only when childCount reaches zero, so it depends on each Destroy call
		// taking the child out of the grid at once.
		while(GridGO.transform.childCount>0) {
			NGUITools.Destroy(GridGO.transform.GetChild(0).gameObject);
		}
		GridGO.GetComponent<UIGrid>().Reposition();
	}

	private void LoadLevelButtons() {
		int categoryId = MyPlayerPrefsManager.loadCategoryToPlay();
		int stageId = MyPlayerPrefsManager.loadStageToPlay();

		//instantiate buttons according to the levels of selected category and stage
		string sqlCommand = "SELECT * "+
			"FROM QUESTION "+
				"WHERE category="+categoryId+
				" AND stage="+stageId+
				" order by level";
		MyDatabaseManager myDatabaseManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_QUESTION);
		Mono.Data.Sqlite.SqliteDataReader sqliteDataReader = myDatabaseManager.ExecuteQuery(sqlCommand);
		GameObject GridGO = GameObject.Find("/UI Root/Camera/ChooseLevelScreen/Scrollview/Grid");

		while(sqliteDataReader.Read()){
			int levelNumber = int.Parse(sqliteDataReader["level"].ToString());

			GameObject ClonedGO=NGUITools.AddChild(GridGO, LevelButtonWithImage_Prefab);
			// The database stores a file name and the button gets it without the extension, e.g.
			// "cat.png" becomes "cat".
			ClonedGO.GetComponent<MyLevelButtonManager>().Image = sqliteDataReader["image1"].ToString().Replace(".png",string.Empty);
			// Both operands are ints, so this is a sum, not a concatenation: with a prefix of 1000
			// and level 7 the name is "1007", and LevelButtonOnClick recovers 1007 − 1000 = 7.
			ClonedGO.name = (MyGameConstants.PREFIX_LEVEL_BUTTON_ID+levelNumber).ToString();
			UIEventListener.Get(ClonedGO).onClick = LevelButtonOnClick;

			if(MyDatabaseManager.VerifyIfSolvedLevelFromDB(categoryId, stageId, levelNumber)) {
				ClonedGO.GetComponent<MyLevelButtonManager>().IsSolvedLevel = true;
			}
			else {
				ClonedGO.GetComponent<MyLevelButtonManager>().IsSolvedLevel = false;
			}
		}
		GridGO.GetComponent<UIGrid>().Reposition();

		GameObject UIScrollViewGO=GameObject.Find("/UI Root/Camera/ChooseLevelScreen/Scrollview");
		UIScrollViewGO.GetComponent<UIScrollBar>().value=0;
		// The reader is closed before its connection.
		sqliteDataReader.Close();
		myDatabaseManager.CloseSqlConnection();
	}

	/// <summary>
	/// Levels the button on click.
	/// </summary>
	/// <param name="ReceivedGO">Received G.</param>
	void LevelButtonOnClick(GameObject ReceivedGO) {
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();

		MyPlayerPrefsManager.saveLevelToPlay(int.Parse(ReceivedGO.name)-MyGameConstants.PREFIX_LEVEL_BUTTON_ID);

		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.PlayScreen);
	}

	#endregion
}
