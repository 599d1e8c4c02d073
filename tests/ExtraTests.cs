// Language, share, and the public calls no button reaches in this configuration.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ExtraTests
{
	/// <summary>
	/// Path prefix of the language dialog; its buttons are tapped by full path under it.
	/// </summary>
	const string Dialog = "/UI Root/Camera/SelectLanguageDialogBox/";

	/// <summary>
	/// Opens the language dialog from the start screen, then taps one of its buttons: a language,
	/// or Close.
	/// </summary>
	static void ChooseLanguage(Play p, string button)
	{
		p.Click("SelectLanguageButton");
		p.Click(Dialog + button);
	}

	static UILabel Label(string path) { return Play.Find(path).GetComponent<UILabel>(); }

	static MyScreensLoader Screens { get { return Play.Find("GameManager").GetComponent<MyScreensLoader>(); } }

	[Fact]
	public void KoreanSwitchesFontsAndOffsetsAndEnglishUndoesThem()
	{
		using (Play p = new Play())
		{
			// A launch on a new data folder opens the daily free coin dialog, so it is closed
			// before the start screen's buttons are tapped.
			p.Click("/UI Root/Camera/DailyFreeCoinDialogBox/CloseButton");
			ChooseLanguage(p, "KoreanButton");
			Assert.Equal("Korean", Localization.language);
			Assert.Equal("Korean", MyPlayerPrefsManager.loadLanguage());
			p.Click("AboutButton");
			UILabel message = Label("/UI Root/Camera/AboutDialogBox/UILabelMessage");
			Assert.Equal("aHanuiL", message.trueTypeFont.name);
			// Korean message labels are moved by their font size times a constant; the comparison
			// allows four decimal places.
			Assert.Equal(message.fontSize * MyGameConstants.FONT_MESSAGE_KOREAN_Y_CHANGE, message.transform.localPosition.y, 4);
			p.Back();
			// The screen is opened, left and opened again. The offsets checked below are still one
			// font size times the constant, so reopening does not add them twice.
			p.Click("StartButton");
			p.Back();
			p.Click("StartButton");
			UILabel title = Label("/UI Root/Camera/TopBar/LevelLabel");
			UILabel coins = Label("/UI Root/Camera/TopBar/CoinLabel");
			Assert.Equal("aHanuiM", title.trueTypeFont.name);
			Assert.Equal("aHanuiM", coins.trueTypeFont.name);
			Assert.Equal(title.fontSize * MyGameConstants.FONT_TITLE_KOREAN_Y_CHANGE, title.transform.localPosition.y, 4);
			Assert.Equal(coins.fontSize * MyGameConstants.FONT_OTHER_KOREAN_Y_CHANGE, coins.transform.localPosition.y, 4);
			// The labels on screen follow a change of language through OnLocalize.
			Localization.language = "English";
			Assert.Equal("Cabin-Bold-TTF", title.trueTypeFont.name);
			Assert.Equal("Broadway_latin", coins.trueTypeFont.name);
			Assert.Equal(0f, title.transform.localPosition.y, 4);
			Assert.Equal(0f, coins.transform.localPosition.y, 4);
		}
	}

	[Fact]
	public void ChosenLanguageSetsTheTextsAndCloseKeepsIt()
	{
		using (Play p = new Play())
		{
			p.Click("/UI Root/Camera/DailyFreeCoinDialogBox/CloseButton");
			ChooseLanguage(p, "EnglishButton");
			Assert.Equal("English", MyPlayerPrefsManager.loadLanguage());
			ChooseLanguage(p, "CloseButton");
			Assert.False(Play.IsOpen("SelectLanguageDialogBox"));
			Assert.Equal("English", Localization.language);
			p.Click("StartButton");
			Assert.Equal("Choose a stage", Play.Text("/UI Root/Camera/TopBar/LevelLabel"));
			p.Back();
			ChooseLanguage(p, "SpanishButton");
			Assert.Equal("Spanish", MyPlayerPrefsManager.loadLanguage());
			p.Click("StartButton");
			Assert.Equal("Elige una etapa", Play.Text("/UI Root/Camera/TopBar/LevelLabel"));
		}
	}

	/// <summary>
	/// Checks the file a share wrote into the data folder: its first eight bytes, its stored width
	/// and height against the screen's, and the printed lines that pass its path to the share
	/// intent. The log is then cleared so the next share is checked on its own lines.
	/// </summary>
	static void AssertScreenshot(Play p, string file)
	{
		string path = Path.Combine(p.DataPath, file);
		byte[] png = File.ReadAllBytes(path);
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8).ToArray());
		// Reads four bytes from i as one big-endian integer: bytes 0, 0, 2, 208 give 2 × 256 + 208
		// = 720.
		Func<int, int> at = i => png[i] << 24 | png[i + 1] << 16 | png[i + 2] << 8 | png[i + 3];
		// Offsets 16 and 20 hold the image's width and height in the header.
		Assert.Equal(Screen.width, at(16));
		Assert.Equal(Screen.height, at(20));
		Assert.True(p.Printed("putExtra(EXTRA_STREAM, android.net.Uri.parse(file://" + path + ")"));
		Assert.True(p.Printed("currentActivity.startActivity(android.content.Intent)"));
		// The capture must not have printed a ReadPixels call.
		Assert.False(p.Printed("ReadPixels"));
		p.Lines.Clear();
	}

	[Fact]
	public void ShareButtonsSaveAScreenshotAndSendTheShareIntent()
	{
		using (Play p = new Play())
		{
			p.Click("/UI Root/Camera/DailyFreeCoinDialogBox/CloseButton");
			// Clears what the launch and the closed dialog printed, so only the share's lines are
			// checked.
			p.Lines.Clear();
			p.Click("ShareButton");
			AssertScreenshot(p, "dratavan_screen.png");
			p.OpenLevel(1, 1);
			p.Lines.Clear();
			p.Click("ShareHintButton");
			AssertScreenshot(p, "iqevo_screen.png");
		}
	}

	[Fact]
	public void CategoryButtonsStoreTheirNumberAndOpenTheStages()
	{
		using (Play p = new Play())
		{
			p.Click("/UI Root/Camera/DailyFreeCoinDialogBox/CloseButton");
			for (int i = 1; i <= 6; i++)
			{
				// Opened directly, since no button reaches this screen here. Each pass returns to
				// it after the previous category has opened the stages.
				Screens.OpenSpecificScreen(MyScreensEnum.ChooseCategoryScreen);
				p.Wait(1f);
				// A new data folder starts in Spanish, as this title shows.
				Assert.Equal("Elige una categoría", Play.Text("/UI Root/Camera/TopBar/LevelLabel"));
				p.Click("Category" + i + "Button");
				Assert.Equal(i, MyPlayerPrefsManager.loadCategoryToPlay());
				Assert.True(Play.IsOpen("ChooseStageScreen"));
				Assert.False(Play.IsOpen("ChooseCategoryScreen"));
			}
		}
	}

	[Fact]
	public void EndCategoryDialogPaysOnceAndNextRunsTheDelegate()
	{
		using (Play p = new Play())
		{
			p.OpenLevel(1, 1);
			MyEndCategoryDialogBoxManager box = Screens.EndCategoryDialogBox.GetComponent<MyEndCategoryDialogBoxManager>();
			int called = 0;
			// Replaces the delegate with a counter, so the Next button's call can be counted.
			box.dialogBoxDelegate = () => called++;
			for (int time = 1; time <= 2; time++)
			{
				int coins = Play.Coins;
				Screens.OpenDialogBox(MyScreensEnum.EndCategoryDialogBox);
				p.Wait(1f);
				// Opening the dialog pays 100 coins the first time only; the second opening leaves
				// the coins as they were.
				Assert.Equal(time == 1 ? coins + 100 : coins, Play.Coins);
				p.Click("/UI Root/Camera/EndCategoryDialogBox/NextButton");
				p.Wait(1f);
				Assert.False(Play.IsOpen("EndCategoryDialogBox"));
				Assert.Equal(time, called);
				Assert.Equal(Play.Coins.ToString(), Play.Text("/UI Root/Camera/TopBar/CoinLabel"));
			}
		}
	}

	[Fact]
	public void SavedImageScaleIsReadBackUntilTheLevelIsSolved()
	{
		using (Play p = new Play())
		{
			p.OpenLevel(1, 1);
			Play.Question.QuestionImageScale = 2.5f;
			// Stores the scale for this level, so reopening the level reads the value back.
			Play.Question.saveQuestionImageScaleHint();
			p.Back();
			p.Click("6001");
			Assert.Equal(2.5f, Play.Question.QuestionImageScale);
			p.TypeAnswer("SOL");
			Assert.True(Play.IsOpen("EndLevelDialogBox"));
			p.Click("/UI Root/Camera/EndLevelDialogBox/NextButton");
			// Waits for the end dialog's coin animation and for the next level to load before
			// leaving.
			p.Wait(2f);
			p.Back();
			p.Click("6001");
			// Level 1 is replayed, now solved, and its scale is back to the initial value instead
			// of 2.5.
			Assert.Equal(1, Play.Question.level);
			Assert.Equal(MyGameConstants.INITIAL_QUESTION_SCALE, Play.Question.QuestionImageScale);
		}
	}

	[Fact]
	public void FacebookScreenshotIsPostedOnceLoggedInWithTheAppsDescription()
	{
		using (Play p = new Play())
		{
			MyFacebookManager facebook = Play.Find("FacebookManager").GetComponent<MyFacebookManager>();
			int coins = Play.Coins;
			p.Lines.Clear();
			facebook.FacebookAppShareScreenshot();
			// The log is read after a short wait for the Facebook calls to run.
			p.Wait(0.1f);
			Assert.True(p.Printed("[Facebook] Init") && p.Printed("[Facebook] Login") && p.Printed("[Facebook] API me/photos POST"));
			Assert.False(p.Printed("[Facebook] Feed"));
			Assert.Equal(coins, Play.Coins);
			p.Lines.Clear();
			facebook.FacebookAppShareScreenshot();
			p.Wait(0.1f);
			Assert.True(p.Printed("[Facebook] API me/photos POST"));
			Assert.False(p.Printed("[Facebook] Login"));
			p.Lines.Clear();
			facebook.FacebookTakeScreenshot();
			p.Wait(0.1f);
			Assert.True(p.Printed("[Facebook] API me/photos POST") && p.Printed("image="));
			// The post's message is the URL-escaped AppDescription text of the current language.
			Assert.True(p.Printed("message=" + Uri.EscapeDataString(Localization.Get("AppDescription"))));
		}
	}

	static MovementController Mover()
	{
		// bStop is cleared so the controller moves on each frame.
		MovementController mover = new GameObject("Mover").AddComponent<MovementController>();
		mover.bStop = false;
		return mover;
	}

	/// <summary>
	/// Runs one engine frame and returns how far the mover went in it.
	/// </summary>
	static float Step(MovementController mover)
	{
		Vector3 before = mover.transform.position;
		Engine.Frame();
		return Vector3.Distance(before, mover.transform.position);
	}

	[Fact]
	public void MovesToATargetAcceleratingAndBrakingThenCallsBack()
	{
		using (new Play())
		{
			MovementController mover = Mover();
			mover.fMaxSpeed = 2f;
			mover.SetTarget(new Vector3(40f, 0f, 0f));
			mover.bMoveToTarget = true;
			int arrived = 0;
			mover.SetCallback(() => arrived++);
			// From rest, the first frame moves fAccelation × Time.fixedDeltaTime.
			Assert.Equal(mover.fAccelation * Time.fixedDeltaTime, Step(mover), 4);
			float top = 0f, before = 0f, last = 0f;
			// Runs at most 200 frames; before keeps the move prior to the last one.
			for (int i = 0; i < 200 && arrived == 0; i++)
			{
				before = last;
				last = Step(mover);
				top = Math.Max(top, last);
			}
			Assert.Equal(1, arrived);
			// Speed grows to fMaxSpeed, 2, and no further.
			Assert.Equal(2f, top, 4);
			// It brakes: the last move before arriving is slower than the top speed.
			Assert.True(before < 1f);
			Assert.True(Vector3.Distance(mover.transform.position, new Vector3(40f, 0f, 0f)) <= 1f);
			Engine.Run(1f);
			Assert.Equal(1, arrived);
		}
	}

	[Fact]
	public void MovesInADirectionAndFollowsAMovingObject()
	{
		using (new Play())
		{
			MovementController mover = Mover();
			mover.fMaxSpeed = 0.5f;
			mover.transform.position = new Vector3(5f, 0f, 0f);
			// x staying at 5 shows this point is taken from the mover's position: (5,10,0) −
			// (5,0,0) leaves only y.
			mover.SetDirection(new Vector3(5f, 10f, 0f));
			mover.bMoveToDirection = true;
			Engine.Run(1f);
			Assert.Equal(5f, mover.transform.position.x, 4);
			// After a second at full speed, each frame moves fMaxSpeed, 0.5.
			Assert.Equal(0.5f, Step(mover), 4);
			mover.bMoveToDirection = false;

			GameObject leader = new GameObject("Leader");
			mover.SetTarget(leader);
			mover.bFollowTarget = mover.bMoveToTarget = true;
			for (int i = 0; i < 50; i++)
			{
				// The leader moves 0.2 to the left each frame while the mover chases it.
				leader.transform.position = new Vector3(-0.2f * i, 30f, 0f);
				Engine.Frame();
			}
			Engine.Run(3f);
			Assert.True(Vector3.Distance(mover.transform.position, leader.transform.position) <= 1f);
			Assert.True(mover.bMoveToTarget);
		}
	}

	[Fact]
	public void TurnsTowardItsMotionOrTheLookAtObject()
	{
		using (new Play())
		{
			MovementController turner = Mover();
			turner.SetTarget(new Vector3(20f, 0f, 0f));
			turner.bMoveToTarget = turner.bRotatetoDirection = true;
			int arrived = 0;
			turner.SetCallback(() => arrived++);
			Engine.Run(3f);
			Assert.Equal(1, arrived);
			Assert.True(Vector3.Distance(turner.transform.position, new Vector3(20f, 0f, 0f)) <= 1f);

			MovementController mover = Mover();
			mover.fRotateionSpeed = 10f;
			// The mover barely moves but turns fast, so within two seconds it faces the direction.
			mover.fMaxSpeed = 0.01f;
			mover.SetDirection(new Vector3(1f, 0f, 0f));
			mover.bMoveToDirection = mover.bRotatetoDirection = true;
			Engine.Run(2f);
			// It faces with its local down axis: rotation × down equals the direction.
			Assert.True(Vector3.Distance(mover.transform.rotation * Vector3.down, new Vector3(1f, 0f, 0f)) < 0.01f);

			GameObject look = new GameObject("Look");
			look.transform.position = mover.transform.position + new Vector3(-3f, 4f, 0f);
			mover.bMoveToDirection = false;
			mover.objLookAtTarget = look;
			mover.bLookAtTarget = true;
			Engine.Run(2f);
			// The look target is (−3, 4, 0) away, length 5, so the down axis must point along
			// (−0.6, 0.8, 0).
			Assert.True(Vector3.Distance(mover.transform.rotation * Vector3.down, new Vector3(-0.6f, 0.8f, 0f)) < 0.01f);
		}
	}
}
