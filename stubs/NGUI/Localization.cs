// Stand-in for NGUI's Localization: loads the Resources text "Localization" (CSV: KEY, then one
// column a language). Setting `language` selects a column and sends OnLocalize to every active
// behaviour; Get(key) gives the text, or the key itself when it is missing.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> texts;
	static string[] languages;
	static string current;

	public static string language
	{
		get
		{
			Load();
			return current;
		}
		set
		{
			Load();
			current = value;
			foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
			{
				if (go.transform.parent == null)
				{
					go.BroadcastMessage("OnLocalize");
				}
			}
		}
	}

	public static string Get(string key)
	{
		Load();
		int column = System.Array.IndexOf(languages, current);
		string[] row;
		if (column >= 0 && texts.TryGetValue(key, out row) && column < row.Length)
		{
			return row[column];
		}
		return key;
	}

	static void Load()
	{
		if (texts != null)
		{
			return;
		}
		texts = new Dictionary<string, string[]>();
		TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		string[] lines = asset == null ? new string[0] : asset.text.Replace("\r", string.Empty).Split('\n');
		foreach (string line in lines)
		{
			if (line.Length == 0)
			{
				continue;
			}
			List<string> cells = SplitCsv(line);
			string key = cells[0];
			cells.RemoveAt(0);
			if (languages == null)
			{
				languages = cells.ToArray();
			}
			else
			{
				texts[key] = cells.ToArray();
			}
		}
		if (languages == null)
		{
			languages = new string[0];
		}
		if (current == null && languages.Length > 0)
		{
			current = languages[0];
		}
	}

	/// <summary>
	/// Cells split on commas; a quoted cell may hold commas and "" for a quote; \n is a new line.
	/// </summary>
	static List<string> SplitCsv(string line)
	{
		List<string> cells = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
			{
				cell.Append('"');
				i++;
			}
			else if (c == '"')
			{
				quoted = !quoted;
			}
			else if (c == ',' && !quoted)
			{
				cells.Add(cell.ToString().Replace("\\n", "\n"));
				cell.Length = 0;
			}
			else
			{
				cell.Append(c);
			}
		}
		cells.Add(cell.ToString().Replace("\\n", "\n"));
		return cells;
	}
}
