/*
 * Opens a SQLite database and runs SQL statements built by joining strings, all through
 * ExecuteQuery. ExecuteQuery keeps the most recent command and reader in fields so that
 * CloseSqlConnection can cancel and close them together with the connection. Each static helper
 * follows the same order: create a manager on either the game-state or the question connection
 * string (the constructor opens it), run one or two statements, read at most the first row, close
 * the reader, then call CloseSqlConnection. The helpers store the last played position, the solved
 * levels, stages and categories, and count questions.
 */
using System;
using UnityEngine;
using Mono.Data.Sqlite;                    // Neuer Namespace für Mono.


public class MyDatabaseManager
{
	/// <summary>
	/// Only the last command and reader are kept; each ExecuteQuery call overwrites these fields,
	/// so CloseSqlConnection can reach only the latest ones.
	/// </summary>
	private SqliteConnection dbConnection;     //Connection  object
    private SqliteCommand dbCommand;           //Command object
	private SqliteDataReader reader;           //DataReader object

	//Constructor for a database manager with initialised database connection
	public MyDatabaseManager(string connectionString) {
		// The connection is opened at once, so a new instance can run queries straight away; any
		// error from Open is thrown out of the constructor.
		OpenDB(connectionString);
	} 

	/// <summary>
	/// Assigns a new connection to the field and opens it; a failing Open leaves the field holding
	/// the unopened connection.
	/// </summary>
	public void OpenDB(string connectionString){
		dbConnection = new SqliteConnection (connectionString);    // Platzhalter für Connectionstring
		dbConnection.Open ();
	}

	/// <summary>
	/// Tears down in order: command, then reader, then connection. Each field is set to null
	/// afterwards, so a second call does nothing.
	/// </summary>
	public void CloseSqlConnection(){
		//Cancel the Open command if running
		if (dbCommand != null) {
			dbCommand.Cancel ();
		}
		dbCommand = null;
		
		// Close the open reader
		if (reader != null) {
			reader.Close();
		}
		reader = null;
		
		//Close the open connection
		if (dbConnection != null) {
			dbConnection.Close();
		}
		dbConnection = null;
	}


	/// <summary>
	/// Every statement goes through here, INSERT, DELETE and CREATE as well, because ExecuteReader
	/// also runs statements that return no rows. The reader is stored in the field and also
	/// returned, so the caller or CloseSqlConnection has to close it.
	/// </summary>
	public SqliteDataReader ExecuteQuery(string sqlQuery) {                      // Generische Methode für SQL-Befehle mit Rückgabe in Form von SqliteDataReader
		dbCommand = dbConnection.CreateCommand ();
		dbCommand.CommandText = sqlQuery;
		reader = dbCommand.ExecuteReader ();
		return reader;
	}
	
	/// <summary>
	/// The table name is inserted into the SQL text as given.
	/// </summary>
	public SqliteDataReader ReadFullTable(string tableName) {	
		string query = "SELECT * FROM " + tableName;	
		return ExecuteQuery(query);
	}

	/// <summary>
	/// Values are joined without quotes, so text values must carry their own, e.g. {"1", "'a'"}
	/// gives "INSERT INTO T VALUES (1, 'a')". An empty array throws IndexOutOfRangeException at
	/// values[0].
	/// </summary>
	public SqliteDataReader InsertInto(string tableName, string[] values) {
		// Zusammenbau des SQL-Queries.
		string query = "INSERT INTO " + tableName + " VALUES (" + values[0];   
		for (int cnt = 1; cnt < values.Length; cnt++) {
			query = query + ", " + values[cnt];
		}
		query += ")";
		return ExecuteQuery(query);
	}
	
	// Values einfügen in bestimmte Spalten.
	public SqliteDataReader InsertIntoSpecific(string tableName, string[] cols, string[] values) {      // Überprüfung auf Gleichheit der Anzahl der Parameter wird hier vorgenommen.
		// Two empty arrays pass this check but then fail at cols[0].
		if(cols.Length != values.Length){
			throw new SqliteException("columns.Length != values.Length");
		}
		
		// Example: cols {"a","b"}, values {"1","2"} builds "INSERT INTO T(a, b) VALUES (1, 2)".
		string query = "INSERT INTO " + tableName + "(" + cols[0];
		for (int cnt = 1; cnt < cols.Length; cnt++) {
			query = query + ", " + cols[cnt];
		}
			
		query = query + ") VALUES (" + values[0];
		for (int cnt = 1; cnt < values.Length; cnt++) {
			query = query + ", " + values[cnt];
		}
		query += ")";
		return ExecuteQuery(query);
	}
	
	// Reihen löschen 
	public SqliteDataReader DeleteContents(string tableName) {
		// With no WHERE clause, every row of the table is removed.
		string query = "DELETE FROM " + tableName;
		return ExecuteQuery(query);
	}


	
	//Neue Tabelle erstellen in bestehender Datenbank.
	public SqliteDataReader CreateTable(string name, string[] col, string[] colType) {
		// Names and types are paired by index, e.g. {"id","name"} with {"INTEGER","TEXT"} gives
		// "CREATE TABLE T (id INTEGER, name TEXT)".
		if(col.Length != colType.Length){
			throw new SqliteException("columns.Length != colType.Length");
		}
		
		string query = "CREATE TABLE " + name + " (" + col[0] + " " + colType[0];
		for (int i = 1; i < col.Length; i++) {
			query = query + ", " + col[i] + " " + colType[i];
		}
		query += ")";
		return ExecuteQuery(query);
	}
	
	//Select where Befehl. Rows gefiltert nur nach bestimmten Werten
	public SqliteDataReader SelectWhere(string tableName, string[] items, string[] col, string[] operation, string[] values) {
		// Only the filter arrays are compared; items is not checked, and it must hold at least one
		// entry.
		if(col.Length != operation.Length || operation.Length != values.Length){
			throw new SqliteException("col.Length != operation.Length != values.Length");
		}
		
		string query = "SELECT " + items[0];
		for (int cnt = 1; cnt < items.Length; cnt++) {
			query = query + ", " + items[cnt];
		}
		
		// The operator is placed between the column and the value with no spaces, and each value
		// is quoted as a string literal: col "x", op "=", value "O'Brien" gives "x='O''Brien' ".
		// Later filters are joined with AND only.
		query = query + " FROM " + tableName + " WHERE " + col[0] + operation[0] + "'" + EscapeSqlValue(values[0]) + "' ";
		for (int cnt = 1; cnt < col.Length; ++cnt) {
			query = query + " AND " + col[cnt] + operation[cnt] + "'" + EscapeSqlValue(values[cnt]) + "' ";
		}
		return ExecuteQuery(query);
	}
	
	private static string EscapeSqlValue(string value) {
		// Doubling each single quote keeps a value containing ' inside its literal. A null passes
		// through unchanged and then concatenates as an empty string, giving ''.
		return value == null ? value : value.Replace("'", "''");
	}
	
	
	/*
	 * Database Helper methods.
	 */
	public static int loadLastPlayLevelFromDB(int category, int stage){
		MyDatabaseManager dbManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		// Returns the level from the first matching row, or 1 when no row matches.
		string nameOfQuery = "Select level from LASTPLAYLEVEL where category=" + category + " and stage=" + stage;
		SqliteDataReader reader = dbManager.ExecuteQuery(nameOfQuery);
		int state;	
		if(reader.HasRows){
			reader.Read();
			state= Int32.Parse(reader ["level"].ToString());
		}else{
			state = 1;
		}
		reader.Close();
		dbManager.CloseSqlConnection();
		return state;
	}
	
	public static int[] loadLastPlayLevelFromDB(int category){
		MyDatabaseManager dbManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		// Returns {stage, level} from the first row for the category, defaulting to {1, 1}.
		string nameOfQuery = "Select stage, level from LASTPLAYLEVEL where category=" + category;
		SqliteDataReader reader = dbManager.ExecuteQuery(nameOfQuery);
		int[] state = new int[2];	
		if(reader.HasRows){
			reader.Read();
			state[0]= Int32.Parse(reader ["stage"].ToString());
			state[1]= Int32.Parse(reader ["level"].ToString());
		}else{
			state[0] = 1;
			state[1] = 1;
		}
		reader.Close();
		dbManager.CloseSqlConnection();
		return state;
	}
	
	public static int[] loadLastPlayLevelFromDB(){
		MyDatabaseManager dbManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		// With no WHERE clause this reads whichever row comes first; SaveLastPlayLevelToDB keeps
		// the table at a single row. Defaults to {1, 1, 1}.
		string nameOfQuery = "Select category, stage, level from LASTPLAYLEVEL";
		SqliteDataReader reader = dbManager.ExecuteQuery(nameOfQuery);
		int[] state = new int[3];	
		if(reader.HasRows){
			reader.Read();
			state[0]= Int32.Parse(reader ["category"].ToString());
			state[1]= Int32.Parse(reader ["stage"].ToString());
			state[2]= Int32.Parse(reader ["level"].ToString());
		}else{
			state[0] = 1;
			state[1] = 1;
			state[2] = 1;
		}
		reader.Close();
		dbManager.CloseSqlConnection();
		return state;
	}
	
	public static int LoadNumberOfLevelsFromDB(int category, int stage){
		MyDatabaseManager dbManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_QUESTION);
		
		// COUNT(*) always yields exactly one row, so Read needs no HasRows check; the result is 0
		// when nothing matches. The data comes from the question database, not the game-state one.
		string nameOfQuery = "Select COUNT(*) as NumberOfRows from QUESTION where category=" + category + " and stage=" + stage;
		SqliteDataReader reader = dbManager.ExecuteQuery(nameOfQuery);
		reader.Read(); 
		int NumberOfRows = Int32.Parse(reader["NumberOfRows"].ToString());
		reader.Close();
		dbManager.CloseSqlConnection();
		
		return NumberOfRows;
	}
	
	public static int GetNumberOfSolvedLevelFromDB(int category, int stage){
		MyDatabaseManager dbManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		// Counts the rows recorded for this category and stage in the game-state database.
		string nameOfQuery = "Select COUNT(*) as NumberOfRows from SolvedLevels where category=" + category + " and stage=" + stage;
		SqliteDataReader reader = dbManager.ExecuteQuery(nameOfQuery);
		reader.Read(); 
		int NumberOfRows = Int32.Parse(reader["NumberOfRows"].ToString());
		reader.Close();
		dbManager.CloseSqlConnection();
		
		return NumberOfRows;
	}
	
	public static bool VerifyIfSolvedLevelFromDB(int category, int stage, int level){
		MyDatabaseManager dbManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		// SaveNewSolvedLevelToDB deletes before it inserts, so this count is normally 0 or 1; any
		// count above zero means solved.
		string nameOfQuery = "Select COUNT(*) as NumberOfRows from SolvedLevels where category=" + category + " and stage=" + stage + " and level=" + level;
		SqliteDataReader reader = dbManager.ExecuteQuery(nameOfQuery);
		reader.Read(); 
		int NumberOfRows = Int32.Parse(reader["NumberOfRows"].ToString());
		reader.Close();
		dbManager.CloseSqlConnection();
		if(NumberOfRows > 0){
			return true;
		}
		return false;
	}
	
	public static void SaveLastPlayLevelToDB(int category, int stage, int level){
		MyDatabaseManager dbManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		// Every row is deleted first, so after the insert the table holds only the newest
		// position. The delete's reader is closed before the insert runs.
		string nameOfQuery = "Delete from LASTPLAYLEVEL where 1=1";
		dbManager.ExecuteQuery(nameOfQuery).Close();
		
		nameOfQuery = "Insert into LASTPLAYLEVEL (category, stage, level)";
		nameOfQuery = nameOfQuery + " values (" + category + ", " + stage + ", " + level + ")";
		// This reader stays in the field and is closed by the CloseSqlConnection call that
		// follows.
		dbManager.ExecuteQuery(nameOfQuery);
		
		dbManager.CloseSqlConnection();
	}
	
	public static void SaveNewSolvedLevelToDB(int category, int stage, int level){
		MyDatabaseManager dbManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		// Deleting the same triple first means repeated saves leave one row, not duplicates.
		string nameOfQuery = "Delete from SolvedLevels where category=" + category + " and stage=" + stage + " and level=" + level;
		dbManager.ExecuteQuery(nameOfQuery).Close();
		
		nameOfQuery = "Insert into SolvedLevels (category, stage, level)";
		nameOfQuery = nameOfQuery + " values (" + category + ", " + stage + ", " + level + ")";
		dbManager.ExecuteQuery(nameOfQuery);
		
		dbManager.CloseSqlConnection();
	}
	
	public static int LoadNumberOfStagesFromDB(int category){
		MyDatabaseManager dbManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_QUESTION);
		

		// Returns the highest stage number, not a count of stages: stages 1, 2, 3 and 5 give 5.
		string nameOfQuery = "Select max(stage) as MAXSTAGE from QUESTION where category=" + category;
		SqliteDataReader reader = dbManager.ExecuteQuery(nameOfQuery);
		reader.Read(); 
		int MAXSTAGE = Int32.Parse(reader["MAXSTAGE"].ToString());
		reader.Close();
		dbManager.CloseSqlConnection();
		
		return MAXSTAGE;
	}
	
	public static int GetNumberOfSolvedStagesFromDB(int category){
		MyDatabaseManager dbManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		

		// Counts the rows in SolvedStages for the category; SaveNewSolvedStageToDB keeps at most
		// one row per stage.
		string nameOfQuery = "Select COUNT(*) as NumberOfRows from SolvedStages where category=" + category;
		SqliteDataReader reader = dbManager.ExecuteQuery(nameOfQuery);
		reader.Read(); 
		int NumberOfRows = Int32.Parse(reader["NumberOfRows"].ToString());
		reader.Close();
		dbManager.CloseSqlConnection();
		
		return NumberOfRows;		
	}
	
	public static void SaveNewSolvedStageToDB(int category, int stage){
		MyDatabaseManager dbManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		// The delete-then-insert keeps one row per category and stage pair.
		string nameOfQuery = "Delete from SolvedStages where category=" + category + " and stage=" + stage;
		dbManager.ExecuteQuery(nameOfQuery).Close();
		
		nameOfQuery = "Insert into SolvedStages (category, stage)";
		nameOfQuery = nameOfQuery + " values (" + category + ", " + stage + ")";
		dbManager.ExecuteQuery(nameOfQuery);
		
		dbManager.CloseSqlConnection();
	}
	
	public static bool VerifyIfSolvedStageFromDB(int category, int stage){
		MyDatabaseManager dbManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		// Any count above zero means the stage has been recorded as solved.
		string nameOfQuery = "Select COUNT(*) as NumberOfRows from SolvedStages where category=" + category + " and stage=" + stage;
		SqliteDataReader reader = dbManager.ExecuteQuery(nameOfQuery);
		reader.Read(); 
		int NumberOfRows = Int32.Parse(reader["NumberOfRows"].ToString());
		reader.Close();
		dbManager.CloseSqlConnection();
		if(NumberOfRows > 0){
			return true;
		}
		return false;
	}
	
	public static int LoadNumberOfCategoriesFromDB(){
		MyDatabaseManager dbManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_QUESTION);
		

		// Like the stage helper, this returns the highest category number in QUESTION, not a count
		// of categories.
		string nameOfQuery = "Select max(category) as MAXCATEGORY from QUESTION";
		SqliteDataReader reader = dbManager.ExecuteQuery(nameOfQuery);
		reader.Read(); 
		int MAXCATEGORY = Int32.Parse(reader["MAXCATEGORY"].ToString());
		reader.Close();
		dbManager.CloseSqlConnection();
		
		return MAXCATEGORY;
	}
	
	public static int GetNumberOfSolvedCategoriesFromDB(){
		MyDatabaseManager dbManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		

		// Counts every row in SolvedCategories; there is one row per category because saving
		// deletes before it inserts.
		string nameOfQuery = "Select COUNT(*) as NumberOfRows from SolvedCategories";
		SqliteDataReader reader = dbManager.ExecuteQuery(nameOfQuery);
		reader.Read(); 
		int NumberOfRows = Int32.Parse(reader["NumberOfRows"].ToString());
		reader.Close();
		dbManager.CloseSqlConnection();
		
		return NumberOfRows;		
	}
	
	public static void SaveNewSolvedCategoryToDB(int category){
		MyDatabaseManager dbManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		// Removes any earlier row for the category so the insert leaves exactly one.
		string nameOfQuery = "Delete from SolvedCategories where category=" + category;
		dbManager.ExecuteQuery(nameOfQuery).Close();
		
		nameOfQuery = "Insert into SolvedCategories (category)";
		nameOfQuery = nameOfQuery + " values (" + category + ")";
		dbManager.ExecuteQuery(nameOfQuery);
		
		dbManager.CloseSqlConnection();
	}
	
	public static bool VerifyIfSolvedCategoryFromDB(int category){
		MyDatabaseManager dbManager = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		
		// Any count above zero means the category has been recorded as solved.
		string nameOfQuery = "Select COUNT(*) as NumberOfRows from SolvedCategories where category=" + category;
		SqliteDataReader reader = dbManager.ExecuteQuery(nameOfQuery);
		reader.Read(); 
		int NumberOfRows = Int32.Parse(reader["NumberOfRows"].ToString());
		reader.Close();
		dbManager.CloseSqlConnection();
		if(NumberOfRows > 0){
			return true;
		}
		return false;
	}
}
