// Stand-in for the game's Unity scene, which is not here: builds, in code, the object tree the
// scripts expect, wires every field the inspector would set, and loads it.
// The player and the tests share it, with the taps and the listing of what is on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Scene
{
	static GameObject camera;
	static GameObject prefabs;

	/// <summary>
	/// Forgets the previous run (engine, NGUI and SDK state), builds the scene on the data folder,
	/// loads it and runs its first second, so that the start screen is up.
	/// </summary>
	public static void Start(string dataPath, bool offline = false)
	{
		// Every writable static field in the assemblies of UILabel and FB goes back to its type's
		// default (zero, false or null), so one process can run the game several times. Unlike a
		// fresh launch, field initializers do not run again, so a static declared with a starting
		// value is left at the default rather than that value. Readonly and const fields keep
		// their values, and open generic types are skipped.
		foreach (Type stub in new[] { typeof(UILabel), typeof(FB) }.SelectMany(t => t.Assembly.GetTypes()))
		{
			foreach (FieldInfo f in stub.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!f.IsInitOnly && !f.IsLiteral && !stub.IsGenericTypeDefinition)
				{
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				}
			}
		}
		System.IO.Directory.CreateDirectory(dataPath);
		Engine.Reset(dataPath);
		if (offline)
		{
			Application.internetReachability = NetworkReachability.NotReachable;
		}
		Build();
		Engine.Load();
		Engine.Run(1f);
	}

	static GameObject Go(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.SetActive(active);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Add<UILabel>(Go(name, parent));
		label.text = text;
		return label;
	}

	static GameObject Button(string name, GameObject parent)
	{
		GameObject go = Go(name, parent);
		Add<UIButton>(go);
		return go;
	}

	static T Panel<T>(string name, bool active = false) where T : Component
	{
		return Add<T>(Go(name, camera, active));
	}

	static GameObject ScrollGrid(GameObject screen)
	{
		GameObject scrollview = Go("Scrollview", screen);
		Add<UIScrollBar>(scrollview);
		Add<UIGrid>(Go("Grid", scrollview));
		return scrollview;
	}

	/// <summary>
	/// Builds the whole object tree, with every field the scripts read.
	/// </summary>
	public static void Build()
	{
		GameObject gameManager = Go("GameManager", null);
		MyScreensLoader screens = Add<MyScreensLoader>(gameManager);
		Add<MyGameManager>(gameManager);
		MyQuestionManager question = Add<MyQuestionManager>(gameManager);

		MySoundManager sound = Add<MySoundManager>(Go("SoundManager", null));
		foreach (FieldInfo f in typeof(MySoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
		{
			f.SetValue(sound, new AudioClip { name = f.Name });
		}

		MyAdNetworkSelectManager adSelect = Add<MyAdNetworkSelectManager>(Go("AdNetworkSelectManager", null));
		MyAdmobManager admob = Add<MyAdmobManager>(Go("AdmobManager", null));
		MyInmobiManager inmobi = Add<MyInmobiManager>(Go("InmobiManager", null));
		MyFlurryManager flurry = Add<MyFlurryManager>(Go("FlurryManager", null));
		MyTapjoyManager tapjoy = Add<MyTapjoyManager>(Go("TapjoyManager", null));
		MyVideoAdManager video = Add<MyVideoAdManager>(Go("VideoAdManager", null));
		MyVungleManager vungle = Add<MyVungleManager>(Go("VungleManager", null));
		MyAdColonyManager adcolony = Add<MyAdColonyManager>(Go("AdColonyManager", null));
		MyFacebookManager facebook = Add<MyFacebookManager>(Go("FacebookManager", null));

		camera = Go("Camera", Go("UI Root", null));
		prefabs = Go("Prefabs", null, false);

		Go("SplashScreen", camera);
		MyStartScreenManager start = Panel<MyStartScreenManager>("StartScreen");
		MyChooseCategoryManager category = Panel<MyChooseCategoryManager>("ChooseCategoryScreen");
		MyChooseStageScreenManager stages = Panel<MyChooseStageScreenManager>("ChooseStageScreen");
		MyChooseLevelScreenManager levels = Panel<MyChooseLevelScreenManager>("ChooseLevelScreen");
		MyPlayScreenManager play = Panel<MyPlayScreenManager>("PlayScreen");
		MyInAppAdManager inAppAd = Panel<MyInAppAdManager>("InAppAdScreen");
		MyCoinShopScreenManager shop = Panel<MyCoinShopScreenManager>("CoinShopDialogBox");
		MyDailyFreeCoinManager daily = Panel<MyDailyFreeCoinManager>("DailyFreeCoinDialogBox");
		MyHintDialogBoxManager hint = Panel<MyHintDialogBoxManager>("HintDialogBox");
		MyMessageDialogBoxManager message = Panel<MyMessageDialogBoxManager>("MessageDialogBox");
		MyMessageDialogBoxManager about = Panel<MyMessageDialogBoxManager>("AboutDialogBox");
		MyEndLevelDialogBoxManager endLevel = Panel<MyEndLevelDialogBoxManager>("EndLevelDialogBox");
		MyEndStageDialogBoxManager endStage = Panel<MyEndStageDialogBoxManager>("EndStageDialogBox");
		MyEndCategoryDialogBoxManager endCategory = Panel<MyEndCategoryDialogBoxManager>("EndCategoryDialogBox");
		MyEndGameDialogBoxManager endGame = Panel<MyEndGameDialogBoxManager>("EndGameDialogBox");
		MySelectLanguageDialogBoxManager language = Panel<MySelectLanguageDialogBoxManager>("SelectLanguageDialogBox");
		MyExitDialogBox exit = Panel<MyExitDialogBox>("ExitDialogBox");
		GameObject toast = Go("ToastMessage", camera, false);
		MyTopBarManager topBar = Panel<MyTopBarManager>("TopBar");
		GameObject bannerBack = Go("AdmobBannerBack", camera, false);

		// The top bar, shared by every screen.
		topBar.BackButton = Button("BackButton", topBar.gameObject);
		topBar.CoinShopButton = Button("CoinShopButton", topBar.gameObject);
		UILabel coinLabel = Label("CoinLabel", topBar.gameObject);
		Add<MyLabel_Font_Other>(coinLabel.gameObject);
		UILabel categoryLabel = Label("CategoryLabel", topBar.gameObject);
		Add<MyLabel_Font_Title>(categoryLabel.gameObject);
		UILabel levelLabel = Label("LevelLabel", topBar.gameObject);
		Add<MyLabel_Font_Title>(levelLabel.gameObject);
		GameObject topBarCoin = Go("Coin", topBar.gameObject);

		// Managers.
		foreach (FieldInfo f in typeof(MyScreensLoader).GetFields().Where(f => f.FieldType == typeof(GameObject)))
		{
			// Each GameObject field of MyScreensLoader is wired to the camera child of the same
			// name rather than chosen freely as in the inspector. First throws
			// InvalidOperationException when no child matches, so adding such a field needs a
			// like-named child built above.
			f.SetValue(screens, camera.transform.Cast<Transform>().First(t => t.name == f.Name).gameObject);
		}
		screens.AdNetworkSelectManager = adSelect;
		adSelect.AdmobBannerBack = bannerBack;
		adSelect.AdmobManager = admob.gameObject;
		adSelect.InmobiManager = inmobi.gameObject;
		adSelect.FlurryManager = flurry.gameObject;
		adSelect.TapjoyManager = tapjoy.gameObject;
		inmobi.AdNetworkSelectManager = adSelect.gameObject;
		flurry.AdNetworkSelectManager = adSelect.gameObject;
		flurry.VideoAdManager = video;
		tapjoy.TopBarCoinLabel = coinLabel;
		tapjoy.VideoAdManager = video;
		tapjoy.AdNetworkSelectManager = adSelect.gameObject;
		video.TopBarCoinLabel = coinLabel;
		video.VungleManager = vungle;
		video.FlurryManager = flurry;
		video.AdColonyManager = adcolony;
		video.TapjoyManager = tapjoy;
		vungle.VideoAdManager = video;
		adcolony.VideoAdManager = video;
		facebook.TopBarCoinLabel = coinLabel;

		// Start screen.
		start.StartButton = Button("StartButton", start.gameObject);
		start.CoinShopButton = Button("CoinShopButton", start.gameObject);
		start.SoundOnButton = Button("SoundOnButton", start.gameObject);
		start.SoundOffButton = Button("SoundOffButton", start.gameObject);
		start.SelectLanguageButton = Button("SelectLanguageButton", start.gameObject);
		start.MoreGamesButton = Button("MoreGamesButton", start.gameObject);
		Add<MoreGames>(start.MoreGamesButton);
		start.ShareButton = Button("ShareButton", start.gameObject);
		start.AboutButton = Button("AboutButton", start.gameObject);
		start.MessageDialogBox = about.gameObject;

		// Category, stage and level lists.
		for (int i = 1; i <= 6; i++)
		{
			// Fields are looked up by built names (Category1Button to Category6Button). GetField
			// gives null for a name the class lacks, and SetValue on that null then throws
			// NullReferenceException.
			typeof(MyChooseCategoryManager).GetField("Category" + i + "Button").SetValue(category, Button("Category" + i + "Button", category.gameObject));
		}
		category.CoinLabel = stages.CoinLabel = levels.CoinLabel = play.CoinLabel = coinLabel;
		category.CategoryLabel = stages.CategoryLabel = levels.CategoryLabel = play.CategoryLabel = categoryLabel;
		category.LevelLabel = stages.LevelLabel = levels.LevelLabel = play.LevelLabel = levelLabel;
		ScrollGrid(stages.gameObject);
		stages.EnabledStageButton_Prefab = StageButton("EnabledStageButton");
		stages.DisabledStageButton_Prefab = StageButton("DisabledStageButton");
		ScrollGrid(levels.gameObject);
		MyLevelButtonManager levelButton = Add<MyLevelButtonManager>(Go("LevelButtonWithImage", prefabs));
		Label("Label", levelButton.gameObject);
		Add<UITexture>(Go("Image", levelButton.gameObject));
		levelButton.checkImage = Add<UISprite>(Go("CheckImage", levelButton.gameObject));
		levels.LevelButtonWithImage_Prefab = levelButton.gameObject;

		// Play screen.
		play.HintsButton = Button("HintsButton", play.gameObject);
		play.SolveHintButton = Button("SolveHintButton", play.gameObject);
		play.ShowLetterHintButton = Button("ShowLetterHintButton", play.gameObject);
		play.RemoveLetterHintButton = Button("RemoveLetterHintButton", play.gameObject);
		play.ShareHintButton = Button("ShareHintButton", play.gameObject);
		play.QuestionImagesFrame = Go("QuestionImagesFrame", play.gameObject);
		play.imagesGrid = Add<UIGrid>(play.QuestionImagesFrame);
		for (int i = 1; i <= 5; i++)
		{
			GameObject image = Go("image" + i, play.QuestionImagesFrame);
			Add<UITexture>(image);
			typeof(MyPlayScreenManager).GetField("image" + i).SetValue(play, image);
		}
		GameObject answer = Go("Answer", play.gameObject);
		for (int i = 1; i <= 3; i++)
		{
			Add<UITable>(Go("TableAnswer" + i, answer));
		}
		GameObject options = Go("Options", Go("BottomBar", play.gameObject));
		GameObject gridOptions = Go("GridOptions", options);
		Add<UIGrid>(gridOptions);
		GameObject gridOptionsBack = Go("GridOptionsBack", options);
		Add<UIGrid>(gridOptionsBack);
		for (int i = 0; i < play.OptionButtons.Length; i++)
		{
			play.OptionButtons[i] = Button("OptionButton" + (i + 1), gridOptions);
			Add<MyOptionButton>(play.OptionButtons[i]);
			Label("Label", play.OptionButtons[i]);
			play.OptionBacks[i] = Go("OptionBack" + (i + 1), gridOptionsBack);
		}
		play.HintDialogBox = hint.gameObject;
		play.MessageDialogBox = message.gameObject;
		play.EndLevelDialogBox = endLevel.gameObject;
		play.EndStageDialogBox = endStage.gameObject;
		play.EndCategoryDialogBox = endCategory.gameObject;
		play.EndGameDialogBox = endGame.gameObject;
		play.btn_answer_back = Go("btn_answer_back", prefabs);
		play.QuestionManager = question;

		// More games.
		inAppAd.BackButton = Button("BackButton", inAppAd.gameObject);
		inAppAd.lbl_verifyInternet = Label("lbl_verifyInternet", inAppAd.gameObject).gameObject;
		Add<UILocalize>(inAppAd.lbl_verifyInternet).key = "VerifyInternet";
		inAppAd.lbl_loading = Label("lbl_loading", inAppAd.gameObject, "...").gameObject;
		ScrollGrid(inAppAd.gameObject);
		MyInAppAdButtonManager adButton = Add<MyInAppAdButtonManager>(Go("LblAdOrder", prefabs));
		Label("Order", adButton.gameObject);
		Label("Name", adButton.gameObject);
		Label("Description", adButton.gameObject);
		Add<UITexture>(Go("Icon", adButton.gameObject));
		inAppAd.LblAdOrder_Prefab = adButton.gameObject;

		// Coin shop: buttons, labels and managers by field name.
		foreach (FieldInfo f in typeof(MyCoinShopScreenManager).GetFields())
		{
			if (f.FieldType == typeof(GameObject))
			{
				f.SetValue(shop, Button(f.Name, shop.gameObject));
			}
			else if (f.FieldType == typeof(UILabel) && f.Name != "TopBarCoinLabel")
			{
				f.SetValue(shop, Label(f.Name, shop.gameObject));
			}
		}
		shop.TopBarCoinLabel = coinLabel;
		shop.TapJoyManager = tapjoy;
		shop.VideoAdManager = video;
		facebook.FacebookAppShareButton = shop.FacebookAppShareButton.GetComponent<UIButton>();

		// Dialogs.
		daily.LabelFreeCoin = Label("LabelFreeCoin", daily.gameObject);
		daily.CloseButton = Button("CloseButton", daily.gameObject);
		hint.SolveHintIcon = Add<UISprite>(Go("SolveHintIcon", hint.gameObject));
		hint.ShowLetterHintIcon = Add<UISprite>(Go("ShowLetterHintIcon", hint.gameObject));
		hint.RemoveLetterHintIcon = Add<UISprite>(Go("RemoveLetterHintIcon", hint.gameObject));
		hint.OkButton = Button("OkButton", hint.gameObject);
		hint.CancelButton = Button("CancelButton", hint.gameObject);
		hint.UILabelTitle = Label("UILabelTitle", hint.gameObject);
		hint.UILabelMessage = MessageLabel(hint.gameObject);
		foreach (MyMessageDialogBoxManager box in new[] { message, about })
		{
			box.CloseButton = Button("CloseButton", box.gameObject);
			box.UILabelMessage = MessageLabel(box.gameObject);
		}
		MessageLabel(toast);

		endLevel.NextButton = Button("NextButton", endLevel.gameObject);
		endLevel.LabelAnswer = Label("LabelAnswer", endLevel.gameObject);
		endLevel.LabelArtist = Label("LabelArtist", endLevel.gameObject);
		foreach (MonoBehaviour box in new MonoBehaviour[] { endLevel, endStage, endCategory })
		{
			Type t = box.GetType();
			if (t != typeof(MyEndLevelDialogBoxManager))
			{
				t.GetField("NextButton").SetValue(box, Button("NextButton", box.gameObject));
			}
			t.GetField("LabelCoin").SetValue(box, Label("LabelCoin", box.gameObject));
			t.GetField("Coin").SetValue(box, Go("Coin", box.gameObject, false));
			t.GetField("Coin_InitialPosition").SetValue(box, Go("Coin_InitialPosition", box.gameObject, false));
			t.GetField("TopBarCoin").SetValue(box, topBarCoin);
			t.GetField("LabelTopBarCoin").SetValue(box, coinLabel);
			t.GetField("QuestionManager").SetValue(box, question);
		}
		endGame.NextButton = Button("NextButton", endGame.gameObject);
		endGame.QuestionManager = question;

		language.CloseButton = Button("CloseButton", language.gameObject);
		foreach (string name in MyGameConstants.AVAILABLE_LANGUAGES)
		{
			GameObject button = Button(name + "Button", language.gameObject);
			typeof(MySelectLanguageDialogBoxManager).GetField(name + "Button").SetValue(language, button);
			UILabel caption = Label("Label", button, name);
			if (name == "Korean")
			{
				Add<MyLabel_Font_Message_Only_Korean>(caption.gameObject);
			}
			else
			{
				Add<MyLabel_Font_Message_Only_Latin>(caption.gameObject);
			}
		}
		exit.ExitButton = Button("ExitButton", exit.gameObject);
		exit.BackButton = Button("BackButton", exit.gameObject);
	}

	static UILabel MessageLabel(GameObject parent)
	{
		UILabel label = Label("UILabelMessage", parent);
		Add<MyLabel_Font_Message>(label.gameObject);
		return label;
	}

	static GameObject StageButton(string name)
	{
		MyStageButtonManager button = Add<MyStageButtonManager>(Go(name, prefabs));
		Label("Title", button.gameObject);
		Add<UISlider>(Go("ProgressBar", button.gameObject));
		button.progressBarText = Label("ProgressText", button.gameObject);
		button.checkLockImage = Add<UISprite>(Go("CheckLockImage", button.gameObject));
		return button.gameObject;
	}

	/// <summary>
	/// The active object at a path from the root, or with a name no other active object has.
	/// </summary>
	public static GameObject Find(string path)
	{
		if (path.StartsWith("/"))
		{
			return GameObject.Find(path);
		}
		// Unlike GameObject.Find, which returns one of several active objects sharing a name, a
		// bare name matching two or more active objects gives null here, as does a name matching
		// none. A path starting with / goes straight to GameObject.Find.
		GameObject[] named = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == path && g.activeInHierarchy).ToArray();
		return named.Length == 1 ? named[0] : null;
	}

	/// <summary>
	/// Taps the active object at the path when it has a tap handler and its button, if any, is
	/// enabled; then runs one second of frames. False when nothing was tapped.
	/// </summary>
	public static bool Click(string path)
	{
		GameObject go = Find(path);
		UIEventListener listener = go == null ? null : go.GetComponent<UIEventListener>();
		UIButton button = go == null ? null : go.GetComponent<UIButton>();
		if (listener == null || listener.onClick == null || (button != null && !button.isEnabled))
		{
			Engine.Print("Nothing to tap at " + path);
			return false;
		}
		try
		{
			// The handler is invoked directly, with no collider hit test of the kind NGUI's
			// UICamera would make; only a disabled UIButton blocks the tap, as checked above.
			listener.onClick(go);
		}
		catch (Exception e)
		{
			Engine.LogException(e);
		}
		Engine.Run(1f);
		return true;
	}

	/// <summary>
	/// The open screens and dialogs, the text of their active labels and what can be tapped.
	/// </summary>
	public static string Show()
	{
		StringBuilder text = new StringBuilder();
		foreach (Transform screen in camera.transform)
		{
			if (!screen.gameObject.activeSelf)
			{
				continue;
			}
			text.AppendLine("[" + screen.name + "]");
			MyQuestionManager question = screen.GetComponent<MyPlayScreenManager>() == null ? null : screen.GetComponent<MyPlayScreenManager>().QuestionManager;
			if (question != null)
			{
				text.AppendLine("  answer: " + string.Join(" ", question.optionsInAnswer_Texts.Select(c => c.Length == 0 ? "_" : c).ToArray()));
			}
			foreach (Transform t in screen.GetComponentsInChildren<Transform>())
			{
				UILabel label = t.GetComponent<UILabel>();
				UIEventListener listener = t.GetComponent<UIEventListener>();
				UIButton button = t.GetComponent<UIButton>();
				if (!Visible(t))
				{
					continue;
				}
				if (label != null && label.enabled && label.text.Length > 0)
				{
					text.AppendLine("  " + PathOf(t) + ": " + label.text.Replace("\n", "\\n") + (label.trueTypeFont == null ? string.Empty : "  (font " + label.trueTypeFont.name + ")"));
				}
				UISprite sprite = t.GetComponent<UISprite>();
				if (sprite != null && sprite.enabled)
				{
					text.AppendLine("  " + PathOf(t) + ": shown");
				}
				UITexture image = t.GetComponent<UITexture>();
				if (image != null && image.mainTexture != null)
				{
					text.AppendLine("  " + PathOf(t) + ": image " + image.mainTexture.name);
				}
				if (listener != null && listener.onClick != null && (button == null || button.isEnabled))
				{
					text.AppendLine("  tap " + PathOf(t));
				}
			}
		}
		return text.ToString();
	}

	/// <summary>
	/// Shrunk to nothing, as a removed letter or an unused option is, it cannot be seen.
	/// </summary>
	static bool Visible(Transform t)
	{
		// Only a zero local scale on the object or an ancestor hides it. Alpha and panel clipping,
		// which also hide widgets in NGUI, are not checked, and the recursion ends at the root's
		// null parent.
		return t == null || (t.localScale != Vector3.zero && Visible(t.parent));
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? "/" + t.name : PathOf(t.parent) + "/" + t.name;
	}
}
