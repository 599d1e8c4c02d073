// Stand-in for the phone's Unity player: builds and loads the scene (Scene.cs), then runs it on a
// game clock by typed commands, one a line, printing every line the game prints.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	const string Help = "commands: click PATH | back | wait SECONDS | pause | resume | show | quit";

	public static int Main(string[] args)
	{
		bool offline = Array.IndexOf(args, "--offline") >= 0;
		string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".emojiquiz");
		foreach (string arg in args)
		{
			if (!arg.StartsWith("--"))
			{
				dataPath = Path.GetFullPath(arg);
			}
		}
		Engine.Print("Player: data folder " + dataPath + (offline ? ", offline" : string.Empty));
		Scene.Start(dataPath, offline);
		Engine.Print(Help);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
			if (Console.IsInputRedirected && words[0].Length > 0)
			{
				Engine.Print("> " + line.Trim());
			}
			// Game time moves only in Engine.Run: wait advances it by its argument, and back,
			// pause and resume by one second each, whereas a device player runs frames
			// continuously.
			switch (words[0])
			{
				case "":
					break;
				case "click":
					Scene.Click(argument);
					break;
				case "back":
					Engine.PressBack();
					Engine.Run(1f);
					break;
				case "wait":
					float seconds;
					if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					{
						Engine.Run(seconds);
					}
					break;
				case "pause":
				case "resume":
					Engine.SendPause(words[0] == "pause");
					Engine.Run(1f);
					break;
				case "show":
					Engine.Print(Scene.Show());
					break;
				case "quit":
					return 0;
				default:
					Engine.Print(Help);
					break;
			}
		}
		return 0;
	}
}
