// MyDatabaseManager on SQLite files of its own in a temporary folder: the table helpers on a new
// file, the game-state helpers on a copy of the shipped libgamestate.dll.
using System;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

public class DatabaseTests
{
	/// <summary>
	/// Returns a unique temporary path. Given a shipped file name, it first copies that file there
	/// from the streaming assets, so each test works on its own copy.
	/// </summary>
	static string NewFile(string shipped = null)
	{
		string path = Path.Combine(Path.GetTempPath(), "quizdb-" + Guid.NewGuid().ToString("N") + ".dll");
		if (shipped != null)
		{
			File.Copy(Path.Combine(Application.streamingAssetsPath, shipped), path);
		}
		return path;
	}

	/// <summary>
	/// Counts rows by stepping through the reader from ReadFullTable; the reader is disposed before
	/// the count is returned.
	/// </summary>
	static int Rows(MyDatabaseManager db, string table)
	{
		int rows = 0;
		using (SqliteDataReader reader = db.ReadFullTable(table))
		{
			while (reader.Read())
			{
				rows++;
			}
		}
		return rows;
	}

	[Fact]
	public void TableHelpersCreateInsertSelectAndDelete()
	{
		string path = NewFile();
		MyDatabaseManager db = new MyDatabaseManager("URI=file:" + path);
		db.CreateTable("Person", new[] { "name", "age" }, new[] { "TEXT", "INTEGER" });
		// Values enter the SQL as written: text needs its own single quotes, and a quote inside it
		// is doubled.
		db.InsertInto("Person", new[] { "'O''Brien'", "40" });
		// Values pair with the listed columns by position, so their order may differ from the
		// table's.
		db.InsertIntoSpecific("Person", new[] { "age", "name" }, new[] { "7", "'Ana'" });
		db.InsertIntoSpecific("Person", new[] { "name", "age" }, new[] { "'O''Brien'", "12" });
		Assert.Equal(3, Rows(db, "Person"));

		// Here the values are given bare. Both conditions must hold: of the two rows with that
		// name, aged 40 and 12, only 40 passes, so the second Read is false.
		using (SqliteDataReader reader = db.SelectWhere("Person", new[] { "name", "age" }, new[] { "name", "age" }, new[] { "=", ">" }, new[] { "O'Brien", "20" }))
		{
			Assert.True(reader.Read());
			Assert.Equal("O'Brien", reader["name"].ToString());
			Assert.Equal("40", reader["age"].ToString());
			Assert.False(reader.Read());
		}

		// Unequal array lengths throw SqliteException in inserts, table creation and selects; the
		// count of 3 afterwards shows no failed call added a row.
		Assert.Contains("columns.Length != values.Length", Assert.Throws<SqliteException>(() => db.InsertIntoSpecific("Person", new[] { "name", "age" }, new[] { "'Eva'" })).Message);
		Assert.Throws<SqliteException>(() => db.CreateTable("Other", new[] { "a", "b" }, new[] { "TEXT" }));
		Assert.Throws<SqliteException>(() => db.SelectWhere("Person", new[] { "name" }, new[] { "name" }, new[] { "=", "=" }, new[] { "Ana" }));
		Assert.Equal(3, Rows(db, "Person"));

		db.DeleteContents("Person");
		Assert.Equal(0, Rows(db, "Person"));
		db.CloseSqlConnection();
		File.Delete(path);
	}

	[Fact]
	public void LastPlayedLevelKeepsOneRowAndSolvedLevelsCountOnce()
	{
		string path = NewFile(MyGameConstants.FILE_GAMESTATE_NAME);
		// The static helpers open this connection string, so they work on the copy.
		MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE = "URI=file:" + path;
		Assert.Equal(new[] { 1, 1, 1 }, MyDatabaseManager.loadLastPlayLevelFromDB());
		Assert.Equal(new[] { 1, 1 }, MyDatabaseManager.loadLastPlayLevelFromDB(1));
		Assert.Equal(1, MyDatabaseManager.loadLastPlayLevelFromDB(1, 2));

		// Each save overwrites the one stored row. After (1,1,2) then (1,2,3), looking up (1,1)
		// finds nothing and returns the default 1, and first number 2 gets {1, 1}.
		MyDatabaseManager.SaveLastPlayLevelToDB(1, 1, 2);
		MyDatabaseManager.SaveLastPlayLevelToDB(1, 2, 3);
		MyDatabaseManager db = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
		Assert.Equal(1, Rows(db, "LASTPLAYLEVEL"));
		db.CloseSqlConnection();
		Assert.Equal(new[] { 1, 2, 3 }, MyDatabaseManager.loadLastPlayLevelFromDB());
		Assert.Equal(new[] { 2, 3 }, MyDatabaseManager.loadLastPlayLevelFromDB(1));
		Assert.Equal(new[] { 1, 1 }, MyDatabaseManager.loadLastPlayLevelFromDB(2));
		Assert.Equal(3, MyDatabaseManager.loadLastPlayLevelFromDB(1, 2));
		Assert.Equal(1, MyDatabaseManager.loadLastPlayLevelFromDB(1, 1));

		MyDatabaseManager.SaveNewSolvedLevelToDB(1, 1, 1);
		// The repeated triple is counted once, and (1,2,1) has another second number, so (1,1)
		// counts 2.
		MyDatabaseManager.SaveNewSolvedLevelToDB(1, 1, 1);
		MyDatabaseManager.SaveNewSolvedLevelToDB(1, 1, 2);
		MyDatabaseManager.SaveNewSolvedLevelToDB(1, 2, 1);
		Assert.Equal(2, MyDatabaseManager.GetNumberOfSolvedLevelFromDB(1, 1));
		Assert.True(MyDatabaseManager.VerifyIfSolvedLevelFromDB(1, 1, 2));
		Assert.False(MyDatabaseManager.VerifyIfSolvedLevelFromDB(1, 1, 3));
		File.Delete(path);
	}
}
