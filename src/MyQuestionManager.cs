/*
 * Loads one puzzle, identified by category, stage and level, from a question SQLite database. It
 * then restores that puzzle's saved hints from a hint database and fills in-memory lists that link
 * answer slots to option letters. Callers must run loadQuestion first, because every save, remove
 * and verify method reads the category/stage/level fields and the lists it fills. Each save opens
 * its own MyDatabaseManager, deletes any existing row for the same key, then inserts, so a key
 * holds at most one row per table. Solved-progress flags go to a separate game-state database and
 * are read back with COUNT(*) queries.
 */
using UnityEngine;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System;

/// <summary>
/// answerLength and optionsLength stay at -1 until loadQuestion runs. optionsInAnswer_* has one
/// entry per answer character, telling which option id and letter fill that slot. options_* has one
/// entry per option character, giving its state and the answer-slot id it sits in.
/// </summary>
public class MyQuestionManager : MonoBehaviour {
    [HideInInspector] public int category;
    [HideInInspector] public int stage;
    [HideInInspector] public int level;

    [HideInInspector] public string image1;
    [HideInInspector] public string image2;
    [HideInInspector] public string image3;
    [HideInInspector] public string image4;
    [HideInInspector] public string image5;

    [HideInInspector] public string img_answer;

    [HideInInspector] public int answerLength = -1;
    [HideInInspector] public string answerInString = string.Empty;
    [HideInInspector] public int optionsLength = -1;
    [HideInInspector] public string optionsInString = string.Empty;

    [HideInInspector] public float QuestionImageScale = 1.0f;
    [HideInInspector] public bool SolvedQuestion = false;

    [HideInInspector] public List<int> optionsInAnswer_IDs = new List<int>();
    [HideInInspector] public List<string> optionsInAnswer_Texts = new List<string>();

    [HideInInspector] public List<MyOptionStatesEnum> options_states = new List<MyOptionStatesEnum>();
    [HideInInspector] public List<int> options_answer_ids = new List<int>();
    [HideInInspector] public List<string> options_texts = new List<string>();

	/// <summary>
	/// Doubles single quotes so the text stays one SQL string literal when placed inside '...'. A
	/// null value becomes empty.
	/// </summary>
	private static string escapeSqlText(string value) {
		return value == null ? string.Empty : value.Replace("'", "''");
	}

	public void loadQuestion(int temp_category, int temp_stage, int temp_level) {
		category = temp_category;
		stage = temp_stage;
		level = temp_level;

		MyDatabaseManager myDatabaseManager_QUESTION = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_QUESTION);
		string query = "Select * from QUESTION where category=" + category + " and stage=" + stage + " and level=" + level;
		SqliteDataReader reader = myDatabaseManager_QUESTION.ExecuteQuery(query);
		
		// Only the first matching row is used; its answer and options strings are measured in
		// characters, so each character is one slot or one option.
		reader.Read();
		
		image1 = reader["image1"].ToString();
		image2 = reader["image2"].ToString();
		image3 = reader["image3"].ToString();
		image4 = reader["image4"].ToString();
		image5 = reader["image5"].ToString();

		answerInString = reader["answer"].ToString();
		answerLength = answerInString.Length;

		optionsInString = reader["options"].ToString();
		optionsLength = optionsInString.Length;

		// The default scale is set here and is replaced below only when a saved questionImageScale
		// row exists.
		QuestionImageScale = MyGameConstants.INITIAL_QUESTION_SCALE;

		reader.Close();
		myDatabaseManager_QUESTION.CloseSqlConnection();




		MyDatabaseManager myDatabaseManager_HINT = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_HINT);
		// Saved option states are kept per language, so the same level in another language starts
		// with no hints.
		query = "Select * from optionsState where category=" + category + " and stage=" + stage + " and level=" + level + " and language='" + escapeSqlText(Localization.language) + "'";
		string options_states_string = string.Empty;
		string options_answer_ids_string = string.Empty;
		
		reader = myDatabaseManager_HINT.ExecuteQuery(query);
		if (reader.HasRows) {
			reader.Read();
			
			options_states_string = reader["options_states"].ToString();
			
			options_answer_ids_string = reader["options_answer_ids"].ToString();
		}
		else {
			options_states_string = string.Empty;
			options_answer_ids_string = string.Empty;
		}
		
		
		query = "Select * from questionImageScale where category=" + category + " and stage=" + stage + " and level=" + level + "";
		
		reader = myDatabaseManager_HINT.ExecuteQuery(query);
		if (reader.HasRows) {
			reader.Read();
			
			QuestionImageScale = float.Parse(reader["questionImageScale"].ToString());
		}




		// The solved flag depends only on whether any solveQuestion row exists for this level.
		SolvedQuestion = false;
		
		query = "Select * from solveQuestion where category=" + category + " and stage=" + stage + " and level=" + level + "";
		
		reader = myDatabaseManager_HINT.ExecuteQuery(query);
		if (reader.HasRows) {
			SolvedQuestion = true;
		}
	
		reader.Close();
		myDatabaseManager_HINT.CloseSqlConnection();
		
		
		
		
		// Clearing before rebuilding lets the same component load another level without leftover
		// entries.
		optionsInAnswer_IDs.Clear();
		optionsInAnswer_Texts.Clear();
		options_states.Clear();
		options_answer_ids.Clear();
		options_texts.Clear();
		
		for (int i = 0; i < answerLength; i++) {
			// Spaces in the answer are pre-filled with the blank-space id and a " " text. This way
			// verifySelectedAllOptions treats them as filled and verifyAnswer still matches the
			// spaces in answerInString.
			if (answerInString.Substring(i, 1).Equals(" ")) {
				optionsInAnswer_IDs.Add(MyGameConstants.PREFIX_ANSWER_BLANK_SPACE_ID);
				optionsInAnswer_Texts.Add(" ");
			}
			else {
				optionsInAnswer_IDs.Add(-1);
				optionsInAnswer_Texts.Add(string.Empty);
			}
		}

		for (int i = 0; i < optionsLength; i++) {
			options_states.Add(MyOptionStatesEnum.NONSELECTED);
			options_answer_ids.Add(-1);

			options_texts.Add(optionsInString.Substring(i, 1));
		}

		// Saved strings end with a trailing ':', so Split returns optionsLength + 1 parts, the
		// last one empty; the loop reads only the first optionsLength.
		if (options_states_string.Length > 0) {
			string[] options_states_tempString = options_states_string.Split(':');
			string[] options_answer_ids_tempString = options_answer_ids_string.Split(':');

			for (int i = 0; i < optionsLength; i++) {
				options_states[i] = (MyOptionStatesEnum)Enum.Parse(typeof(MyOptionStatesEnum), options_states_tempString[i]);

				options_texts[i] = optionsInString.Substring(i, 1);

				options_answer_ids[i] = Int32.Parse(options_answer_ids_tempString[i]);

				// A shown-letter hint puts the option back into its answer slot. The saved answer
				// id minus PREFIX_ANSWER_ID gives the slot index. For example, option 2 with saved
				// id PREFIX_ANSWER_ID + 4 fills slot 4 with id PREFIX_OPTION_ID + 2 and the letter
				// optionsInString[2].
				if (options_states[i] == MyOptionStatesEnum.HINT_SHOW_LETTER) {
					optionsInAnswer_IDs[options_answer_ids[i] - MyGameConstants.PREFIX_ANSWER_ID] = MyGameConstants.PREFIX_OPTION_ID + i;
					optionsInAnswer_Texts[options_answer_ids[i] - MyGameConstants.PREFIX_ANSWER_ID] = optionsInString.Substring(i, 1);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true only when every answer slot has text; an answer with no slots returns true.
	/// </summary>
	public bool verifySelectedAllOptions() {
		for (int i = 0; i < optionsInAnswer_Texts.Count; i++) {
			if (optionsInAnswer_Texts[i].Equals(string.Empty)) {
				return false;
			}
		}
		
		return true;
	}


	
	
	#region Save QuestionImageScale Hint
	
	public void saveQuestionImageScaleHint() {
		MyDatabaseManager myDatabaseManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_HINT);
		
		string query = "Delete from questionImageScale where category=" + category + " and stage=" + stage + " and level=" + level + "";
		myDatabaseManager.ExecuteQuery(query);
		
		query = "Insert into questionImageScale (category, stage, level, questionImageScale)";
		// The invariant culture writes the decimal separator as '.', so the stored number stays a
		// valid SQL literal in any locale.
		query += " values (" + category + "," + stage + "," + level + "," + QuestionImageScale.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";
		
		myDatabaseManager.ExecuteQuery(query);
		myDatabaseManager.CloseSqlConnection();
	}
	
	
	public void removeQuestionImageScaleHint() {
		MyDatabaseManager myDatabaseManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_HINT);
		
		string query = "Delete from questionImageScale where category=" + category + " and stage=" + stage + " and level=" + level + "";
		myDatabaseManager.ExecuteQuery(query);
		
		myDatabaseManager.CloseSqlConnection();
	}
	
	#endregion
	
	#region Save Options State
	
	/// <summary>
	/// Rewrites the row for the current language with one entry per option. Only HINT_SHOW_LETTER
	/// and HINT_REMOVE_LETTER keep their state and answer id; any other state is stored as
	/// NONSELECTED with -1, so only hints survive a reload.
	/// </summary>
	public void saveOptionsState() {
		MyDatabaseManager myDatabaseManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_HINT);
		
		string query = "Delete from optionsState where category=" + category + " and stage=" + stage + " and level=" + level + " and language='" + escapeSqlText(Localization.language) + "'";
		myDatabaseManager.ExecuteQuery(query);

		string options_states_string = string.Empty;
		string options_answer_ids_string = string.Empty;
		for (int i = 0; i < optionsLength; i++) {
			if (options_states[i] == MyOptionStatesEnum.HINT_SHOW_LETTER || options_states[i]== MyOptionStatesEnum.HINT_REMOVE_LETTER) {
				// Enum values are written by name with a trailing ':', for example
				// "NONSELECTED:HINT_SHOW_LETTER:", which loadQuestion turns back with Enum.Parse.
				options_states_string += options_states[i] + ":";

				options_answer_ids_string += options_answer_ids[i] + ":";
			}
			else {
				options_states_string += MyOptionStatesEnum.NONSELECTED + ":";

				options_answer_ids_string += "-1" + ":";
			}
		}

		
		query = "Insert into optionsState (category, stage, level, options_states, options_answer_ids, language)";
		query += " values (" + category + "," + stage + "," + level + ",'" + options_states_string + "','" + options_answer_ids_string + "','" + escapeSqlText(Localization.language) + "')";
		
		myDatabaseManager.ExecuteQuery(query);
		myDatabaseManager.CloseSqlConnection();
	}
	
	/// <summary>
	/// Unlike saveOptionsState, this delete has no language filter, so it removes the saved states
	/// for every language.
	/// </summary>
	public void removeOptionsState() {
		MyDatabaseManager myDatabaseManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_HINT);
		
		string query = "Delete from optionsState where category=" + category + " and stage=" + stage + " and level=" + level + "";
		myDatabaseManager.ExecuteQuery(query);
		
		myDatabaseManager.CloseSqlConnection();
	}
	
	#endregion

	#region Save Solve Question Hint
	
	/// <summary>
	/// Writes a marker row whose presence alone makes loadQuestion set SolvedQuestion to true.
	/// </summary>
	public void saveSolveQuestionHint() {
		MyDatabaseManager myDatabaseManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_HINT);
		
		string query = "Delete from solveQuestion where category=" + category + " and stage=" + stage + " and level=" + level + "";
		myDatabaseManager.ExecuteQuery(query);
		
		query = "Insert into solveQuestion (category, stage, level)";
		query += " values (" + category + "," + stage + "," + level + ")";
		
		myDatabaseManager.ExecuteQuery(query);
		myDatabaseManager.CloseSqlConnection();
	}
	
	
	public void removeSolveQuestionHint() {
		MyDatabaseManager myDatabaseManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_HINT);
		
		string query = "Delete from solveQuestion where category=" + category + " and stage=" + stage + " and level=" + level + "";
		myDatabaseManager.ExecuteQuery(query);
		
		myDatabaseManager.CloseSqlConnection();
	}
	
	#endregion

	/// <summary>
	/// Joins the slot texts in order and compares the result with the answer. An empty slot
	/// shortens the joined string, so any unfilled slot makes the result false.
	/// </summary>
	public bool verifyAnswer() {
		string temp = string.Empty;
		for (int i = 0; i < answerLength; i++) {
			temp += optionsInAnswer_Texts[i];
		}

		if (temp.Equals(answerInString)) {
			return true;
		}

		return false;
	}




	#region Save Solved Game DB

	/// <summary>
	/// Deleting before inserting means repeat calls leave one row, so the level is recorded once no
	/// matter how often it is solved.
	/// </summary>
	public void SaveNewSolvedLevelToDB() {
		MyDatabaseManager myDatabaseManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);

		string query = "Delete from SolvedLevels where category=" + category + " and stage=" + stage + " and level=" + level;
		myDatabaseManager.ExecuteQuery(query);

		query = "Insert into SolvedLevels (category, stage, level)";
		query = query + " values (" + category + ", " + stage + ", " + level + ")";

		myDatabaseManager.ExecuteQuery(query);
		myDatabaseManager.CloseSqlConnection();
	}

	public void SaveNewSolvedStageToDB() {
		MyDatabaseManager myDatabaseManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		string query = "Delete from SolvedStages where category=" + category + " and stage=" + stage;
		myDatabaseManager.ExecuteQuery(query);
		
		query = "Insert into SolvedStages (category, stage)";
		query = query + " values (" + category + ", " + stage + ")";
		
		myDatabaseManager.ExecuteQuery(query);
		myDatabaseManager.CloseSqlConnection();
	}

	public void SaveNewSolvedCategoryToDB() {
		MyDatabaseManager myDatabaseManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		string query = "Delete from SolvedCategories where category=" + category;
		myDatabaseManager.ExecuteQuery(query);
		
		query = "Insert into SolvedCategories (category)";
		query = query + " values (" + category + ")";
		
		myDatabaseManager.ExecuteQuery(query);
		myDatabaseManager.CloseSqlConnection();
	}

	/// <summary>
	/// Uses a fixed game_name literal, while VerifyIfSolvedGameFromDB counts every row in
	/// SolvedGames whatever its name.
	/// </summary>
	public void SaveNewSolvedGameToDB() {
		MyDatabaseManager myDatabaseManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		string query = "Delete from SolvedGames where game_name='Adivina Emoji'";
		myDatabaseManager.ExecuteQuery(query);
		
		query = "Insert into SolvedGames (game_name)";
		query = query + " values ('Adivina Emoji')";
		
		myDatabaseManager.ExecuteQuery(query);
		myDatabaseManager.CloseSqlConnection();
	}

	#endregion

	#region Verify if Solved Game DB

	public bool VerifyIfSolvedLevelFromDB() {
		MyDatabaseManager myDatabaseManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		// COUNT(*) always returns exactly one row, so a single Read gives the count, which is 0
		// when the level was never saved.
		string query = "Select COUNT(*) as NumberOfRows from SolvedLevels where category=" + category + " and stage=" + stage + " and level=" + level + "";
		SqliteDataReader reader = myDatabaseManager.ExecuteQuery(query);
		
		reader.Read();
		int NumberOfRows = int.Parse(reader["NumberOfRows"].ToString());
		
		reader.Close();
		myDatabaseManager.CloseSqlConnection();




		if (NumberOfRows > 0) {
			return true;			
		}
		else {
			return false;
		}
	}

	/// <summary>
	/// Matches on category and stage only, the rows written by SaveNewSolvedStageToDB.
	/// </summary>
	public bool VerifyIfSolvedStageFromDB() {
		MyDatabaseManager myDatabaseManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		string query = "Select COUNT(*) as NumberOfRows from SolvedStages where category=" + category + " and stage=" + stage + "";
		SqliteDataReader reader = myDatabaseManager.ExecuteQuery(query);
		
		reader.Read();
		int NumberOfRows = int.Parse(reader["NumberOfRows"].ToString());
		
		reader.Close();
		myDatabaseManager.CloseSqlConnection();
		
		
		
		
		if (NumberOfRows > 0) {
			return true;			
		}
		else {
			return false;
		}
	}

	/// <summary>
	/// Matches on category alone, the rows written by SaveNewSolvedCategoryToDB.
	/// </summary>
	public bool VerifyIfSolvedCategoryFromDB() {
		MyDatabaseManager myDatabaseManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		string query = "Select COUNT(*) as NumberOfRows from SolvedCategories where category=" + category + "";
		SqliteDataReader reader = myDatabaseManager.ExecuteQuery(query);
		
		reader.Read();
		int NumberOfRows = int.Parse(reader["NumberOfRows"].ToString());
		
		reader.Close();
		myDatabaseManager.CloseSqlConnection();
		
		
		
		
		if (NumberOfRows > 0) {
			return true;			
		}
		else {
			return false;
		}
	}

	/// <summary>
	/// Returns true if SolvedGames has any row at all, since the query has no filter.
	/// </summary>
	public bool VerifyIfSolvedGameFromDB() {
		MyDatabaseManager myDatabaseManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		string query = "Select COUNT(*) as NumberOfRows from SolvedGames";
		SqliteDataReader reader = myDatabaseManager.ExecuteQuery(query);
		
		reader.Read();
		int NumberOfRows = int.Parse(reader["NumberOfRows"].ToString());
		
		reader.Close();
		myDatabaseManager.CloseSqlConnection();
		
		
		
		
		if (NumberOfRows > 0) {
			return true;			
		}
		else {
			return false;
		}
	}

	#endregion
}
