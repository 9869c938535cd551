/*
 * The engine's part: stand-ins for the phone app's scenes, built as HostScenes builds the big
 * screen's. On the phone the popup object comes before "Lobby", and the lobby before the screens.
 */
using UnityEngine;
using UnityEngine.UI;
using UXLib;
using static SceneKit;

public static class PhoneScenes
{
	/// <summary>
	/// First and Third build a controller of type 2, and the other three minigames one of type 4,
	/// each with its own send string.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("ConnectClient_DradaVex", ConnectClient);
		Engine.RegisterScene("GameSelect_PS_DradaVex", GameSelect);
		Engine.RegisterScene("First_PS_DradaVex", () => Controller("FirstSwipe", 2));
		Engine.RegisterScene("Second_PS_DradaVex", () => Controller("SecondSwipe", 4));
		Engine.RegisterScene("Third_PS_DradaVex", () => Controller("ThirdSwipe", 2));
		Engine.RegisterScene("Fourth_PS_DradaVex", () => Controller("FourthSwipe", 4));
		Engine.RegisterScene("Fifth_PS_DradaVex", () => Controller("FifthSwipe", 4));
		Engine.RegisterScene("2_RoomNumber", RoomNumber);
	}

	/// <summary>The phone's screen, drawn at 720 by 1280.</summary>
	static GameObject Canvas()
	{
		// Every phone scene makes its own root "Canvas" with this reference resolution.
		GameObject canvas = Obj("Canvas");
		canvas.With<CanvasScaler>().referenceResolution = new Vector2(720, 1280);
		return canvas;
	}

	static void ConnectClient()
	{
		// Built before "Lobby", as on the big screen, but with host false.
		HostScenes.Popups(false);
		GameObject lobby = Obj("Lobby");
		lobby.With<LobbyClient>();
		Obj("AndroidManager", lobby).With<UXAndroidManager>();

		GameObject canvas = Canvas();
		var manager = canvas.With<ClientGameManager_DradaVex>();
		manager.backGround = Img("Background", canvas);
		manager.LobbyImage = Sprites("LobbyBackground", 4);
		manager.PhoneLogo = Img("PhoneLogo", canvas).gameObject;
		manager.backdrop = Label("Backdrop", canvas, "Joining the room...").gameObject;
		// Starts inactive and holds the four player images, the name input and the ready button.
		manager.clientObj = Obj("ClientObj", canvas, false);
		manager.Player = Each(4, i => Img("Player" + i, manager.clientObj, false).gameObject);
		manager.inputBox = Obj("NameInput", manager.clientObj).With<InputField>();
		// The name input's text label is a child named "Text".
		manager.inputText = Label("Text", manager.inputBox.gameObject, "");
		manager.ClientReadyBtn = Img("ReadyButton", manager.clientObj, false).gameObject.With<Button>();
		manager.ClientReadySprite = Sprites("ReadyButton", 2);
		manager.inapp = Obj("Store", canvas).With<PremiumVersionStore>();
	}

	static void GameSelect()
	{
		GameObject canvas = Canvas();
		Img("Image", canvas);
		var manager = canvas.With<GameSelect_PSManager_DradaVex>();
		manager.GameSelectImage = Sprites("GameSelect", 4);
		manager.MainBtn = Obj("MainButtons", canvas, false);
		Label("LobbyButton", manager.MainBtn, "Lobby");
	}

	/// <summary>A minigame's controller: type 2 takes left and right, type 4 all four ways.</summary>
	static void Controller(string sendString, int type)
	{
		// Both the two-way and four-way image sets are given whatever the type.
		GameObject canvas = Canvas();
		Img("Image", canvas);
		var swipe = canvas.With<PSSwipe_DradaVex>();
		swipe.sendString = sendString;
		swipe.Type = type;
		swipe.Swipe2Image = Sprites("Swipe2Controller", 4);
		swipe.Swipe4Image = Sprites("Swipe4Controller", 4);
		swipe.ResultImage = Sprites("ResultController", 4);
		swipe.SwipeSprite = Sprites("SwipeArrow", 4);
		swipe.SwipeObj = Img("SwipeArrow", canvas);
		swipe.SwipeObj.enabled = false;
		GameObject button = Img("PauseButton", canvas).gameObject;
		// The PAUSED label starts inactive, under the pause button.
		button.With<PauseManager_DradaVex>().pauseObj = Label("Paused", button, "PAUSED", false).gameObject;
	}

	static void RoomNumber()
	{
		GameObject canvas = Canvas();
		// Only the two components are added; none of their fields are set.
		Obj("RoomNumberWindow", canvas).With<RoomNumberWindow>();
		Obj("NumberPad", canvas).With<NumberPad>();
	}
}
