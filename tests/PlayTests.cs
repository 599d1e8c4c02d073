// The stage and level lists, playing a level, the end dialogs and the hints, each
// run as the player runs the game: taps and the back key through the Play helper.
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	/// <summary>
	/// Grid children are named by number: 5000 plus the stage, 6000 plus the level.
	/// </summary>
	const string Stages = "/UI Root/Camera/ChooseStageScreen/Scrollview/Grid/";
	const string Levels = "/UI Root/Camera/ChooseLevelScreen/Scrollview/Grid/";

	/// <summary>
	/// Types the answer, taps Next and waits for the coins to land and the letters of what follows.
	/// </summary>
	static void Solve(Play p, string answer)
	{
		p.TypeAnswer(answer);
		p.Click("NextButton");
		p.Wait(2f);
	}

	/// <summary>
	/// The name of the texture shown by the UITexture at or under path, null when none is shown.
	/// </summary>
	static string Image(string path)
	{
		GameObject go = Play.Find(path);
		Texture texture = go == null ? null : go.GetComponentInChildren<UITexture>().mainTexture;
		return texture == null ? null : texture.name;
	}

	/// <summary>
	/// The names of the answer slots on one line (TableAnswer1 to 3), the shown or the hidden ones.
	/// </summary>
	static string Slots(int line, bool shown = true)
	{
		// Takes the slot children of one TableAnswer line whose own active flag equals shown and
		// joins their names with spaces. A line with none gives "".
		return string.Join(" ", Play.Find("/UI Root/Camera/PlayScreen/Answer/TableAnswer" + line).transform.Cast<Transform>()
			.Where(t => t.gameObject.activeSelf == shown).Select(t => t.name));
	}

	[Fact]
	public void StageListShowsProgressAndOpensStageTwoAtTwoSolvedLevels()
	{
		using (Play p = new Play())
		{
			p.OpenLevel(1, 1);
			Solve(p, "SOL");
			// One Back leaves the next level for the level list; the second reaches the stage
			// list.
			p.Back();
			p.Back();
			Assert.Equal(Localization.Get("Stage") + " 1", Play.Text(Stages + "5001/Title"));
			Assert.Equal("1/3", Play.Text(Stages + "5001/ProgressText"));
			// Stage 2 stays locked until 2 levels are solved. With 1 solved, its text is the
			// LockedUntil format filled with 2.
			Assert.Equal(string.Format(Localization.Get("LockedUntil"), 2), Play.Text(Stages + "5002/ProgressText"));
			// Click reports false: the locked stage's button does not respond.
			Assert.False(p.Click("5002"));
			p.Click("5001");
			p.Click("6002");
			p.Wait(2f);
			Solve(p, "GATO");
			p.Back();
			p.Back();
			Assert.Equal("2/3", Play.Text(Stages + "5001/ProgressText"));
			Assert.Equal("0/3", Play.Text(Stages + "5002/ProgressText"));
			p.Click("5002");
			Assert.True(Play.IsOpen("ChooseLevelScreen"));
			Assert.Equal("helicoptero1", Image(Levels + "6001"));
		}
	}

	[Fact]
	public void LevelListShowsFirstImagesAndTicksAndPlaysTheTappedLevel()
	{
		using (Play p = new Play())
		{
			p.OpenLevel(1, 1);
			Solve(p, "SOL");
			p.Back();
			Assert.Equal(new[] { "sol1", "gato1", "perro1" }, new[] { 1, 2, 3 }.Select(l => Image(Levels + (6000 + l))));
			Assert.Equal(new[] { true, false, false }, new[] { 1, 2, 3 }
				.Select(l => Play.Find(Levels + (6000 + l)).GetComponent<MyLevelButtonManager>().checkImage.enabled));
			p.Click("6003");
			Assert.True(Play.IsOpen("PlayScreen"));
			// Levels can be played out of order: level 3 opens though level 2 is unsolved.
			Assert.Equal("PERRO CALIENTE", Play.Question.answerInString);
		}
	}

	[Fact]
	public void PlayShowsImagesAndTapsFillAndEmptySlotsUntilTheRightAnswer()
	{
		using (Play p = new Play())
		{
			p.OpenLevel(1, 2); // GATO, options OTMGRAEI
			Assert.Equal(new[] { "gato1", "gato2", null, null, null },
				Enumerable.Range(1, 5).Select(i => Image("/UI Root/Camera/PlayScreen/QuestionImagesFrame/image" + i)));
			Assert.Equal("1000 1001 1002 1003", Slots(1));
			// Option names are 2000 plus the letter's index in OTMGRAEI, so 2003 is G and 2005 is
			// A. Each tap fills the first empty slot.
			p.Click("2003");
			p.Click("2005");
			Assert.Equal(new[] { "G", "A", "", "" }, Play.Question.optionsInAnswer_Texts);
			// Tapping a placed option again empties its slot and frees the option, leaving A in
			// slot two.
			p.Click("2003");
			Assert.Equal(new[] { "", "A", "", "" }, Play.Question.optionsInAnswer_Texts);
			Assert.True(Play.Find("2003").GetComponent<MyOptionButton>().isNONSELECTED());
			Assert.True(p.Printed("Sound: SoundLetterRemove"));
			// Typing fills from the first empty slot: G goes to slot one, T and O to three and
			// four, spelling GATO.
			p.TypeAnswer("GTO");
			Assert.True(Play.IsOpen("EndLevelDialogBox"));
		}
	}

	[Fact]
	public void FullWrongAnswerBlinksSoundsAndIsNotAccepted()
	{
		using (Play p = new Play())
		{
			p.OpenLevel(1, 1); // SOL, options RLUOESTA
			int coins = Play.Coins;
			// S, L and O are options 2005, 2001 and 2003. A full but wrong answer plays the sound
			// once and sets each of them blinking.
			p.TypeAnswer("SLO");
			Assert.Single(p.Lines, "Sound: SoundWrongAnswer");
			Assert.All(new[] { "2005", "2001", "2003" }, o => Assert.NotNull(Play.Find(o).GetComponent<TweenAlpha>()));
			Assert.False(Play.IsOpen("EndLevelDialogBox"));
			Assert.Equal(coins, Play.Coins);
			p.Click("2006"); // no slot left for T
			// With every slot full, tapping another option also counts as wrong.
			Assert.Equal(2, p.Lines.Count(l => l == "Sound: SoundWrongAnswer"));
			// Tapping L and O again empties slots two and three, so typing O then L gives SOL.
			p.Click("2001");
			p.Click("2003");
			p.TypeAnswer("OL");
			Assert.True(Play.IsOpen("EndLevelDialogBox"));
		}
	}

	[Fact]
	public void AnswerSlotsWrapWordsInLinesOfTenAndSplitLongerWords()
	{
		using (Play p = new Play())
		{
			p.OpenLevel(1, 1);
			Solve(p, "SOL");
			Solve(p, "GATO");
			Assert.Equal("PERRO CALIENTE", Play.Question.answerInString);
			// PERRO takes slots 1000 to 1004. Slot 1005, the space, is hidden, and CALIENTE goes
			// on the second line.
			Assert.Equal("1000 1001 1002 1003 1004", Slots(1));
			Assert.Equal("1006 1007 1008 1009 1010 1011 1012 1013", Slots(2));
			Assert.Equal("1005", Slots(1, false) + Slots(2, false));
			// Options in play have a positive x scale; this answer has 16 of them.
			Assert.Equal(16, Play.Find("GridOptions").transform.Cast<Transform>().Count(t => t.localScale.x > 0));
			p.Back();
			p.Back();
			p.Click("5002");
			p.Click("6001");
			p.Wait(2f);
			Assert.Equal("HELICOPTERO", Play.Question.answerInString);
			// HELICOPTERO has 11 letters: ten fill line one, 1010 wraps to line two, and line
			// three stays empty.
			Assert.Equal(10, Slots(1).Split(' ').Length);
			Assert.Equal("1010", Slots(2));
			Assert.Equal("", Slots(3));
		}
	}

	[Fact]
	public void EndOfLevelPaysOnceAnimatesTheCoinsAndGoesOn()
	{
		using (Play p = new Play())
		{
			p.OpenLevel(1, 1);
			int coins = Play.Coins;
			p.TypeAnswer("SOL");
			Assert.Equal("SOL", Play.Text("/UI Root/Camera/EndLevelDialogBox/LabelAnswer"));
			Assert.Equal("50", Play.Text("/UI Root/Camera/EndLevelDialogBox/LabelCoin"));
			// The 50 coins are saved as the dialog opens, before Next is tapped.
			Assert.Equal(coins + 50, Play.Coins);
			Assert.False(p.Printed("[InMobi] loadInterstitial"));
			p.Click("NextButton");
			p.Wait(2f);
			Assert.Equal(5, p.Lines.Count(l => l == "Sound: SoundCoinDrop"));
			Assert.Equal((coins + 50).ToString(), Play.Text("/UI Root/Camera/TopBar/CoinLabel"));
			Assert.True(p.Printed("[InMobi] loadInterstitial"));
			Assert.Equal(2, Play.Question.level);
			p.Back();
			p.Click("6003");
			p.Wait(2f);
			Solve(p, "PERRO CALIENTE");
			// Solving level 3 while level 2 is still unsolved ends no stage, so the game returns
			// to the level list.
			Assert.True(Play.IsOpen("ChooseLevelScreen"));
			Assert.False(Play.IsOpen("PlayScreen"));
			coins = Play.Coins;
			p.Click("6001");
			p.Wait(2f);
			p.TypeAnswer("SOL");
			Assert.Equal("0", Play.Text("/UI Root/Camera/EndLevelDialogBox/LabelCoin"));
			Assert.Equal(coins, Play.Coins);
		}
	}

	[Fact]
	public void EndOfStagePaysThenOpensStageTwoAndEndOfGameGoesToStart()
	{
		using (Play p = new Play())
		{
			p.OpenLevel(1, 1);
			Solve(p, "SOL");
			Solve(p, "GATO");
			int coins = Play.Coins;
			Solve(p, "PERRO CALIENTE");
			Assert.True(Play.IsOpen("EndStageDialogBox"));
			Assert.Equal("100", Play.Text("/UI Root/Camera/EndStageDialogBox/LabelCoin"));
			Assert.Equal(coins + 150, Play.Coins);
			p.Click("NextButton");
			p.Wait(1.5f);
			// Three level dialogs played five drops each, and the stage dialog played four.
			Assert.Equal(3 * 5 + 4, p.Lines.Count(l => l == "Sound: SoundCoinDrop"));
			Assert.True(Play.IsOpen("ChooseStageScreen"));
			Assert.Equal("0/3", Play.Text(Stages + "5002/ProgressText"));
			p.Click("5002");
			p.Click("6001");
			p.Wait(2f);
			Solve(p, "HELICOPTERO");
			Solve(p, "LUNA");
			Solve(p, "FLOR");
			// This Next follows the last level of the last stage and opens the end-game dialog.
			p.Click("NextButton");
			p.Wait(1.5f);
			Assert.True(Play.IsOpen("EndGameDialogBox"));
			UIEventListener next = Play.Find("NextButton").GetComponent<UIEventListener>();
			// The listener's handler is called directly, so no wait falls between the two taps.
			next.onClick(next.gameObject);
			next.onClick(next.gameObject); // a quick second tap goes no further back
			p.Wait(1f);
			Assert.True(Play.IsOpen("StartScreen"));
			Assert.False(Play.IsOpen("EndGameDialogBox"));
			Assert.False(Play.IsOpen("ExitDialogBox"));
		}
	}

	[Fact]
	public void HintsAskFirstCostCoinsAndTheLampIsRemembered()
	{
		using (Play p = new Play())
		{
			p.OpenLevel(1, 1); // SOL, options RLUOESTA: five letters not in the answer
			int coins = Play.Coins;
			// Cancel costs nothing. OK on the letter hint costs 200 and places S in slot one.
			p.Click("ShowLetterHintButton");
			p.Click("CancelButton");
			Assert.Equal(coins, Play.Coins);
			p.Click("ShowLetterHintButton");
			p.Click("OkButton");
			Assert.Equal(coins - 200, Play.Coins);
			Assert.Equal("S", Play.Question.optionsInAnswer_Texts[0]);
			// Each removal costs 50, so five cost 250, bringing the total to 450. The sixth has
			// nothing left to remove, charges nothing and shows AllOptionsCorrect.
			for (int i = 0; i < 6; i++)
			{
				p.Click("RemoveLetterHintButton");
				p.Click("OkButton");
			}
			Assert.Equal(coins - 450, Play.Coins);
			Assert.Equal(Localization.Get("AllOptionsCorrect"), Play.Text("/UI Root/Camera/MessageDialogBox/UILabelMessage"));
			p.Click("/UI Root/Camera/MessageDialogBox/CloseButton");
			p.Click("SolveHintButton");
			p.Click("OkButton");
			Assert.True(Play.IsOpen("EndLevelDialogBox"));
			Assert.Equal(coins - 700, Play.Coins);
			p.Click("NextButton");
			p.Wait(2f);
			for (int i = 0; i < 4; i++) // GATO, options OTMGRAEI
			{
				p.Click("RemoveLetterHintButton");
				p.Click("OkButton");
			}
			// Four of GATO's eight options are not in it: 4 × 50 = 200, so 900 has been spent in
			// all.
			Assert.Equal(coins - 900, Play.Coins);
			p.Click("ShowLetterHintButton");
			p.Click("OkButton");
			// Fewer coins remain than the letter hint costs, so it is refused and nothing is
			// charged.
			Assert.Equal(Localization.Get("NoCoin"), Play.Text("/UI Root/Camera/MessageDialogBox/UILabelMessage"));
			p.Click("/UI Root/Camera/MessageDialogBox/CloseButton");
			Assert.True(Play.IsOpen("CoinShopDialogBox"));
			Assert.Equal(coins - 900, Play.Coins);
			p.Click("/UI Root/Camera/CoinShopDialogBox/CloseButton");
			p.Click("HintsButton");
			Assert.Null(Play.Find("SolveHintButton"));
			// A later launch on the same data folder starts with the hint buttons hidden, as they
			// were left.
			using (Play again = new Play(dataPath: p.DataPath))
			{
				again.OpenLevel(1, 1);
				Assert.Null(Play.Find("ShowLetterHintButton"));
				again.Click("HintsButton");
				Assert.NotNull(Play.Find("ShowLetterHintButton"));
			}
		}
	}

	[Fact]
	public void HintLettersAndASolveLastWhenTheLevelIsPlayedAgain()
	{
		int coins;
		using (Play p = new Play())
		{
			p.OpenLevel(1, 3); // PERRO CALIENTE, options ERCTPAEUILRONEBS
			p.Click("RemoveLetterHintButton");
			p.Click("OkButton");
			p.Back();
			p.Click("6003");
			p.Wait(2f);
			p.Click("ShowLetterHintButton");
			p.Click("OkButton");
			p.Back();
			p.Click("6002"); // GATO: its second removed letter, option 2004, shrinks
			p.Wait(2f);
			for (int i = 0; i < 2; i++)
			{
				p.Click("RemoveLetterHintButton");
				p.Click("OkButton");
			}
			p.Back();
			p.Click("6003");
			p.Wait(2f);
			// Both visits' hints to level 3 are restored. P, option 2004 (index 4 of
			// ERCTPAEUILRONEBS), is placed and disabled; U, option 2007, stays removed; and the
			// options still number optionsLength.
			Assert.Equal("P", Play.Question.optionsInAnswer_Texts[0]);
			Assert.Equal(Play.Question.optionsLength, Play.Question.options_texts.Count);
			// GATO shrank its own 2004, R. Level 3's 2004 keeps its scale, so one level's hints do
			// not reach another.
			Assert.NotEqual(Vector3.zero, Play.Find("2004").transform.localScale);
			Assert.Equal(MyOptionStatesEnum.HINT_SHOW_LETTER, Play.Find("2004").GetComponent<MyOptionButton>().state);
			Assert.False(Play.Find("2004").GetComponent<UIButton>().isEnabled);
			Assert.Equal(MyOptionStatesEnum.HINT_REMOVE_LETTER, Play.Find("2007").GetComponent<MyOptionButton>().state);
			p.Click("SolveHintButton");
			p.Click("OkButton");
			coins = Play.Coins;
			// The solve hint is paid for, but the end dialog is not yet open when this launch is
			// left.
			Assert.False(Play.IsOpen("EndLevelDialogBox"));
			using (Play again = new Play(dataPath: p.DataPath))
			{
				// The next launch on the same folder finishes the pending solve when level 3
				// opens: the end dialog appears and its 50 coins are paid.
				again.OpenLevel(1, 3);
				again.Wait(3f);
				Assert.True(Play.IsOpen("EndLevelDialogBox"));
				Assert.Equal(coins + 50, Play.Coins);
			}
		}
	}
}
