// Launch, daily coins, sound, back, About, toasts and resume, played through the scene builder.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	/// <summary>
	/// Full hierarchy path of the close button on the daily free coin dialog. A fresh launch opens
	/// that dialog, so most tests click it first to reach the start screen.
	/// </summary>
	const string Daily = "/UI Root/Camera/DailyFreeCoinDialogBox/CloseButton";
	const string TopBarBack = "/UI Root/Camera/TopBar/BackButton";

	/// <summary>
	/// Formats local time shifted by the given number of days, in the same invariant-culture
	/// pattern the test later parses back from the stored free coin time. For example, -1 gives
	/// yesterday's timestamp, which makes the next launch treat the daily grant as due.
	/// </summary>
	static string Day(int days)
	{
		return DateTime.Now.AddDays(days).ToString("ddd dd MMM h:mm tt yyyy", CultureInfo.InvariantCulture);
	}

	[Fact]
	public void FirstLaunchGrantsCoinsCopiesTheDatabasesAndShowsTheStartScreen()
	{
		using (Play p = new Play())
		{
			// A fresh launch expects 1030 coins. The daily dialog below shows +30, so 1000 is the
			// balance before that grant.
			Assert.Equal(1030, Play.Coins);
			Assert.Equal("Spanish", Localization.language);
			Assert.Equal("Spanish", MyPlayerPrefsManager.loadLanguage());
			Assert.False(Play.IsOpen("SplashScreen"));
			Assert.True(Play.IsOpen("StartScreen"));
			// Each bundled database file must arrive byte for byte in the launch's data path.
			foreach (string db in new[] { "libquest.dll", "libgamestate.dll", "libhint.dll" })
			{
				Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, db)), File.ReadAllBytes(Path.Combine(p.DataPath, db)));
			}
			// Empties the QUESTION table, records level 1, 1, 1 as solved and inserts a hint row,
			// then relaunches on the same data path. The asserts require the second launch to
			// count three levels again for 1, 1 while keeping both the solved level and the hint
			// row.
			MyDatabaseManager quest = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_QUESTION);
			quest.DeleteContents("QUESTION");
			quest.CloseSqlConnection();
			MyDatabaseManager.SaveNewSolvedLevelToDB(1, 1, 1);
			MyDatabaseManager hint = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_HINT);
			hint.InsertIntoSpecific("solveQuestion", new[] { "category", "stage", "level" }, new[] { "1", "1", "2" });
			hint.CloseSqlConnection();

			using (new Play(dataPath: p.DataPath))
			{
				Assert.Equal(3, MyDatabaseManager.LoadNumberOfLevelsFromDB(1, 1));
				Assert.True(MyDatabaseManager.VerifyIfSolvedLevelFromDB(1, 1, 1));
				hint = new MyDatabaseManager(MyGameConstants.DB_CONNECTION_STRING_FILE_HINT);
				Assert.True(hint.ReadFullTable("solveQuestion").HasRows);
				hint.CloseSqlConnection();
			}
		}
	}

	[Theory]
	[InlineData("")]
	[InlineData("es-ES")]
	public void DailyCoinsDialogShowsThirtyAndCloses(string culture)
	{
		// Runs under the invariant culture (empty name) and Spanish (Spain), so the dialog and
		// date handling are checked under both thread cultures. The finally block restores the
		// earlier culture so later tests are not affected.
		CultureInfo before = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo(culture);
		try
		{
			using (Play p = new Play())
			{
				Assert.Equal(1030, Play.Coins);
				Assert.True(Play.IsOpen("DailyFreeCoinDialogBox"));
				Assert.Equal("+30", Play.Text("/UI Root/Camera/DailyFreeCoinDialogBox/LabelFreeCoin"));
				// Printed checks the captured log output for this sound line.
				Assert.True(p.Printed("Sound: SoundDailyFreeCoin"));
				p.Click(Daily);
				Assert.False(Play.IsOpen("DailyFreeCoinDialogBox"));
				Assert.True(Play.IsOpen("StartScreen"));
			}
		}
		finally
		{
			CultureInfo.CurrentCulture = before;
		}
	}

	[Fact]
	public void DailyCoinsFollowTheStoredDay()
	{
		using (Play p = new Play())
		{
			// A second launch on the same day grants nothing: coins stay at 1030 and no dialog
			// opens.
			using (new Play(dataPath: p.DataPath))
			{
				Assert.Equal(1030, Play.Coins);
				Assert.False(Play.IsOpen("DailyFreeCoinDialogBox"));
			}
			// Backdating the stored time by one day makes the next launch grant 30 more, from 1030
			// to 1060.
			MyPlayerPrefsManager.saveLastFreeCoinDateTime(Day(-1));
			using (new Play(dataPath: p.DataPath))
			{
				Assert.Equal(1060, Play.Coins);
				Assert.True(Play.IsOpen("DailyFreeCoinDialogBox"));
			}
			// A stored time one day ahead grants nothing. The stored value must afterwards read
			// back as today's date, so the launch rewrites it.
			MyPlayerPrefsManager.saveLastFreeCoinDateTime(Day(1));
			using (new Play(dataPath: p.DataPath))
			{
				Assert.Equal(1060, Play.Coins);
				Assert.False(Play.IsOpen("DailyFreeCoinDialogBox"));
				Assert.Equal(DateTime.Today, DateTime.ParseExact(MyPlayerPrefsManager.loadLastFreeCoinDateTime(), "ddd dd MMM h:mm tt yyyy", CultureInfo.InvariantCulture).Date);
			}
		}
	}

	[Fact]
	public void SoundSwitchesOffAndOnAndLastsAcrossLaunches()
	{
		using (Play p = new Play())
		{
			p.Click(Daily);
			p.Click("SoundOnButton");
			Assert.True(AudioListener.pause);
			Assert.True(Play.IsOpen("StartScreen/SoundOffButton"));
			Assert.False(Play.IsOpen("StartScreen/SoundOnButton"));
			// Only lines printed after this point are checked. With sound muted, the back press
			// must log no sound line.
			int before = p.Lines.Count;
			p.Back();
			Assert.DoesNotContain(p.Lines.Skip(before), l => l.StartsWith("Sound:"));
			// The mute state must carry into a new launch on the same data path. Unmuting there
			// must then carry into the next launch.
			using (Play again = new Play(dataPath: p.DataPath))
			{
				Assert.True(AudioListener.pause);
				again.Click("SoundOffButton");
				Assert.False(AudioListener.pause);
				Assert.True(again.Printed("Sound: SoundClick"));
				Assert.True(Play.IsOpen("StartScreen/SoundOnButton"));
			}
			using (new Play(dataPath: p.DataPath))
			{
				Assert.False(AudioListener.pause);
				Assert.True(Play.IsOpen("StartScreen/SoundOnButton"));
				Assert.False(Play.IsOpen("StartScreen/SoundOffButton"));
			}
		}
	}

	[Fact]
	public void BackClosesDialogsThenStepsBackToTheExitDialog()
	{
		using (Play p = new Play())
		{
			// The first back press closes the daily dialog instead of leaving the start screen.
			p.Back();
			Assert.False(Play.IsOpen("DailyFreeCoinDialogBox"));
			p.Click("StartButton");
			p.Click("/UI Root/Camera/TopBar/CoinShopButton");
			p.Click(TopBarBack);
			Assert.False(Play.IsOpen("CoinShopDialogBox"));
			Assert.True(Play.IsOpen("ChooseStageScreen"));
			// Opens stage item 5001 and then level item 6001. Back must then leave the play screen
			// and return to the level list.
			p.Click("5001");
			p.Click("6001");
			p.Back();
			Assert.False(Play.IsOpen("PlayScreen"));
			Assert.True(Play.IsOpen("ChooseLevelScreen"));
			p.Click(TopBarBack);
			Assert.True(Play.IsOpen("ChooseStageScreen"));
			p.Back();
			Assert.True(Play.IsOpen("StartScreen"));
			Assert.False(Play.IsOpen("ChooseStageScreen") || Play.IsOpen("TopBar"));
			// On the start screen, back opens the exit dialog. Its back button closes it without
			// quitting, and only the exit button sets the quit request.
			p.Back();
			p.Click("/UI Root/Camera/ExitDialogBox/BackButton");
			Assert.False(Play.IsOpen("ExitDialogBox"));
			Assert.False(Engine.QuitRequested);
			p.Back();
			p.Click("ExitButton");
			Assert.True(Engine.QuitRequested);
		}
	}

	[Fact]
	public void CoinAnimationBlocksBackUntilItEndsOrTheAppResumes()
	{
		using (Play p = new Play())
		{
			// Solving level 1 and pressing next starts the coin animation. A top bar back click
			// during that animation is ignored, so the play screen stays open on level 2.
			p.OpenLevel(1, 1);
			p.TypeAnswer("SOL");
			p.Click("NextButton");
			p.Click(TopBarBack);
			Assert.True(Play.IsOpen("PlayScreen"));
			Assert.Equal(2, Play.Question.level);

			// One second lets the first animation finish. The second solve starts another one, and
			// a pause followed by a resume must clear the busy flag.
			p.Wait(1f);
			p.TypeAnswer("GATO");
			p.Click("NextButton");
			MyScreensLoader screens = Play.Find("GameManager").GetComponent<MyScreensLoader>();
			Assert.True(screens.IsBusyCurrentScreenByScreen);
			Engine.SendPause(true);
			Engine.SendPause(false);
			Assert.False(screens.IsBusyCurrentScreenByScreen);
		}
	}

	[Fact]
	public void AboutShowsTheCredits()
	{
		using (Play p = new Play())
		{
			p.Click(Daily);
			p.Click("AboutButton");
			Assert.True(Play.IsOpen("AboutDialogBox"));
			Assert.StartsWith("Desarrollado por DrataVan", Play.Text("/UI Root/Camera/AboutDialogBox/UILabelMessage"));
		}
	}

	[Fact]
	public void ToastShowsThreeSecondsThenFadesOut()
	{
		// Offline mode makes the pack purchase show the verify-internet toast. The waits check
		// that it is fully opaque at 1.9 s, partly faded at 2.2 s and closed by 2.6 s.
		using (Play p = new Play(offline: true))
		{
			p.Click(Daily);
			p.Click("CoinShopButton");
			p.Click("CoinPack2Button");
			Assert.Equal(Localization.Get("VerifyInternet"), Play.Text("/UI Root/Camera/ToastMessage/UILabelMessage"));
			p.Wait(1.9f);
			TweenAlpha alpha = Play.Find("/UI Root/Camera/ToastMessage").GetComponent<TweenAlpha>();
			Assert.Equal(1f, alpha.value);
			p.Wait(0.3f);
			Assert.InRange(alpha.value, 0.1f, 0.9f);
			p.Wait(0.4f);
			Assert.False(Play.IsOpen("ToastMessage"));
		}
	}

	[Fact]
	public void ResumeRefreshesTheListsAndTheShop()
	{
		using (Play p = new Play())
		{
			p.Click(Daily);
			p.Click("StartButton");
			// Progress and coins are changed directly in storage. Pause, resume and a short wait
			// must redraw stage 5001 as 1/3 and the coin label as 2000.
			MyDatabaseManager.SaveNewSolvedLevelToDB(1, 1, 1);
			MyPlayerPrefsManager.saveCoin(2000);
			Engine.SendPause(true);
			Engine.SendPause(false);
			p.Wait(0.1f);
			Assert.Equal("1/3", Play.Text("/UI Root/Camera/ChooseStageScreen/Scrollview/Grid/5001/ProgressText"));
			Assert.Equal("2000", Play.Text("/UI Root/Camera/TopBar/CoinLabel"));

			p.Click("5001");
			p.Click("/UI Root/Camera/TopBar/CoinShopButton");
			// The same check runs on the level list with the shop open. Resume must show level
			// 6002's check image and disable the rate button once rating is stored.
			MyDatabaseManager.SaveNewSolvedLevelToDB(1, 1, 2);
			MyPlayerPrefsManager.saveIfRateApp(1);
			Engine.SendPause(true);
			Engine.SendPause(false);
			p.Wait(0.1f);
			Assert.True(Play.Find("/UI Root/Camera/ChooseLevelScreen/Scrollview/Grid/6002/CheckImage").GetComponent<UISprite>().enabled);
			Assert.False(Play.Find("RateAppButton").GetComponent<UIButton>().isEnabled);
		}
	}

	[Fact]
	public void SecondLaunchKeepsCoinsSolvedLevelsAndSound()
	{
		using (Play p = new Play())
		{
			p.Click(Daily);
			p.Click("SoundOnButton");
			// With sound muted, solving level 1 raises coins from 1030 to 1080 after the
			// animation. A relaunch must keep those coins and the mute, open no daily dialog and
			// show stage progress 1/3.
			p.OpenLevel(1, 1);
			p.TypeAnswer("SOL");
			p.Click("NextButton");
			p.Wait(1f);
			Assert.Equal(1080, Play.Coins);
			using (Play again = new Play(dataPath: p.DataPath))
			{
				Assert.Equal(1080, Play.Coins);
				Assert.False(Play.IsOpen("DailyFreeCoinDialogBox"));
				Assert.True(AudioListener.pause);
				Assert.True(Play.IsOpen("StartScreen/SoundOffButton"));
				again.Click("StartButton");
				Assert.Equal("1/3", Play.Text("/UI Root/Camera/ChooseStageScreen/Scrollview/Grid/5001/ProgressText"));
			}
		}
	}
}
