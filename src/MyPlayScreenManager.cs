using UnityEngine;
using System.Collections;

public class MyPlayScreenManager : MonoBehaviour
{
	/// <summary>
	/// it is only the left top big label
	/// </summary>
	public UILabel CoinLabel;
	public UILabel CategoryLabel;
	public UILabel LevelLabel;
	
	/// <summary>
	/// hint button in the top bar, is the lamp!
	/// </summary>
	public GameObject HintsButton;
	public GameObject SolveHintButton;
	public GameObject ShowLetterHintButton;
	public GameObject RemoveLetterHintButton;
	public GameObject ShareHintButton;
	
	public GameObject QuestionImagesFrame;
	public GameObject image1;
	public GameObject image2;
	public GameObject image3;
	public GameObject image4;
	public GameObject image5;
	public UIGrid imagesGrid;
	
	public GameObject HintDialogBox;
	public GameObject MessageDialogBox;
	public GameObject EndLevelDialogBox;
	public GameObject EndStageDialogBox;
	public GameObject EndCategoryDialogBox;
	public GameObject EndGameDialogBox;
	public GameObject btn_answer_back;
	
	public GameObject[] OptionButtons = new GameObject[NumberOfOptions];
	public GameObject[] OptionBacks = new GameObject[NumberOfOptions];
	
	public MyQuestionManager QuestionManager;
	
	private const int NumberOfOptions = 18;
	
	private string pathAnswer = "/UI Root/Camera/PlayScreen/Answer/TableAnswer";
	private string pathAnswer1 = "/UI Root/Camera/PlayScreen/Answer/TableAnswer1";
	private string pathAnswer2 = "/UI Root/Camera/PlayScreen/Answer/TableAnswer2";
	private string pathAnswer3 = "/UI Root/Camera/PlayScreen/Answer/TableAnswer3";
	private string pathOptions = "/UI Root/Camera/PlayScreen/BottomBar/Options/GridOptions";
	private string pathOptionsBack = "/UI Root/Camera/PlayScreen/BottomBar/Options/GridOptionsBack";
	private float moveSpeed = 0.15f;
	private float plusAlfaWaitTime = 0.02f;
	private static int numberOfLetterPerLine = 10;
	private bool clickDisabled = false;	
	
	#region Mono Methods
	void Awake()
	{
		Debug.Log("MyPlayScreenManager Awake");
		UIEventListener.Get(HintsButton).onClick = HintsButtonOnClick;
		
		UIEventListener.Get(SolveHintButton).onClick = SolveHintButtonOnClick;
		UIEventListener.Get(ShowLetterHintButton).onClick = ShowLetterHintButtonOnClick;
		UIEventListener.Get(RemoveLetterHintButton).onClick = RemoveLetterHintButtonOnClick;
		UIEventListener.Get(ShareHintButton).onClick = ShareHintButtonOnClick;
		
		for(int i=0;i<NumberOfOptions;i++)
		{
			UIEventListener.Get(OptionButtons[i]).onClick = optionOnClick;
		}
	}
		
	void Start()
	{
		ShowOrHideHintButtons();
	}
		
	void OnEnable()
	{
		RefreshCoinText();
		
		StartQuestion();
	}
	#endregion
	
	private void StartQuestion()
	{
		clickDisabled = true;
		
		int category = MyPlayerPrefsManager.loadCategoryToPlay();
		int stage = MyPlayerPrefsManager.loadStageToPlay();
		int level = MyPlayerPrefsManager.loadLevelToPlay();
		
		RefreshCategoryText();
		RefreshLevelText();
		
		MyDatabaseManager.SaveLastPlayLevelToDB(category, stage, level);
		
		QuestionManager.loadQuestion(category, stage, level);
		
		showQuestion();
		ShowQuestionAnimation();
		
		StartCoroutine(SerialTasks());
	}
	
	IEnumerator SerialTasks()
	{
		yield return StartCoroutine(destroyAnswerFrame());
		
		yield return StartCoroutine(createAnswerFrame());
		
		StartCoroutine(resetOptionsAndApplyStoredStates());
	}
	
	#region Question
	private void ShowQuestionAnimation()
	{
		TweenScale tweenScale = TweenScale.Begin(QuestionImagesFrame, 0, new Vector3(0, 0, 0));
		tweenScale.Play(true);

		tweenScale = TweenScale.Begin(QuestionImagesFrame, 0.5f, new Vector3(1, 1, 1));
		tweenScale.method = UITweener.Method.BounceIn;
		tweenScale.delay = 0f;
		tweenScale.Play(true);
	}
	#endregion
	
	#region Options	
	private void optionOnClick(GameObject receivedObj)
	{
		if(clickDisabled)
		{
			return;
		}
		
		optionsOnClick_start(receivedObj);
	}
	
	private void optionsOnClick_start(GameObject receivedObj)
	{		
		MyOptionButton receivedButton = receivedObj.GetComponentInChildren<MyOptionButton>();
									
		if(receivedButton.isSELECTED())
		{
			for(int i=0;i<QuestionManager.answerLength;i++)
			{
				if(QuestionManager.optionsInAnswer_IDs[i] == int.Parse(receivedButton.id))
				{
					QuestionManager.optionsInAnswer_IDs[i] = -1;
					QuestionManager.optionsInAnswer_Texts[i] = string.Empty;
					
					int optionIndex = int.Parse(receivedButton.id) - MyGameConstants.PREFIX_OPTION_ID;
					
					QuestionManager.options_answer_ids[optionIndex] = -1;
					QuestionManager.options_states[optionIndex] = MyOptionStatesEnum.NONSELECTED;	

					receivedButton.destinationWhenMove = (optionIndex+MyGameConstants.PREFIX_OPTION_BACK_ID).ToString();
					receivedButton.state = MyOptionStatesEnum.NONSELECTED;
					receivedButton.Move(moveSpeed);
					
					GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundLetterRemove();					
					
					return;
				}
			}
		}
		else if(receivedButton.isNONSELECTED())
		{
			for(int i=0;i<QuestionManager.answerLength;i++)
			{
				if(QuestionManager.optionsInAnswer_IDs[i] == -1)
				{
					QuestionManager.optionsInAnswer_IDs[i] = int.Parse(receivedButton.id);
					QuestionManager.optionsInAnswer_Texts[i] = receivedButton.text;
					
					int optionIndex = int.Parse(receivedButton.id) - MyGameConstants.PREFIX_OPTION_ID;
					
					QuestionManager.options_answer_ids[optionIndex] = MyGameConstants.PREFIX_ANSWER_ID + i;
					QuestionManager.options_states[optionIndex] = MyOptionStatesEnum.SELECTED;	
					
					receivedButton.destinationWhenMove = (MyGameConstants.PREFIX_ANSWER_ID+i).ToString();
					receivedButton.state = MyOptionStatesEnum.SELECTED;
					receivedButton.Move(moveSpeed);
					
					GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundLetterAdd();
					
					VerifyAnswer();
					
					return;
				}						
			}
			
			showIncorrectAnimation(moveSpeed);
		}
	}
	
	private void showIncorrectAnimation(float moveSpeed)
	{
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundWrongAnswer();
		
		for(int i=0;i<QuestionManager.answerLength;i++)
		{
			GameObject so = GameObject.Find(pathOptions + "/" + QuestionManager.optionsInAnswer_IDs[i]);
			StartCoroutine(blink(so, moveSpeed));			
		}		
	}
	
	private IEnumerator blink(GameObject go, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		for(int i=0;i<3;i++)
		{
			TweenAlpha animTween = TweenAlpha.Begin(go, 0.01f, 0f);
			animTween.style = UITweener.Style.Once;
			animTween.Play(true);
			
			yield return new WaitForSeconds(0.05f);
			
			animTween = TweenAlpha.Begin(go, 0.01f, 1f);
			animTween.style = UITweener.Style.Once;
			animTween.Play(true);
			
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	private IEnumerator resetOptionsAndApplyStoredStates()
	{
		#region Reset Options & Hints
		for(int i=0;i<NumberOfOptions;i++)
		{
			if(i < QuestionManager.optionsLength)
			{
				OptionBacks[i].name = (MyGameConstants.PREFIX_OPTION_BACK_ID+i).ToString();
				TweenScale.Begin(OptionBacks[i], 0, new Vector3(1, 1, 1));
				
				OptionButtons[i].name = (MyGameConstants.PREFIX_OPTION_ID+i).ToString();
				TweenTransform.Begin(OptionButtons[i], 0, OptionBacks[i].transform);
				
				UILabel buttonLabel = OptionButtons[i].GetComponentInChildren<UILabel>();
				buttonLabel.text = QuestionManager.optionsInString.Substring(i,1);
				
				MyOptionButton receivedButton = OptionButtons[i].GetComponentInChildren<MyOptionButton>();
				receivedButton.reset();
				receivedButton.id = OptionButtons[i].name;
				receivedButton.text = buttonLabel.text;
				receivedButton.state = MyOptionStatesEnum.NONSELECTED;
			}
			else
			{
				TweenScale.Begin(OptionButtons[i], 0, new Vector3(0, 0, 0));
				TweenScale.Begin(OptionBacks[i], 0, new Vector3(0, 0, 0));
			}
		}
		
		GameObject gridOptions = GameObject.Find(pathOptions);
		GameObject gridOptionsBack = GameObject.Find(pathOptionsBack);
		
		gridOptions.GetComponent<UIGrid>().maxPerLine = (int)Mathf.Ceil(QuestionManager.optionsLength/2f);
		gridOptions.GetComponent<UIGrid>().Reposition();
		
		gridOptionsBack.GetComponent<UIGrid>().maxPerLine = (int)Mathf.Ceil(QuestionManager.optionsLength/2f);
		gridOptionsBack.GetComponent<UIGrid>().Reposition();
		
		for(int i=0; i<QuestionManager.optionsLength; i++)
		{
			MyOptionButton receivedButton = OptionButtons[i].GetComponentInChildren<MyOptionButton>();
			
			if(QuestionManager.options_states[i] == MyOptionStatesEnum.HINT_SHOW_LETTER)
			{
				receivedButton.state = MyOptionStatesEnum.HINT_SHOW_LETTER;
				receivedButton.destinationWhenMove = QuestionManager.options_answer_ids[i].ToString();
				receivedButton.Move(moveSpeed/2);
				yield return new WaitForSeconds((moveSpeed/3) + plusAlfaWaitTime);
				
				QuestionManager.optionsInAnswer_IDs[QuestionManager.options_answer_ids[i] - MyGameConstants.PREFIX_ANSWER_ID] = int.Parse(receivedButton.name);
				QuestionManager.optionsInAnswer_Texts[QuestionManager.options_answer_ids[i] - MyGameConstants.PREFIX_ANSWER_ID] = receivedButton.text;
			}
			else if(QuestionManager.options_states[i] == MyOptionStatesEnum.HINT_REMOVE_LETTER)
			{
				receivedButton.state = MyOptionStatesEnum.HINT_REMOVE_LETTER;
				yield return new WaitForSeconds((moveSpeed/3) + plusAlfaWaitTime);
			}
			else if(QuestionManager.options_states[i] == MyOptionStatesEnum.NONSELECTED)
			{
				receivedButton.state = MyOptionStatesEnum.NONSELECTED;
				receivedButton.Popup(moveSpeed/3, 0f);
				yield return new WaitForSeconds((moveSpeed/3) + plusAlfaWaitTime);
			}
		}
		#endregion
		
		clickDisabled = false;
		
		VerifyAnswer();
		
		if(QuestionManager.SolvedQuestion)
		{
			StartCoroutine(startExecuteHintSolveQuestion());
		}
	}
	#endregion
	
	#region Answer
	private IEnumerator destroyAnswerFrame()
	{
		GameObject gridAnswer;
				
		#region Destroy Answer
		gridAnswer = GameObject.Find(pathAnswer1);
		if(gridAnswer)
		{
			foreach (Transform child in gridAnswer.transform)
			{
				GameObject.Destroy(child.gameObject);
			}	
		}

		gridAnswer = GameObject.Find(pathAnswer2);
		if(gridAnswer)
		{
			foreach (Transform child in gridAnswer.transform)
			{
				GameObject.Destroy(child.gameObject);
			}	
		}
		
		gridAnswer = GameObject.Find(pathAnswer3);
		if(gridAnswer)
		{
			foreach (Transform child in gridAnswer.transform)
			{
				GameObject.Destroy(child.gameObject);
			}	
		}
		#endregion
		
		yield return null;
	}
		
	private IEnumerator createAnswerFrame()
	{
		Vector3 answerButtonScale = new Vector3(0.7f, 0.7f, 1);
		Vector3 answerButtonSpaceScale = new Vector3(0.3f, 0.3f, 1);
		Vector3 answerButtonSpaceAtEndOfLineScale = new Vector3(0f, 0f, 1);
		
		#region Create Answer
        string[] words = QuestionManager.answerInString.Split(' ');
		
		int numberOfShownLetters = 0;
		
		bool addSpace = false;
		bool newLine = false;
		
		int id_temp = 0;
		
		int gridNumber = 1;
		
		GameObject tableAnswer = GameObject.Find(pathAnswer + gridNumber);
		
    	for (int i=0;i<words.Length;i++){
			int numberOfLettersOfWord = words[i].Length;
			
			if(numberOfLettersOfWord > numberOfLetterPerLine)
			{
				if(addSpace)
				{
					if(newLine)
					{
						GameObject newButton = NGUITools.AddChild(tableAnswer, btn_answer_back);
						newButton.name = (MyGameConstants.PREFIX_ANSWER_ID+id_temp).ToString();
						newButton.transform.localScale = answerButtonSpaceAtEndOfLineScale;
						newButton.SetActive(false);
						id_temp++;
						newLine = false;
					}
					else
					{
						GameObject newButton = NGUITools.AddChild(tableAnswer, btn_answer_back);
						newButton.transform.localScale = answerButtonSpaceScale;
						newButton.name = (MyGameConstants.PREFIX_ANSWER_ID+id_temp).ToString();
						newButton.SetActive(false);
						id_temp++;
					}
				}
				
				for(int w=0;w<numberOfLettersOfWord;w++)
				{
					if(numberOfLetterPerLine - numberOfShownLetters == 0)
					{
						tableAnswer.GetComponent<UITable>().Reposition();
						
						gridNumber++;
						tableAnswer = GameObject.Find(pathAnswer + gridNumber);
						numberOfShownLetters = 0;
					}
					
					GameObject newButton = NGUITools.AddChild(tableAnswer, btn_answer_back);
					newButton.name = (MyGameConstants.PREFIX_ANSWER_ID+id_temp).ToString();
					newButton.transform.localScale = answerButtonScale;
					id_temp++;
					numberOfShownLetters++;
				}
				
				addSpace = true;	
			}
			else
			{
				if(numberOfLetterPerLine - numberOfShownLetters >= numberOfLettersOfWord)
				{
					numberOfShownLetters += numberOfLettersOfWord+1;
					
					if(addSpace)
					{
						if(newLine)
						{
							GameObject newButton = NGUITools.AddChild(tableAnswer, btn_answer_back);
							newButton.name = (MyGameConstants.PREFIX_ANSWER_ID+id_temp).ToString();
							newButton.transform.localScale = answerButtonSpaceAtEndOfLineScale;
							newButton.SetActive(false);
							id_temp++;
							newLine = false;
						}
						else
						{
							GameObject newButton = NGUITools.AddChild(tableAnswer, btn_answer_back);
							newButton.name = (MyGameConstants.PREFIX_ANSWER_ID+id_temp).ToString();
							newButton.transform.localScale = answerButtonSpaceScale;
							newButton.SetActive(false);
							id_temp++;
						}
					}
					
					for(int w=0;w<numberOfLettersOfWord;w++)
					{
						GameObject newButton = NGUITools.AddChild(tableAnswer, btn_answer_back);
						newButton.name = (MyGameConstants.PREFIX_ANSWER_ID+id_temp).ToString();
						newButton.transform.localScale = answerButtonScale;
						id_temp++;
					}
					
					addSpace = true;
				}
				else
				{
					tableAnswer.GetComponent<UITable>().Reposition();
					
					gridNumber++;
					tableAnswer = GameObject.Find(pathAnswer + gridNumber);
					numberOfShownLetters = 0;
					newLine = true;
					i--;
				}
			}
		}
		
		tableAnswer.GetComponent<UITable>().Reposition();
		#endregion
		
		yield return null;
	}
	#endregion
		
	private void showQuestion()
	{				
		string texturesPath = "Textures/";
		
		#region Image1
		string path1 = texturesPath + QuestionManager.image1.Replace(".png", string.Empty);

		image1.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load(path1);
		#endregion
		
		#region Image2
		image2.SetActive(false);
		image3.SetActive(false);
		image4.SetActive(false);
		image5.SetActive(false);
		
		string path2 = texturesPath + QuestionManager.image2.Replace(".png", string.Empty);
		string path3 = texturesPath + QuestionManager.image3.Replace(".png", string.Empty);
		string path4 = texturesPath + QuestionManager.image4.Replace(".png", string.Empty);
		string path5 = texturesPath + QuestionManager.image5.Replace(".png", string.Empty);
				
		if(!path2.Equals(texturesPath))
		{
			image2.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load(path2);
			image2.SetActive(true);
			
			#region Image3
			if(!path3.Equals(texturesPath))
			{		
				image3.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load(path3);
				image3.SetActive(true);
				
				#region Image4
				if(!path4.Equals(texturesPath))
				{
					image4.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load(path4);
					image4.SetActive(true);
					
					#region Image5
					if(!path5.Equals(texturesPath))
					{
						image5.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load(path5);
						image5.SetActive(true);
					}
					#endregion
				}
				#endregion
			}
			#endregion
		}
		#endregion
		
		imagesGrid.Reposition();
	}
	
	#region Hints
	private void executeHintShowLetter(bool execute)
	{
		if(!execute)
		{
			return;
		}
		
		if(clickDisabled)
		{
			return;
		}
		
		int coins = MyPlayerPrefsManager.loadCoin();
		
		if(coins >= MyGameConstants.COIN_HINT_SHOW_LETTER)
		{
			bool executed = executeHintShowLetter_start();
			
			if(executed)
			{
				MyPlayerPrefsManager.saveCoin(coins-MyGameConstants.COIN_HINT_SHOW_LETTER);
				RefreshCoinText();
				
				QuestionManager.saveOptionsState();			
				
				VerifyAnswer();
			}
		}
		else
		{
			MyMessageDialogBoxManager dialog = MessageDialogBox.GetComponent<MyMessageDialogBoxManager>();
			dialog.MessageText = Localization.Get("NoCoin");
			dialog.dialogBoxDelegate = new MyMessageDialogBoxManager.DialogBoxResultDelegate(ShowCoinShop);
			GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenDialogBox(MyScreensEnum.MessageDialogBox);
		}
	}
	
	private bool executeHintShowLetter_start()
	{
		bool allSelected = QuestionManager.verifySelectedAllOptions();
		
		if(allSelected)
		{		
			for(int i=0;i<QuestionManager.answerLength;i++)
			{
				if(!QuestionManager.optionsInAnswer_Texts[i].Equals(" ") && !QuestionManager.optionsInAnswer_Texts[i].Equals(QuestionManager.answerInString.Substring(i,1)))
				{
					GameObject go = GameObject.Find(pathOptions + "/" + QuestionManager.optionsInAnswer_IDs[i]);
					optionsOnClick_start(go);
					break;
				}
			}
		}
		
		int randomAnswerIndex = -1;
		
		for(int i=0;i<QuestionManager.answerLength;i++)
		{
			if(QuestionManager.optionsInAnswer_Texts[i].Equals(string.Empty))
			{
				randomAnswerIndex = i;
				break;
			}
		}
		
		string randomText = QuestionManager.answerInString.Substring(randomAnswerIndex, 1);
		
		for(int i=0;i<QuestionManager.optionsLength;i++)
		{	
			if(QuestionManager.options_texts[i].Equals(randomText))
			{
				if(QuestionManager.options_states[i] == MyOptionStatesEnum.NONSELECTED)
				{
					GameObject selectedButtonObject = GameObject.Find(pathOptions + "/" + (MyGameConstants.PREFIX_OPTION_ID+i).ToString());
					MyOptionButton selectedButton = selectedButtonObject.GetComponentInChildren<MyOptionButton>();
							
					QuestionManager.optionsInAnswer_IDs[randomAnswerIndex] = int.Parse(selectedButton.id);
					QuestionManager.optionsInAnswer_Texts[randomAnswerIndex] = selectedButton.text;
					
					QuestionManager.options_states[i] = MyOptionStatesEnum.HINT_SHOW_LETTER;
					QuestionManager.options_answer_ids[i] = MyGameConstants.PREFIX_ANSWER_ID + randomAnswerIndex;
										
					selectedButton.destinationWhenMove = (MyGameConstants.PREFIX_ANSWER_ID+randomAnswerIndex).ToString();
					selectedButton.Move(moveSpeed);
					selectedButton.state = MyOptionStatesEnum.HINT_SHOW_LETTER;

					GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundShowLetterHint();
					
					return true;
				}
				else if(QuestionManager.options_states[i] == MyOptionStatesEnum.SELECTED)
				{
					GameObject selectedButtonObject = GameObject.Find(pathOptions + "/" + (MyGameConstants.PREFIX_OPTION_ID+i).ToString());
					MyOptionButton selectedButton = selectedButtonObject.GetComponentInChildren<MyOptionButton>();
					
					int answerPosition = (int.Parse(selectedButton.destinationWhenMove) - MyGameConstants.PREFIX_ANSWER_ID);
					QuestionManager.optionsInAnswer_IDs[answerPosition] = -1;
					QuestionManager.optionsInAnswer_Texts[answerPosition] = string.Empty;
					
					QuestionManager.options_states[i] = MyOptionStatesEnum.HINT_SHOW_LETTER;	
					
					QuestionManager.options_answer_ids[i] = MyGameConstants.PREFIX_ANSWER_ID + randomAnswerIndex;											
					QuestionManager.optionsInAnswer_IDs[randomAnswerIndex] = int.Parse(selectedButton.id);
					QuestionManager.optionsInAnswer_Texts[randomAnswerIndex] = selectedButton.text;
					
					selectedButton.state = MyOptionStatesEnum.HINT_SHOW_LETTER;
					selectedButton.destinationWhenMove = (MyGameConstants.PREFIX_ANSWER_ID+randomAnswerIndex).ToString();
					selectedButton.Move(moveSpeed);

					GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundShowLetterHint();
						
					return true;
				}
			}
		}
				
		return false;
	}
	
	private void executeHintRemoveLetter(bool execute)
	{
		if(!execute)
		{
			return;
		}
		
		if(clickDisabled)
		{
			return;
		}
		
		int coins = MyPlayerPrefsManager.loadCoin();
		
		if(coins >= MyGameConstants.COIN_HINT_REMOVE_LETTER)
		{
			bool executed = executeHintRemoveLetter_start();
			
			if(executed)
			{
				MyPlayerPrefsManager.saveCoin(coins-MyGameConstants.COIN_HINT_REMOVE_LETTER);
				RefreshCoinText();
				
				QuestionManager.saveOptionsState();
			}
			else
			{
				MyMessageDialogBoxManager dialog = MessageDialogBox.GetComponent<MyMessageDialogBoxManager>();
				dialog.MessageText = Localization.Get("AllOptionsCorrect");
				dialog.dialogBoxDelegate = null;
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenDialogBox(MyScreensEnum.MessageDialogBox);
			}
		}
		else
		{
			MyMessageDialogBoxManager dialog = MessageDialogBox.GetComponent<MyMessageDialogBoxManager>();
			dialog.MessageText = Localization.Get("NoCoin");
			dialog.dialogBoxDelegate = new MyMessageDialogBoxManager.DialogBoxResultDelegate(ShowCoinShop);
			GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenDialogBox(MyScreensEnum.MessageDialogBox);
		}
	}
	
	public bool executeHintRemoveLetter_start()
	{		
		string answerText;
		bool candidate;
		
		for(int i=0; i<QuestionManager.optionsLength; i++)
		{
			candidate = true;
			
			if(QuestionManager.options_states[i] == MyOptionStatesEnum.NONSELECTED || QuestionManager.options_states[i] == MyOptionStatesEnum.SELECTED)
			{								
				for(int j=0; j<QuestionManager.answerLength; j++)
				{
					answerText = QuestionManager.answerInString.Substring(j,1);
					
					if(QuestionManager.options_texts[i].Equals(answerText))
					{
						candidate = false;
						break;
					}
				}	
				
				if(candidate)
				{	
					GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundRemoveLetterHint();
					
					if(QuestionManager.options_states[i] == MyOptionStatesEnum.SELECTED)
					{
						int optionIndex = QuestionManager.options_answer_ids[i] - MyGameConstants.PREFIX_ANSWER_ID;
						QuestionManager.optionsInAnswer_IDs[optionIndex] = -1;
						QuestionManager.optionsInAnswer_Texts[optionIndex] = string.Empty;
					}
					
					QuestionManager.options_states[i] = MyOptionStatesEnum.HINT_REMOVE_LETTER;
					QuestionManager.options_answer_ids[i] = -1;

					GameObject selectedButtonObject = GameObject.Find(pathOptions + "/" + (MyGameConstants.PREFIX_OPTION_ID+i).ToString());
					
					MyOptionButton selectedButton = selectedButtonObject.GetComponentInChildren<MyOptionButton>();
					selectedButton.state = MyOptionStatesEnum.HINT_REMOVE_LETTER;
									
					return true;
				}
			}
		}
		
		return false;
	}
	
	private void executeHintSolveQuestion(bool execute)
	{
		if(!execute)
		{
			return;
		}
		
		if(clickDisabled)
		{
			return;
		}
		
		int coins = MyPlayerPrefsManager.loadCoin();
		
		if(coins >= MyGameConstants.COIN_HINT_SOLVE_QUESTION)
		{	
			MyPlayerPrefsManager.saveCoin(coins-MyGameConstants.COIN_HINT_SOLVE_QUESTION);
			RefreshCoinText();
			
			QuestionManager.saveSolveQuestionHint();
					
			StartCoroutine(startExecuteHintSolveQuestion());
		}
		else
		{
			MyMessageDialogBoxManager dialog = MessageDialogBox.GetComponent<MyMessageDialogBoxManager>();
			dialog.MessageText = Localization.Get("NoCoin");
			dialog.dialogBoxDelegate = new MyMessageDialogBoxManager.DialogBoxResultDelegate(ShowCoinShop);
			GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenDialogBox(MyScreensEnum.MessageDialogBox);
		}
	}
	
	private IEnumerator startExecuteHintSolveQuestion()
	{
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().IsBusyCurrentScreenByScreen = true;
		
		clickDisabled = true;
		
		for(int i=0;i<QuestionManager.answerLength;i++)
		{			
			if(!QuestionManager.optionsInAnswer_Texts[i].Equals(" ") && !QuestionManager.optionsInAnswer_Texts[i].Equals(string.Empty))
			{
				GameObject go = GameObject.Find(pathOptions + "/" + QuestionManager.optionsInAnswer_IDs[i]);
				if(go.GetComponent<MyOptionButton>().state == MyOptionStatesEnum.SELECTED)
				{
					optionsOnClick_start(go);
					if(i + 1 < QuestionManager.answerLength)
					{
						yield return new WaitForSeconds(moveSpeed + plusAlfaWaitTime);
					}
				}
			}
		}
	
		for(int i=0;i<QuestionManager.answerLength;i++)
		{
			if(QuestionManager.optionsInAnswer_IDs[i] == -1)
			{
				executeHintShowLetter_start();
				if(i + 1 < QuestionManager.answerLength)
				{
					yield return new WaitForSeconds(moveSpeed + plusAlfaWaitTime);
				}
			}
		}
		
		clickDisabled = false;
		
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().IsBusyCurrentScreenByScreen = false;
		
		VerifyAnswer();
	}
	#endregion
	
	#region EndLevel/EndGame
	/// <summary>
	/// Verifies the answer. If the user select all options. Verify if these options select are the same where selected automatic by a hint.
	/// </summary>
	private void VerifyAnswer()
	{
		if(!clickDisabled)
		{
			clickDisabled = true;
			
			if(QuestionManager.verifySelectedAllOptions()){
				if(QuestionManager.verifyAnswer()){
					ShowEndLevelDialogBox();
				}
				else{
					showIncorrectAnimation(moveSpeed);
				}
			}
			
			clickDisabled = false;
		}
	}
	
	private void ShowEndLevelDialogBox()
	{		
		MyEndLevelDialogBoxManager dialog = EndLevelDialogBox.GetComponent<MyEndLevelDialogBoxManager>();
		dialog.dialogBoxDelegate = new MyEndLevelDialogBoxManager.DialogBoxResultDelegate(SelectNextLevel);
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenDialogBox(MyScreensEnum.EndLevelDialogBox);
	}
	
	private void SelectNextLevel()
	{
		int totalLevels = MyDatabaseManager.LoadNumberOfLevelsFromDB(QuestionManager.category, QuestionManager.stage);
		int solvedLevels = MyDatabaseManager.GetNumberOfSolvedLevelFromDB(QuestionManager.category, QuestionManager.stage);
		
		if(solvedLevels >= totalLevels && !QuestionManager.VerifyIfSolvedStageFromDB())
		{			
			MyDatabaseManager.SaveLastPlayLevelToDB(QuestionManager.category, QuestionManager.stage, 1);
			
			ShowEndStageDialogBox();
		}
		else
		{
			if(totalLevels <= QuestionManager.level)
			{	
				MyDatabaseManager.SaveLastPlayLevelToDB(QuestionManager.category, QuestionManager.stage, 1);
				
				GameObject.Find("GameManager").GetComponent<MyScreensLoader>().GoBack();
			}
			else
			{
				MyDatabaseManager.SaveLastPlayLevelToDB(QuestionManager.category, QuestionManager.stage, QuestionManager.level + 1);
				
				MyPlayerPrefsManager.saveLevelToPlay(QuestionManager.level + 1);
		
				StartQuestion();
			}
		}
	}
	
	private void ShowEndStageDialogBox()
	{
		MyEndStageDialogBoxManager dialog = EndStageDialogBox.GetComponent<MyEndStageDialogBoxManager>();
		dialog.dialogBoxDelegate = new MyEndStageDialogBoxManager.DialogBoxResultDelegate(SelectNextStage);
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenDialogBox(MyScreensEnum.EndStageDialogBox);
	}
	
	private void SelectNextStage()
	{
		int totalStages = MyDatabaseManager.LoadNumberOfStagesFromDB(QuestionManager.category);
		int solvedStages = MyDatabaseManager.GetNumberOfSolvedStagesFromDB(QuestionManager.category);
		
		if(solvedStages >= totalStages && !QuestionManager.VerifyIfSolvedGameFromDB())
		{
			ShowEndGameDialogBox();
		}
		else
		{
			GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.ChooseStageScreen);
		}
	}
	
	private void ShowEndCategoryDialogBox()
	{
		MyEndCategoryDialogBoxManager dialog = EndCategoryDialogBox.GetComponent<MyEndCategoryDialogBoxManager>();
		dialog.dialogBoxDelegate = new MyEndCategoryDialogBoxManager.DialogBoxResultDelegate(SelectNextCategory);
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenDialogBox(MyScreensEnum.EndCategoryDialogBox);
	}
	
	private void SelectNextCategory()
	{
		int totalCategories = MyDatabaseManager.LoadNumberOfCategoriesFromDB();
		int totalSolvedCategories = MyDatabaseManager.GetNumberOfSolvedCategoriesFromDB();
		
		if(totalSolvedCategories >= totalCategories && !QuestionManager.VerifyIfSolvedGameFromDB())
		{
			ShowEndGameDialogBox();
		}
		else
		{
			GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.ChooseCategoryScreen);
		}
	}
	
	private void ShowEndGameDialogBox()
	{
		MyEndGameDialogBoxManager dialog = EndGameDialogBox.GetComponent<MyEndGameDialogBoxManager>();
		dialog.dialogBoxDelegate = new MyEndGameDialogBoxManager.DialogBoxResultDelegate(SelectNextGame);
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenDialogBox(MyScreensEnum.EndGameDialogBox);
	}
	
	private void SelectNextGame()
	{
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenSpecificScreen(MyScreensEnum.StartScreen);
	}
	#endregion
	
	#region OpenScreens
	private void ShowCoinShop()
	{
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenDialogBox(MyScreensEnum.CoinShopDialogBox);
	}
	#endregion
	
	#region Events
	private void SolveHintButtonOnClick(GameObject receivedGO)
	{
		if(clickDisabled)
		{
			return;
		}
		
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		MyHintDialogBoxManager dialog = HintDialogBox.GetComponent<MyHintDialogBoxManager>();
		dialog.TitleText = Localization.Get("HintSolveTitle");
		dialog.MessageText = string.Format(Localization.Get("HintSolveMessage"), 300.ToString());
		dialog.HintType = MyHintEnum.HINT_SOLVE_QUESTION;
		dialog.dialogBoxDelegate = new MyHintDialogBoxManager.DialogBoxResultDelegate(executeHintSolveQuestion);	
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenDialogBox(MyScreensEnum.HintDialogBox);
	}
	
	private void ShowLetterHintButtonOnClick(GameObject receivedGO)
	{
		if(clickDisabled)
		{
			return;
		}
		
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		MyHintDialogBoxManager dialog = HintDialogBox.GetComponent<MyHintDialogBoxManager>();
		dialog.TitleText = Localization.Get("HintShowLetterTitle");
		dialog.MessageText = string.Format(Localization.Get("HintShowLetterMessage"), 200.ToString());
		dialog.HintType = MyHintEnum.HINT_SHOW_LETTER;
		dialog.dialogBoxDelegate = new MyHintDialogBoxManager.DialogBoxResultDelegate(executeHintShowLetter);	
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenDialogBox(MyScreensEnum.HintDialogBox);
	}
	
	private void RemoveLetterHintButtonOnClick(GameObject receivedGO)
	{
		if(clickDisabled)
		{
			return;
		}
		
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		MyHintDialogBoxManager dialog = HintDialogBox.GetComponent<MyHintDialogBoxManager>();
		dialog.TitleText = Localization.Get("HintRemoveLetterTitle");
		dialog.MessageText = string.Format(Localization.Get("HintRemoveLetterMessage"), 50.ToString());
		dialog.HintType = MyHintEnum.HINT_REMOVE_LETTER;
		dialog.dialogBoxDelegate = new MyHintDialogBoxManager.DialogBoxResultDelegate(executeHintRemoveLetter);		
		GameObject.Find("GameManager").GetComponent<MyScreensLoader>().OpenDialogBox(MyScreensEnum.HintDialogBox);
	}
	
	private void HintsButtonOnClick(GameObject receivedGO)
	{
		GameObject.Find("SoundManager").GetComponent<MySoundManager>().PlaySoundClick();
		
		if(MyPlayerPrefsManager.loadShowHintSetting() == 0)
		{
			HideButtonWithAnimation(SolveHintButton);
			HideButtonWithAnimation(ShowLetterHintButton);
			HideButtonWithAnimation(RemoveLetterHintButton);
			MyPlayerPrefsManager.saveShowHintSetting(1);
		}
		else
		{
			ShowButtonWithAnimation(SolveHintButton);
			ShowButtonWithAnimation(ShowLetterHintButton);
			ShowButtonWithAnimation(RemoveLetterHintButton);
			MyPlayerPrefsManager.saveShowHintSetting(0);
		}
	}
	
	private void ShowOrHideHintButtons()
	{
		if(MyPlayerPrefsManager.loadShowHintSetting() == 0)
		{
			//visible
			SolveHintButton.SetActive(true);
			ShowLetterHintButton.SetActive(true);
			RemoveLetterHintButton.SetActive(true);
		}
		else
		{
			//not visible
			SolveHintButton.SetActive(false);
			ShowLetterHintButton.SetActive(false);
			RemoveLetterHintButton.SetActive(false);
		}
	}
	
	private void ShowButtonWithAnimation(GameObject button)
	{
		button.SetActive(true);
		
		TweenScale animTween = TweenScale.Begin(button, 0f, new Vector3(0, 0, 0));
		animTween.Play(true);
		
		animTween = TweenScale.Begin(button, 0.3f, new Vector3(1, 1, 1));
		animTween.method = UITweener.Method.BounceIn;
		animTween.Play(true);
	}
	
	private void HideButtonWithAnimation(GameObject button)
	{
		TweenScale animTween = TweenScale.Begin(button, 0.3f, new Vector3(0, 0, 0));
		animTween.style = UITweener.Style.Once;
		animTween.eventReceiver = this.gameObject;
		animTween.method = UITweener.Method.BounceOut;
		animTween.callWhenFinished = "DesactivateButton";
		animTween.Play(true);
	}
	
	private void DesactivateButton(UITweener tw)
	{
		tw.gameObject.SetActive(false);
	}
	#endregion
	
	#region Refresh
	private void RefreshCategoryText()
	{
		CategoryLabel.text = Localization.Get("AppName");
	}
	
	private void RefreshLevelText()
	{
		LevelLabel.text = Localization.Get("Level")+": "+MyPlayerPrefsManager.loadStageToPlay()+"-"+MyPlayerPrefsManager.loadLevelToPlay();
	}
	
	private void RefreshCoinText()
	{
		CoinLabel.text = MyPlayerPrefsManager.loadCoin().ToString();
	}
	#endregion
	
	#region Share
	private void ShareHintButtonOnClick(GameObject receivedGO)
	{
		StartCoroutine(CaptureAndShare());
	}
	
	private IEnumerator CaptureAndShare() {
		yield return new WaitForEndOfFrame();
        #if UNITY_ANDROID
			string _path = SaveScreenshot();
	
	        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
	        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
	        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
	        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
	        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + _path);
	        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
	        intentObject.Call<AndroidJavaObject>("setType", "image/png");
	        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
	        currentActivity.Call("startActivity", intentObject);
		#endif
    }
	
	private string SaveScreenshot() {
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height,TextureFormat.RGB24, false);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        byte[] dataToSave = screenTexture.EncodeToPNG();
        Destroy(screenTexture);
        string destination = System.IO.Path.Combine(Application.persistentDataPath,"iqevo_screen.png");
        System.IO.File.WriteAllBytes(destination, dataToSave);
        return destination;
    }
	#endregion Share
}
