/*
 * The engine's part: stand-ins for the big-screen app's scenes. Each method builds just the objects
 * the scene's scripts look up by name or bind through their fields, with the values the scene
 * gives them, in an order in which every Awake finds what it looks up. Art and sound are blank.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UXLib;
using static SceneKit;

public static class HostScenes
{
	/// <summary>
	/// Indexed by seat number 0 to 3 and given to each character as animString, so seat 0 is Pink
	/// and seat 3 is Purple.
	/// </summary>
	static readonly string[] Colors = { "Pink", "Blue", "Green", "Purple" };

	public static void Register()
	{
		// Only the lobby's name has no "_BS" ending. The five minigames are registered in play
		// order, First_BS to Fifth_BS, and each is built by its own method.
		Engine.RegisterScene("ConnectHost", ConnectHost);
		Engine.RegisterScene("GameSelect_BS", GameSelect);
		Engine.RegisterScene("First_BS", First);
		Engine.RegisterScene("Second_BS", Second);
		Engine.RegisterScene("Third_BS", Third);
		Engine.RegisterScene("Fourth_BS", Fourth);
		Engine.RegisterScene("Fifth_BS", Fifth);
	}

	/// <summary>The popup layer both apps keep across scenes.</summary>
	public static PopupManager_DradaVex Popups(bool host)
	{
		// This is a root object, under no scene object. The phone builds the same layer through
		// this method with host false.
		GameObject root = Obj("PopupManager");
		var manager = root.With<PopupManager_DradaVex>();
		// names and messages run in parallel: popup i gets name i and, where message i is not
		// null, a "Message" label with that text.
		string[] names = { "HostDisconnectedPopup", "GamesClosePopup", "FirstUserPopup", "PaidVersionPopup" };
		string[] messages = { "The host has left the room.", null, "Two players are needed to start.", "Get the paid version to play with four." };
		// Each calls the maker with 0 to 3 in order, so popups[i] is the image object named
		// names[i], a child of root.
		GameObject[] popups = Each(4, i => Img(names[i], root).gameObject);
		Text autoExit = null;
		for (int i = 0; i < 4; i++)
		{
			popups[i].With<PopupEffect>();
			// GamesClosePopup is the one entry with no message, so it gets an empty "AutoExitText"
			// label instead, and autoExit ends as that label. If no message were null, autoExit
			// would stay null.
			if (messages[i] != null) Label("Message", popups[i], messages[i]);
			else autoExit = Label("AutoExitText", popups[i], "");
		}
		// These four fields are set by name through reflection. GetField gives null for a name the
		// class lacks, so a misspelt name fails here with a NullReferenceException when the scene
		// is built.
		Set(manager, "popupPanel", Img("PopupPanel", root).gameObject);
		Set(manager, "popup", popups);
		// The field takes the GameObject, not the component, so the EventSystem is added first and
		// its gameObject is passed.
		Set(manager, "popupEventSystem", Obj("PopupEventSystem", root).With<EventSystem>().gameObject);
		Set(manager, "autoExitText", autoExit);
		// The quit notice's fields are public and set directly. The quit text is a child of the
		// notice object.
		manager.m_QuitObject = Obj("QuitNotice", root);
		manager.m_QuitText = Label("QuitText", manager.m_QuitObject, "Press back again to quit");
		manager.bHost = host;
		return manager;
	}

	static void ConnectHost()
	{
		// Built first, so the popup layer exists before the lobby and the game manager.
		Popups(true);
		GameObject lobby = Obj("Lobby");
		var host = lobby.With<LobbyHost_DradaVex>();
		Obj("AndroidManager", lobby).With<UXAndroidManager>();
		// Starts inactive, and its PAUSE label is a child, so the label shows only while this
		// object is active.
		host.obj_Pause = Obj("Pause", lobby, false);
		Label("PauseText", host.obj_Pause, "PAUSE");

		GameObject scene = Obj("HostScene");
		scene.With<AudioSource>();
		var manager = scene.With<HostGameManager_DradaVex>();
		manager.Logo = Img("Logo", scene, false).gameObject;
		// One sprite, named "Logo0".
		manager.logoBackGround = Sprites("Logo", 1);
		manager.hostObj = Obj("HostObj", scene, false);
		manager.roomNumberString = Label("RoomNumber", manager.hostObj, "");
		// The label object starts inactive. The same object goes to both the game manager and the
		// lobby host, so showing or hiding it through either one affects both.
		manager.freeVersionText = Label("FreeVersion", manager.hostObj, "Free version: two players", false).gameObject;
		host.freeLabel = manager.freeVersionText;
		manager.adInput = Clip("Input");
		manager.adReady = Clip("Ready");

		GameObject shadow = Obj("Shadow");
		// Four inactive shadow images under one "Shadow" root. They are built before any seat
		// because each seat's effect keeps them.
		GameObject[] shadows = Each(4, i => Img("shadowPlayer" + i, shadow, false).gameObject);
		// The prefabs come from four further Seat calls, so they are objects separate from the
		// four seats placed in the loop below, though all eight keep the same shadow objects.
		manager.playerPrefabs = Each(4, i => Engine.Asset(Seat(i, shadows)));
		GameObject players = Obj("Player");
		manager.player = new Animator[4];
		manager.effectObj = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject seat = Seat(i, shadows);
			// Seat makes a root object. SetParent with false keeps its local values, so At below
			// sets its place inside "Player".
			seat.transform.SetParent(players.transform, false);
			// x = -570 + 380 * i gives -570, -190, 190 and 570: four seats 380 apart, centred on
			// 0.
			seat.At(-570 + 380 * i, 0);
			manager.player[i] = seat.GetComponent<Animator>();
			// Seat names the effect "Effect" + i, so this lookup must use the same name.
			// Transform.Find also finds it although Seat made it inactive.
			manager.effectObj[i] = seat.transform.Find("Effect" + i).gameObject;
		}
	}

	/// <summary>A lobby seat: the character, its name plate with the Ready label, and the effect
	/// that lights it when a phone joins.</summary>
	static GameObject Seat(int i, GameObject[] shadows)
	{
		// Made with no parent; the caller either parents it or passes it to Engine.Asset.
		GameObject seat = Img("Player" + i, null).gameObject;
		seat.With<Animator>();
		GameObject plate = Obj("NameObj", seat, false);
		Label("GameObject", plate, "").enabled = false;
		// The Ready image sits 36 above the plate's centre with a y scale of 0, so it has no
		// height until something scales it up.
		Img("Ready", plate).gameObject.At(0, 36).localScale = new Vector3(1, 0, 1);
		GameObject effect = Obj("Effect" + i, seat, false);
		effect.With<AudioSource>();
		var lobbyEffect = effect.With<LobbyEffect_DradaVex>();
		lobbyEffect.effectNum = i;
		lobbyEffect.changePlayer = Each(4, k => Img("Change" + k, effect, false));
		// Clone gives each seat's effect its own array, holding the same four shadow objects.
		lobbyEffect.effectShadow = (GameObject[])shadows.Clone();
		// Only the seat's own slot is filled: for i = 2 the array is null, null, seat 2, null.
		lobbyEffect.player = Each(4, k => k == i ? seat.transform : null);
		lobbyEffect.adThunder = Clip("Thunder");
		return seat;
	}

	/// <summary>
	/// Called at the start of GameSelect and of every minigame, so each of these scenes gets its
	/// own "AudioManager" root.
	/// </summary>
	static void AudioManager()
	{
		GameObject go = Obj("AudioManager");
		go.With<AudioSource>();
		var audio = go.With<AudioManager_DradaVex>();
		audio.adTutorial = Clip("Tutorial");
		audio.adCard = Clip("Card");
		audio.adTray = Clip("Tray");
		audio.adSelect = Clip("Select");
		audio.adKeyBoard = Clip("KeyBoard");
	}

	static void GameSelect()
	{
		AudioManager();
		GameObject bs = Obj("BS(Select)");
		bs.With<AudioSource>().enabled = false;
		var manager = bs.With<GameSelect_BSManager_DradaVex>();
		manager.BackGround = Img("Background", bs);
		manager.TitleObj = Img("Title", bs);
		string[] games = { "Sums", "Quiz cards", "Card sort", "Count blocks", "Cats and fish" };
		// x = -760 + 380 * i places the five buttons at -760, -380, 0, 380 and 760, all at y
		// -1000. games[i] labels button i.
		manager.btnObj = Each(5, i =>
		{
			GameObject button = Img("GameButton" + i, bs).gameObject;
			button.At(-760 + 380 * i, -1000);
			Label("GameName", button, games[i]);
			return button;
		});
		manager.Upper = Img("Upper", bs);
		manager.TextObj = Img("SelectText", bs);
		manager.GameTextObj = Img("GameText", bs);
		// Five sprites, GameText0 to GameText4, one per entry of games.
		manager.GameTextSprite = Sprites("GameText", 5);
		manager.adSelect = Clip("Select");
		manager.adSelectTextSound = Clip("SelectText");
		manager.transition1 = Obj("Transition", bs, false).With<EMTransition>();
	}

	/// <summary>What every minigame scene shares: round banner, players with their trays and rank
	/// badges, the "BS" object, the tutorial and the result.</summary>
	class Stage
	{
		public GameObject bs, result;
		public GameObject[] characters, trays, ranks;
		public Text[] names, scores;
	}

	/// <summary>
	/// index goes to the tutorial and the result, and gameType to every character. Only Third
	/// passes gameType 1; the others pass 0.
	/// </summary>
	static Stage Minigame(int index, int gameType)
	{
		var s = new Stage();
		AudioManager();
		// An image with no parent and a y scale of 0, so it has no height until scaled.
		Img("RoundBg", null).transform.localScale = new Vector3(1, 0, 1);
		GameObject round = Obj("Round");
		round.With<AudioSource>();
		round.With<Animator>();
		var roundBanner = round.With<CommonRound_DradaVex>();
		roundBanner.RoundText = Label("RoundText", round, "");
		roundBanner.adRound = Clip("Round");

		GameObject playerManager = Obj("PlayerManager");
		// The characters, stands, labels and ranks are children of this object, so their local
		// places are measured from y -400.
		playerManager.At(0, -400);
		// One fail effect, made once and given to all four characters.
		GameObject failEffect = Engine.Asset(Obj("FailEffect"));
		// Made before the characters so that Character can fill trays[i] and hand the whole array
		// to each one. While character i is built, the trays of later seats are still null; all
		// four are set once Each returns.
		s.trays = new GameObject[4];
		s.characters = Each(4, i => Character(i, playerManager, s.trays, failEffect, gameType));
		GameObject[] stands = Each(4, i => Img("Stand" + i, playerManager).gameObject);
		s.names = Each(4, i => Label("Name" + i, playerManager, ""));
		s.scores = Each(4, i => Label("Score" + i, playerManager, "0"));
		s.ranks = Each(4, i =>
		{
			GameObject rank = Img("Rank" + i, playerManager, false).gameObject;
			rank.With<Animator>();
			// Each rank object starts inactive and carries its seat number.
			rank.With<RankScripts_DradaVex>().index = i;
			return rank;
		});

		s.bs = Obj("BS");
		// Added before Result, which reads this object's AudioSource. If Result ran before this
		// line, GetComponent would find none and result.BS would be null.
		s.bs.With<AudioSource>();
		// The same "BS" object later takes the scene's own manager, which First to Fifth add after
		// Minigame returns.
		var players = s.bs.With<CommonPlayer_DradaVex>();
		players.characterObj = s.characters;
		players.standObj = stands;

		Tutorial(index);
		s.result = Result(index, s.bs);
		return s;
	}

	static GameObject Character(int i, GameObject parent, GameObject[] trays, GameObject failEffect, int gameType)
	{
		GameObject c = Img("Character" + i, parent).gameObject;
		// x = -720 + 480 * i gives -720, -240, 240 and 720 inside PlayerManager.
		c.At(-720 + 480 * i, 0);
		c.With<AudioSource>();
		// A 300 by 400 rectangle centred on the character.
		c.With<PolygonCollider2D>().points = new[] { new Vector2(-150, -200), new Vector2(150, -200), new Vector2(150, 200), new Vector2(-150, 200) };
		// The tray hangs over its own character and lands on it in about half a second.
		GameObject tray = trays[i] = Img("Tray" + i, c, false).gameObject;
		tray.At(0, 2000);
		tray.tag = "penalty";
		tray.With<Rigidbody2D>().gravityScale = 1400;
		tray.With<BoxCollider2D>().size = new Vector2(300, 100);
		tray.With<CommonPenalty_DradaVex>();
		var character = c.With<CommonCharacter_DradaVex>();
		character.anim = c.With<Animator>();
		character.heart = Img("Heart", c).gameObject.With<Animator>();
		character.animString = Colors[i];
		character.penaltyNum = i;
		// Every character gets the same shared trays array, with its own index into it as
		// penaltyNum.
		character.penaltyObj = trays;
		character.failEffect = failEffect;
		character.GameType = gameType;
		character.adWin = Clip("Win");
		character.adPenlaty = Clip("Penalty");
		return c;
	}

	static void Tutorial(int index)
	{
		GameObject ready = Obj("ReadyObject");
		var tutorial = ready.With<CommonTutorialManager_DradaVex>();
		tutorial.index = index;
		tutorial.HowToPlayObj = Label("HowToPlay", ready, "How to play").transform;
		tutorial.BlurBG = Img("BlurBG", ready);
		tutorial.blackImage = Img("Black", ready).gameObject;
		tutorial.ObjGame = Img("GameImage", ready).transform;
		tutorial.CharacterObj = Img("TutorialCharacter", ready).gameObject;
		tutorial.CharacterSprite = Sprite("TutorialCharacterReady");
		tutorial.FingerObj = Img("Finger", ready).transform;
		tutorial.TextArea = Obj("TextArea", ready).transform;
		// The dialog object sits under TextArea and starts inactive. Its script and the tutorial
		// manager both get the same index.
		GameObject words = Obj("TutorialString", tutorial.TextArea.gameObject, false);
		var text = words.With<CommonTutorialString_DradaVex>();
		text.index = index;
		text.m_Text = Label("Dialog", words, "");
		text.tapTime = Label("TapTime", words, "");
		tutorial.tutoString = words;
	}

	static GameObject Result(int index, GameObject bs)
	{
		// The result root starts inactive at y 1200.
		GameObject end = Obj("Result", null, false);
		end.At(0, 1200);
		end.With<AudioSource>();
		var result = end.With<CommonResult_DradaVex>();
		result.index = index;
		result.gameManagerObj = bs;
		result.BS = bs.GetComponent<AudioSource>();
		result.adHamSung = Clip("Result");
		result.BakcGounrd = Obj("ResultBackground", end);
		// This background is a child of ResultBackground, not of the result root.
		result.background = Img("Background", result.BakcGounrd);
		result.endCanvas = Img("EndCanvas", end).gameObject;
		result.blur = Img("Blur", end, false);
		result.upper = Img("Upper", end, false);
		result.resultText = Img("ResultTitle", end);
		result.resultPanel = Img("ResultPanel", end);
		GameObject panel = result.resultPanel.gameObject;
		result.Halo = Img("Halo", panel, false).transform;
		result.winPlayerObj = Each(4, i =>
		{
			GameObject winner = Img("WinPlayer" + i, panel, false).gameObject;
			winner.With<Animator>();
			return winner;
		});
		result.gameEndObj = Each(2, i => Img("WinnerPlate" + i, panel, false).gameObject);
		// Two plates with one label each. Both labels are named WinnerName and are told apart only
		// by their parent plate.
		result.gameEndName = Each(2, i => Label("WinnerName", result.gameEndObj[i], ""));
		result.Ready = Label("RetryHint", end, "Main player: swipe left to play again").transform;
		result.Select = Label("SelectHint", end, "Main player: swipe right to choose a game").transform;
		return end;
	}

	/// <summary>The direction signs, indexed as the scripts index them.</summary>
	static Sprite[] Directions() => new[] { Sprite("Down"), Sprite("Left"), Sprite("Right"), Sprite("Up") };

	static void First()
	{
		// Index 0 and game type 0. The manager goes on the BS object Minigame made, beside
		// CommonPlayer.
		Stage s = Minigame(0, 0);
		var manager = s.bs.With<First_BSManager_DradaVex>();
		manager.playerObj = s.characters;
		manager.playerName = s.names;
		manager.playerScoreText = s.scores;
		manager.penaltyObj = s.trays;
		manager.rankObj = s.ranks;
		manager.setEnd = s.result;
		GameObject question = Obj("Question", s.bs);
		manager.questionText = Each(3, i => Label("QuestionText" + i, question, ""));
		// The Animator goes on each question label's own object, so questionEffect[i] belongs to
		// questionText[i].
		manager.questionEffect = Each(3, i => manager.questionText[i].gameObject.With<Animator>());
		// At places the answer image at (0, 850) and returns its Transform, which is the type the
		// field takes.
		manager.answer = Img("Answer", s.bs).gameObject.At(0, 850);
		manager.answerText = Label("AnswerText", manager.answer.gameObject, "");
		manager.L = Img("L", s.bs).transform;
		manager.R = Img("R", s.bs).transform;
		// The two answer panels start off to either side at x -1200 and 1200, each with one child
		// image.
		manager.AnswerPanelLeft = Obj("AnswerPanelLeft", s.bs).At(-1200, 0);
		manager.AnswerPanelRight = Obj("AnswerPanelRight", s.bs).At(1200, 0);
		Img("Image", manager.AnswerPanelLeft.gameObject);
		Img("Image", manager.AnswerPanelRight.gameObject);
		// Index 0 is "O" and index 1 is "X".
		manager.AnswerSprite = new[] { Sprite("O"), Sprite("X") };
		manager.adSlot0 = Clip("Slot0");
		manager.adSlot1 = Clip("Slot1");
		manager.adPanelDown = Clip("PanelDown");

		// The gear script is on the same BS object as the manager, with five gears and six bells.
		var gears = s.bs.With<First_GearRotate_DradaVex>();
		gears.GearNum = Each(5, i => Img("Gear" + i, s.bs).transform);
		gears.Bell = Each(6, i => Img("Bell" + i, s.bs).transform);
		gears.adUp = Clip("ChainUp");
		gears.adDown = Clip("ChainDown");
	}

	static void Second()
	{
		Stage s = Minigame(1, 0);
		var manager = s.bs.With<Second_BSManager_DradaVex>();
		manager.playerObj = s.characters;
		manager.playerName = s.names;
		manager.playerScoreText = s.scores;
		manager.penaltyObj = s.trays;
		manager.rankObj = s.ranks;
		manager.setEnd = s.result;
		// The first question panel is centred at (0, 300), the second 2142 to the right of it.
		manager.questionPanel = Each(2, i => Img("QuestionPanel" + i, s.bs).gameObject.At(i == 0 ? 0 : 2142, 300));
		// Both labels are named QuestionText, one under each panel.
		manager.questionText = Each(2, i => Label("QuestionText", manager.questionPanel[i].gameObject, ""));
		GameObject cards = Obj("Cards", s.bs);
		manager.cardObj = Each(4, i => Img("Card" + i, cards, false).gameObject);
		// Img made each card with an Image, so GetComponent returns that component.
		manager.cardImage = Each(4, i => manager.cardObj[i].GetComponent<Image>());
		manager.cardText = Each(4, i => Label("CardText" + i, manager.cardObj[i], ""));
		manager.falseChk = Each(4, i => Img("False", manager.cardObj[i]));
		manager.trueChk = Each(4, i => Img("True", manager.cardObj[i]));
		manager.swipeObject = Each(4, i =>
		{
			Image sign = Img("Swipe" + i, cards);
			// The swipe signs start at scale 0.
			sign.transform.localScale = Vector3.zero;
			return sign;
		});
		manager.swipeRender = Directions();
		manager.cardRender = Sprites("Card", 2);
		manager.cardAnimator = new RuntimeAnimatorController { name = "CardShuffle" };
		manager.adCardStart = Clip("CardStart");
		manager.adCardBack = Clip("CardBack");
		// A root object of its own, with stageName "quiz".
		Obj("WebDatabase").With<WebDatabase_DradaVex>().stageName = "quiz";
	}

	static void Third()
	{
		// Index 2 and game type 1, the only minigame with type 1. This manager gets no ranks or
		// setEnd; the result goes to the timer below.
		Stage s = Minigame(2, 1);
		var manager = s.bs.With<Third_BSManager_DradaVex>();
		manager.playerObj = s.characters;
		manager.playerName = s.names;
		manager.playerScoreText = s.scores;
		manager.penaltyObj = s.trays;
		GameObject ui = Obj("UICanvas");
		// Four CardPlayer roots at y 100, at the same x values as the characters: -720, -240, 240
		// and 720.
		for (int i = 0; i < 4; i++) Obj("CardPlayer" + i).At(-720 + 480 * i, 100);
		// Each card is made without a parent, with a Picture child and the alpha script. The array
		// holds what Engine.Asset returns for it.
		manager.cardObject = Each(4, i =>
		{
			GameObject card = Img("Card" + i, null).gameObject;
			Img("Picture" + i, card);
			card.With<Third_BS_CardAlpha_DradaVex>();
			return Engine.Asset(card);
		});
		// Category B's cards are sorted right, the others' left.
		manager.CategoryA = Sprites("LeftA", 19);
		// Each category has 19 sprites, for example RightB0 to RightB18.
		manager.CategoryB = Sprites("RightB", 19);
		manager.CategoryC = Sprites("LeftC", 19);
		manager.CategoryD = Sprites("LeftD", 19);
		manager.fadeImage = Each(4, i => Img("Fade" + i, ui));
		manager.SpearObj = Each(4, i => Img("Spear" + i, ui).transform);
		manager.Uppear = Each(5, i => Img("Upper" + i, ui).transform);
		manager.UISpriteChange = Sprites("UISprite", 2);
		manager.TenSecondObj = Each(3, i =>
		{
			GameObject cue = Img("TenSecond" + i, ui, false).gameObject;
			cue.With<Third_BS_TenSecond_DradaVex>();
			return cue;
		});
		// Eight panels, given the indexes 0 to 7.
		manager.PanelObj = Each(8, i =>
		{
			var panel = Img("Panel" + i, ui).gameObject.With<Third_BS_Panel_DradaVex>();
			panel.index = i;
			return panel;
		});
		manager.adMakeCard = Clip("MakeCard");
		manager.adCardMove = Clip("CardMove");

		// The timer starts inactive. Its text starts at "60.0", and its setEnd is the result
		// object.
		manager.timerUI = Obj("Timer", ui, false);
		manager.timerUI.With<AudioSource>();
		var timer = manager.timerUI.With<Third_BS_Time_DradaVex>();
		timer.textTime = Label("TimeText", manager.timerUI, "60.0");
		timer.timeObj = manager.timerUI.transform;
		timer.setEnd = s.result;
		timer.adTimer = new[] { Clip("Timer") };
		timer.adThirty = Clip("Thirty");
		timer.adTen = Clip("Ten");
	}

	static void Fourth()
	{
		Stage s = Minigame(3, 0);
		var manager = s.bs.With<Fourth_BSManager_DradaVex>();
		manager.playerObj = s.characters;
		manager.playerName = s.names;
		manager.playerScoreText = s.scores;
		manager.penaltyObj = s.trays;
		manager.rankObj = s.ranks;
		manager.setEnd = s.result;
		GameObject floor = Obj("Floor");
		// i runs 1 to 4, placing line1 to line4 under Floor at x -200, 0, 200 and 400, all at y
		// -200.
		for (int i = 1; i <= 4; i++) Obj("line" + i, floor).At(-400 + 200 * i, -200);
		// Three separate box assets, each an image with the Box sprite.
		manager.floorBox = Each(3, i =>
		{
			Image box = Img("Box", null);
			box.sprite = Sprite("Box");
			return Engine.Asset(box.gameObject);
		});
		GameObject shadow = Img("BoxShadow", null).gameObject;
		shadow.With<Fourth_BoxShadow_DradaVex>();
		manager.Shadow = Engine.Asset(shadow);
		manager.uiBoxCountText = Label("BoxCount", s.bs, "");
		manager.fourthEffect = Obj("BoxEffect", s.bs).With<Animator>();
		// Choices 0 and 1 sit at x -1500 and choices 2 and 3 at x 1500. Even ones are at y 150 and
		// odd ones at -150, so Choice0 is top left and Choice3 is bottom right.
		manager.swipeManager = Each(4, i => Obj("Choice" + i, s.bs).At(i < 2 ? -1500 : 1500, i % 2 == 0 ? 150 : -150));
		// Each arrow is under its number, so that it pairs with it under the name the script gives the number.
		manager.swipeText = Each(4, i => Label("Number" + i, manager.swipeManager[i].gameObject, ""));
		manager.swipeObject = Each(4, i => Img("Swipe" + i, manager.swipeText[i].gameObject, false));
		manager.swipeRender = Directions();
		// Five sprites, Count0 to Count4.
		manager.CountObj = Sprites("Count", 5);
		Img("CountObj", s.bs).enabled = false;
		manager.adBox = Clip("Box");
		manager.adDropBox = Clip("DropBox");
		manager.adLastDropBox = Clip("LastDropBox");
	}

	/// <summary>Fish caught in each round block: rows 0-3 play 5 fish, 4-7 5, 8-11 6, and so on.</summary>
	static readonly int[] FishPerBlock = { 5, 5, 6, 7, 8, 9, 9, 10, 10, 11 };

	static void Fifth()
	{
		Stage s = Minigame(4, 0);
		var manager = s.bs.With<Fifth_BSManager_DradaVex>();
		manager.playerObj = s.characters;
		manager.playerName = s.names;
		manager.playerScoreText = s.scores;
		manager.penaltyObj = s.trays;
		manager.rankObj = s.ranks;
		manager.setEnd = s.result;
		GameObject cats = Obj("Cats");
		var catObjs = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject cat = catObjs[i] = Img("Cat" + i, cats).gameObject;
			// Cats sit at x -570, -190, 190 and 570, at y 240, each with its number as playerNum.
			cat.At(-570 + 380 * i, 240);
			cat.With<Animator>();
			cat.With<AudioSource>();
			var player = cat.With<Fifth_BS_Player_DradaVex>();
			player.playerNum = i;
			player.adCat = Clip("Cat");
		}
		Obj("Fish");
		GameObject effects = Obj("FishEffects");
		GameObject[] splashIn = Each(4, i => Img("FishIn" + i, effects, false).gameObject);
		GameObject[] splashOut = Each(4, i => Img("FishOut" + i, effects, false).gameObject);
		// Each of the eight inactive splash objects gets an Animator.
		foreach (GameObject splash in splashIn) splash.With<Animator>();
		foreach (GameObject splash in splashOut) splash.With<Animator>();
		// One fish template. It gets both splash arrays and is passed to Engine.Asset as the
		// manager's fishObj.
		GameObject fish = Img("FishTemplate", null).gameObject;
		fish.With<Animator>();
		fish.With<AudioSource>();
		var fishScript = fish.With<Fifth_Fish_DradaVex>();
		fishScript.startEffect = splashIn;
		fishScript.endEffect = splashOut;
		fishScript.adIn = Clip("FishIn");
		manager.fishObj = Engine.Asset(fish);
		manager.gameRoundText = Each(4, i => Label("Catches" + i, s.bs, ""));
		// Each swipe sign is an inactive child of its own cat.
		manager.swipeObject = Each(4, i => Img("Swipe" + i, catObjs[i], false));
		manager.swipeRender = Directions();
		// In row r, cat r % 4 catches the most fish, and the others one, two and three fewer.
		manager.arrayRound = Each(40, row => new arrayCount
		{
			variable = Each(4, cat => FishPerBlock[row / 4] - 1 - (cat - row % 4 + 4) % 4)
		});
	}
}
