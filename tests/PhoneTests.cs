/*
 * Jobs of the phone app, each through the scenes the example builds, with the big screen played by
 * the test through the room library.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UXLib;
using UXLib.User;
using Xunit;
using static Play;

/// <summary>
/// Loads the phone app's scenes, either directly or by host messages sent through TestHost, and
/// drives them with drags, taps, keys and SendMessage calls. Left, Right, Down and Up drag 300
/// pixels along one axis from a fixed point. UntilGot waits until the host's received messages
/// match the expected list exactly and in order, so any extra or missing message fails the wait.
/// </summary>
public class PhoneTests
{
	static void Left() => Engine.Drag(500, 600, 200, 600);
	static void Right() => Engine.Drag(200, 600, 500, 600);
	static void Down() => Engine.Drag(360, 900, 360, 600);
	static void Up() => Engine.Drag(360, 600, 360, 900);

	static void UntilScene(string scene) => Until(() => Application.loadedLevelName == scene, 5, scene);

	static void UntilGot(TestHost host, params string[] messages)
	{
		// The failure text lists the messages that did arrive.
		Until(() => host.received.Select(r => r.msg).SequenceEqual(messages), 5, string.Join(" ", messages) + " (got " + string.Join(" ", host.received.Select(r => r.msg)) + ")");
	}

	[Fact]
	public void ThePhoneJoinsAndItsCharacterFollowsItsSeat()
	{
		Start(null);
		var host = new TestHost();
		Until(() => host.opened, 10, "the room");
		var first = new TestPhone();
		// The first phone takes seat 0, so the scene's own client joins as seat 1.
		Until(() => first.joined, 10, "the first phone");
		Engine.LoadScene("ConnectClient_DradaVex");
		Until(() => UXClientController.Instance.IsJoined(), 10, "the phone to join");
		For(0.1f);
		var m = Get<ClientGameManager_DradaVex>("Canvas");
		Assert.Equal(1, Lobby.i_PlayerID);
		Assert.True(m.Player[1].activeSelf && !m.Player[0].activeSelf);
		Assert.Equal(m.LobbyImage[1], m.backGround.sprite);
		// No Backdrop object is expected in the lobby.
		Assert.Null(Find("Backdrop"));

		host.Send("GameSelectClient");
		UntilScene("GameSelect_PS_DradaVex");
		host.Send("Lobby");
		UntilScene("ConnectClient_DradaVex");
		For(0.1f);
		m = Get<ClientGameManager_DradaVex>("Canvas");
		// Clearing the first phone's client frees seat 0, and the remaining phone moves down into
		// it.
		first.client.Clear();
		Until(() => Lobby.i_PlayerID == 0, 5, "the seat to move down");
		For(0.1f);
		Assert.True(m.Player[0].activeSelf && !m.Player[1].activeSelf);
		Assert.Equal(m.LobbyImage[0], m.backGround.sprite);
	}

	[Fact]
	public void AFailedJoinGoesToTheRoomNumberScreenWithItsError()
	{
		Start(null);
		// With no host in room 5 the join fails and the room number screen gets error code 1.
		UXConnectController.SetRoomNumber(5);
		Engine.LoadScene("ConnectClient_DradaVex");
		Until(() => Application.loadedLevelName == "2_RoomNumber", 10, "the room number screen");
		Assert.Equal(1, RoomNumberWindow.latest_errCode);
	}

	[Fact]
	public void TheLobbyControllerSendsTheNameAndTogglesReady()
	{
		TestHost host = PhoneInRoom();
		var m = Get<ClientGameManager_DradaVex>("Canvas");
		Assert.False(UXPlayerController.Instance.IsPremium);
		m.inputBox.text = "Zoe";
		Find("Canvas").SendMessage("GetMessageName", "1");
		// The name message carries the seat 0 and the typed name.
		UntilGot(host, "SendName,0,Zoe,Right:");
		Assert.True(m.ClientReadyBtn.gameObject.activeSelf);

		Find("Canvas").SendMessage("UIReadyBtn");
		// Each press of the ready button sends one state: Ready, then Wait, with the sprite
		// switching to match.
		Until(() => host.states.Count == 1, 5, "Ready");
		Assert.Equal(m.ClientReadySprite[1], m.ClientReadyBtn.image.sprite);
		Find("Canvas").SendMessage("UIReadyBtn");
		Until(() => host.states.Count == 2, 5, "Wait");
		Assert.Equal(new[] { (0, UXUser.LobbyState.Ready), (0, UXUser.LobbyState.Wait) }, host.states);
		Assert.Equal(m.ClientReadySprite[0], m.ClientReadyBtn.image.sprite);
	}

	[Fact]
	public void ThePhoneFollowsTheHostsScenesAndStates()
	{
		TestHost host = PhoneInRoom();
		host.Send("UserCount,2");
		// UserCount sets the lobby's player count.
		Until(() => Lobby.iPlayerCount == 2, 5, "the user count");
		host.Send("GameSelectClient");
		UntilScene("GameSelect_PS_DradaVex");
		// Only the seat that gets MainUser shows MainButtons.
		host.host.SendDataTo(0, "MainUser");
		Until(() => Find("MainButtons") != null, 5, "the main user's buttons");
		host.Send("FirstGameClient");
		UntilScene("First_PS_DradaVex");
		var swipe = Get<PSSwipe_DradaVex>("Canvas");
		host.Send("TutoSkip");
		Until(() => swipe.bSkip, 5, "TutoSkip");
		host.Send("SkipSuccess");
		Until(() => !swipe.bSkip, 5, "SkipSuccess");
		host.Send("ResultStart");
		Until(() => Get<Image>("Image").sprite == swipe.ResultImage[0], 5, "the result controller");
		host.Send("Result");
		Until(() => swipe.bResult, 5, "Result");
		host.Send("ResultSuccess");
		Until(() => !swipe.bResult, 5, "ResultSuccess");
		host.Send("Lobby");
		UntilScene("ConnectClient_DradaVex");
		For(0.1f);
		// Returning to the lobby keeps a single LobbyClient.
		Assert.Single(Object.FindObjectsOfType(typeof(LobbyClient)));
		Assert.True(Get<ClientGameManager_DradaVex>("Canvas").Player[0].activeSelf);
		// Clearing the host's side raises the host-disconnected popup.
		host.host.Clear();
		Until(() => Find("HostDisconnectedPopup") != null, 5, "the host-disconnected popup");
	}

	[Fact]
	public void OnlyTheMainUsersSwipesPickAGame()
	{
		TestHost host = PhoneInRoom();
		host.Send("GameSelectClient");
		UntilScene("GameSelect_PS_DradaVex");
		Left();
		For(0.2f);
		// Before MainUser the swipes send nothing.
		Assert.Empty(host.received);
		host.host.SendDataTo(0, "MainUser");
		Until(() => Lobby.bMainUser, 5, "MainUser");
		Left();
		Right();
		Down();
		Up();
		Engine.Tap(360, 640);
		// Left, Right, Down, Up and a tap send game choices 1, 2, 0, 3 and 4.
		UntilGot(host, "GameSelect,1", "GameSelect,2", "GameSelect,0", "GameSelect,3", "GameSelect,4");
		Find("Canvas").SendMessage("GoToLobby");
		Until(() => host.Got("GoToLobby"), 5, "GoToLobby");
		Find("Canvas").SendMessage("ApplicationExit");
		For(0.1f);
		Assert.NotNull(Find("GamesClosePopup"));
	}

	[Fact]
	public void ASwipeSendsTheGamesDirectionTheSkipAndTheResultChoice()
	{
		TestHost host = PhoneInRoom();
		host.Send("FirstGameClient");
		UntilScene("First_PS_DradaVex");
		Left();
		Right();
		Down();
		Up();
		// Only left and right count in this game, as 1 and 2; down and up send nothing.
		UntilGot(host, "FirstSwipe,1", "FirstSwipe,2");
		host.host.SendDataTo(0, "MainUser");
		host.Send("TutoSkip");
		Until(() => Get<PSSwipe_DradaVex>("Canvas").bSkip, 5, "TutoSkip");
		// During the tutorial the main user's tap sends Skip; after Result, left and right send
		// Retry and Select.
		Engine.Tap(360, 640);
		For(0.1f);
		host.Send("SkipSuccess");
		host.Send("Result");
		Until(() => Get<PSSwipe_DradaVex>("Canvas").bResult, 5, "Result");
		Left();
		Right();
		UntilGot(host, "FirstSwipe,1", "FirstSwipe,2", "Skip", "Retry", "Select");
	}

	[Fact]
	public void FourWayGamesTakeDownAndUpAndNoDragBetweenTheDirections()
	{
		TestHost host = PhoneInRoom();
		host.Send("SecondGameClient");
		UntilScene("Second_PS_DradaVex");
		Down();
		Up();
		// Drags between two directions send nothing, so only down, up and left arrive, as 0, 3 and
		// 1.
		Engine.Drag(400, 600, 200, 465);
		Engine.Drag(400, 600, 200, 740);
		Left();
		UntilGot(host, "SecondSwipe,0", "SecondSwipe,3", "SecondSwipe,1");
		host.Send("Result");
		Until(() => Get<PSSwipe_DradaVex>("Canvas").bResult, 5, "Result");
		Left();
		For(0.2f);
		// After Result the left drag sends nothing, so the count stays at 3.
		Assert.Equal(3, host.received.Count);
	}

	[Fact]
	public void ThePauseButtonAsksTheHostAndShowsItsEcho()
	{
		TestHost host = PhoneInRoom();
		host.Send("ThirdGameClient");
		UntilScene("Third_PS_DradaVex");
		Find("PauseButton").SendMessage("PauseBtn");
		UntilGot(host, "Pause");
		// The paused state follows the host's echo, not the button press.
		host.Send("Pause");
		Until(() => Find("Paused") != null, 5, "the paused state");
		Find("PauseButton").SendMessage("PauseBtn");
		UntilGot(host, "Pause", "Resume");
		host.Send("Resume");
		Until(() => Find("Paused") == null, 5, "the paused state to go");
	}

	[Fact]
	public void TheBackKeyOpensTheClosingPopupThatCountsDownTellsTheHostAndQuits()
	{
		TestHost host = PhoneInRoom();
		Engine.Key(KeyCode.Escape);
		For(0.1f);
		Assert.NotNull(Find("GamesClosePopup"));
		// The popup counts down from 10 and shows 6 after 4 s; the quit and AppExit follow when it
		// reaches zero.
		Assert.Equal("It will exit in\r\n10 seconds", TextOf("AutoExitText"));
		For(4);
		Assert.Equal("It will exit in\r\n6 seconds", TextOf("AutoExitText"));
		Assert.False(Engine.QuitRequested);
		Until(() => Engine.QuitRequested, 8, "the quit");
		UntilGot(host, "AppExit");
	}

	[Fact]
	public void ASecondBackPressWithinThreeSecondsQuitsAtOnce()
	{
		TestHost host = PhoneInRoom();
		Engine.Key(KeyCode.Escape);
		For(3.2f);
		Engine.Key(KeyCode.Escape);
		For(0.1f);
		// A second press after 3.2 s only restarts the window; one 2.5 s later falls inside it and
		// quits at once.
		Assert.False(Engine.QuitRequested);
		For(2.5f);
		Engine.Key(KeyCode.Escape);
		For(0.1f);
		Assert.True(Engine.QuitRequested);
	}
	[Fact]
	public void ReturnFromTheHostQuitsAndLeavesTheRoom()
	{
		TestHost host = PhoneInRoom();
		host.Send("Return");
		Until(() => Engine.QuitRequested, 5, "the quit");
		For(0.1f);
		// Return quits, removes the lobby object and disconnects the client.
		Assert.Null(Find("_CSPLobby"));
		Assert.False(UXClientController.Instance.IsConnected());
	}
}
