/*
 * Builds the stage-selection grid for the saved category. It first counts every solved level in
 * the category from the game-state database, then reads the category's STAGE rows from the
 * question database. A stage whose levels_to_unlock is at most that count gets a clickable button
 * showing its own solved/total progress, and any other stage gets a locked button. A click saves
 * the stage taken from the button name and opens the level screen. The grid is rebuilt on each
 * enable and on resume.
 */
using UnityEngine;

public class MyChooseStageScreenManager : MonoBehaviour {
	
	#region Public fields

	public GameObject EnabledStageButton_Prefab;
	public GameObject DisabledStageButton_Prefab;

	public UILabel CoinLabel;
	public UILabel CategoryLabel;
	public UILabel LevelLabel;

	#endregion


	#region Private methods
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable() {
		//refresh top bar text
		this.RefreshTopBarText();
		this.DestroyStageButtons();
		this.LoadStageButtons();
	}

	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	/// <param name="pause">If set to <c>true</c> pause.</param>
	void OnApplicationPause(bool pause) {
		//OnApplicationResume
		if(!pause) {
			this.OnEnable();
		}
	}

	private void RefreshTopBarText() {
		//refresh top bar text
		this.CategoryLabel.text = Localization.Get("AppName");
		this.LevelLabel.text = Localization.Get("ChooseStage");
		this.CoinLabel.text = MyPlayerPrefsManager.loadCoin().ToString();
	}

	private void DestroyStageButtons() {
		//destroy already instantiated buttons
		GameObject GridGO = GameObject.Find("/UI Root/Camera/ChooseStageScreen/Scrollview/Grid");
		while(GridGO.transform.childCount>0) {
			NGUITools.Destroy(GridGO.transform.GetChild(0).gameObject);
		}
		GridGO.GetComponent<UIGrid>().Reposition();
	}

	private void LoadStageButtons () {

		int categoryId=MyPlayerPrefsManager.loadCategoryToPlay();

		//count the number of solved levels
		int numberOfSolvedLevels=0;
		// The count covers all stages of the category, so unlocking depends on total progress in
		// the category, not on the previous stage alone.
		string sqlCommand="SELECT COUNT(*) as NumberOfRows FROM SOLVEDLEVELS WHERE category="+categoryId+" order by stage";
		MyDatabaseManager myDatabaseManagerGameState=new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		Mono.Data.Sqlite.SqliteDataReader sqliteDataReader= myDatabaseManagerGameState.ExecuteQuery(sqlCommand);

		// A COUNT query yields a single row, so one Read positions the reader on it.
		sqliteDataReader.Read();

		numberOfSolvedLevels=int.Parse(sqliteDataReader["NumberOfRows"].ToString());

		sqliteDataReader.Close();
		// The game-state connection is closed before the question database is opened, so only one
		// connection is held at a time.
		myDatabaseManagerGameState.CloseSqlConnection();

		//instantiate enabled, disabled and finalized buttons
		sqlCommand="SELECT * FROM STAGE WHERE category="+categoryId+" order by stage";
		MyDatabaseManager myDatabaseManagerQuestion=new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_QUESTION);
		sqliteDataReader = myDatabaseManagerQuestion.ExecuteQuery(sqlCommand);

		GameObject GridGO = GameObject.Find("/UI Root/Camera/ChooseStageScreen/Scrollview/Grid");

		while(sqliteDataReader.Read()) {
			int LevelsToUnlock=int.Parse(sqliteDataReader["levels_to_unlock"].ToString());
			int StageId=int.Parse(sqliteDataReader["stage"].ToString());

			// Example: with 12 solved levels, a stage needing 10 is enabled and one needing 15 is
			// locked; a stage needing 0 is always enabled, because the count is never negative.
			if(LevelsToUnlock<=numberOfSolvedLevels) {
				GameObject ClonedGO = NGUITools.AddChild(GridGO, EnabledStageButton_Prefab);
				// The name encodes the stage as the prefix plus the stage id; StageButtonOnClick
				// subtracts the same prefix to get the id back.
				ClonedGO.name=(MyGameConstants.PREFIX_STAGE_BUTTON_ID+StageId).ToString();
				UIEventListener.Get(ClonedGO).onClick = StageButtonOnClick;
				
				ClonedGO.GetComponent<MyStageButtonManager>().StageText=Localization.Get("Stage")+" "+StageId;
				
				int stageNumberOfLevels=MyDatabaseManager.LoadNumberOfLevelsFromDB(categoryId, StageId);
				int stageNumberOfSolvedLevels=MyDatabaseManager.GetNumberOfSolvedLevelFromDB(categoryId, StageId);
				
				// The float cast keeps the fraction: 3 solved out of 8 gives 0.375 and the text
				// "3/8", while integer division would give 0 until the stage is complete.
				ClonedGO.GetComponent<MyStageButtonManager>().StageProgressValue=(float)stageNumberOfSolvedLevels/stageNumberOfLevels;
				ClonedGO.GetComponent<MyStageButtonManager>().StageProgressBarText=stageNumberOfSolvedLevels.ToString()+"/"+stageNumberOfLevels.ToString();
				// The tick appears only when every level of the stage is solved.
				if(stageNumberOfSolvedLevels==stageNumberOfLevels) {
					ClonedGO.GetComponent<MyStageButtonManager>().Solved=true; //show the green tick that appears behind the play button
				}
				else {
					ClonedGO.GetComponent<MyStageButtonManager>().Solved=false; //do not show the green tick that appears behind the play button
				}
			}
			else {
				// Locked buttons get no click listener, so tapping them does nothing.
				GameObject ClonedGO = NGUITools.AddChild(GridGO, DisabledStageButton_Prefab);
				ClonedGO.name=(MyGameConstants.PREFIX_STAGE_BUTTON_ID+StageId).ToString();
				
				ClonedGO.GetComponent<MyStageButtonManager>().StageText=Localization.Get("Stage")+" "+StageId;
				ClonedGO.GetComponent<MyStageButtonManager>().StageProgressValue=0;
				// LevelsToUnlock is inserted into the localized LockedUntil template, telling the
				// player how many solved levels the stage needs.
				ClonedGO.GetComponent<MyStageButtonManager>().StageProgressBarText=string.Format(Localization.Get("LockedUntil"),LevelsToUnlock);
				ClonedGO.GetComponent<MyStageButtonManager>().Solved=true;
			}
		}
		GridGO.GetComponent<UIGrid>().Reposition();

		GameObject UIScrollViewGO=GameObject.Find("/UI Root/Camera/ChooseStageScreen/Scrollview");
		UIScrollViewGO.GetComponent<UIScrollBar>().value=0;
		sqliteDataReader.Close();
		myDatabaseManagerQuestion.CloseSqlConnection();
	}

	/// <summary>
	/// Stages the button on click.
	/// </summary>
	/// <param name="ReceivedGO">Received G.</param>
	void StageButtonOnClick(GameObject ReceivedGO) {
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		
		// Reverses the name encoding: with a prefix of 1000, the name "1003" gives stage 3.
		int StageNumber=int.Parse(ReceivedGO.name)-MyGameConstants.PREFIX_STAGE_BUTTON_ID;
		MyPlayerPrefsManager.saveStageToPlay(StageNumber);
		
		GameObject.Find ("GameManager").GetComponent<MyScreensLoader> ().OpenSpecificScreen(MyScreensEnum.ChooseLevelScreen);
	}
	
	#endregion
}
