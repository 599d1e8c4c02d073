// Test helper: runs the game as the player does (Scene.Start on a data folder of its own), with
// the web server stand-in on a free local port as the http proxy, and keeps every printed line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
	static int serverPort;
	public readonly List<string> Lines = new List<string>();
	public readonly string DataPath;
	readonly bool madeDataPath;

	/// <summary>
	/// A first launch on a new data folder, deleted when it is disposed, or a later launch on the
	/// given one.
	/// </summary>
	public Play(bool offline = false, string dataPath = null, bool serverDown = false)
	{
		madeDataPath = dataPath == null;
		DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "quiztest-" + Guid.NewGuid().ToString("N"));
		if (serverPort == 0)
		{
			serverPort = ((IPEndPoint)Server.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "www"), 0).LocalEndpoint).Port;
		}
		WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + (serverDown ? ClosedPort() : serverPort));
		Engine.Print = Lines.Add;
		Scene.Start(DataPath, offline);
	}

	static int ClosedPort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	public static int Coins { get { return MyPlayerPrefsManager.loadCoin(); } }

	public bool Click(string path) { return Scene.Click(path); }

	public void Back()
	{
		Engine.PressBack();
		Engine.Run(1f);
	}

	public void Wait(float seconds) { Engine.Run(seconds); }

	public static GameObject Find(string path) { return Scene.Find(path); }

	public static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }

	/// <summary>
	/// True when the screen or dialog under /UI Root/Camera is open.
	/// </summary>
	public static bool IsOpen(string name) { return GameObject.Find("/UI Root/Camera/" + name) != null; }

	public bool Printed(string text) { return Lines.Any(l => l.Contains(text)); }

	public static MyQuestionManager Question { get { return Find("GameManager").GetComponent<MyQuestionManager>(); } }

	/// <summary>
	/// From the start screen with the daily dialog closed: Start, the stage, the level, and the
	/// wait until its letters can be tapped.
	/// </summary>
	public void OpenLevel(int stage, int level)
	{
		if (IsOpen("DailyFreeCoinDialogBox"))
		{
			Click("/UI Root/Camera/DailyFreeCoinDialogBox/CloseButton");
		}
		Click("StartButton");
		Click((5000 + stage).ToString());
		Click((6000 + level).ToString());
		Wait(2f);
	}

	/// <summary>
	/// Taps the option holding each letter of the answer, from the first empty slot on, as a player
	/// who knows the answer would.
	/// </summary>
	public void TypeAnswer(string letters)
	{
		foreach (char c in letters.Where(c => c != ' '))
		{
			MyOptionButton option = Find("GridOptions").GetComponentsInChildren<MyOptionButton>()
				.First(o => o.text == c.ToString() && o.isNONSELECTED());
			Click(option.name);
		}
	}

	public void Dispose()
	{
		Engine.Print = Console.WriteLine;
		if (madeDataPath)
		{
			Directory.Delete(DataPath, true);
		}
	}
}
