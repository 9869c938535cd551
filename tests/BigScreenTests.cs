/*
 * Jobs of the big-screen app, each through the scenes the example builds, with phones played by
 * the test through the room library.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UXLib;
using UXLib.User;
using Xunit;
using static Play;

public class BigScreenTests
{
	/// <summary>
	/// This is an expression-bodied property, so each read runs the lookup again by type and the
	/// object name HostScene. After a scene change it therefore gives whatever that lookup finds
	/// then.
	/// </summary>
	static HostGameManager_DradaVex Lobby => Get<HostGameManager_DradaVex>("HostScene");
	/// <summary>
	/// Seats count from 0. Seat 1's label is the Text at the path NameObj/GameObject under Player1.
	/// If that path is missing, Transform.Find gives null and GetComponent throws.
	/// </summary>
	static Text SeatName(int seat) => Find("Player" + seat).transform.Find("NameObj/GameObject").GetComponent<Text>();

	[Fact]
	public void OpensARoomThatTakesTwoPhones()
	{
		HostWithPhones(2);
		Assert.Equal(UXConnectController.GetRoomNumberString(), TextOf("RoomNumber"));
		Assert.True(Find("FreeVersion").activeSelf);
		var third = new TestPhone();
		// The wait ends when the host's answer sets a nonzero joinError. Only after that is joined
		// checked, because the two seats are already taken.
		Until(() => third.joinError != 0, 10, "the third phone's answer");
		Assert.False(third.joined);
	}

	[Fact]
	public void JoiningLightsASeatAndLeavingTheLobbyCompactsTheSeats()
	{
		TestPhone[] phones = HostWithPhones(2);
		Assert.True(Lobby.effectObj[0].activeSelf && Lobby.effectObj[1].activeSelf);
		// With two phones, the seat effects are lit for seats 0 and 1 only.
		Assert.False(Lobby.effectObj[2].activeSelf);
		Until(() => phones[0].fromHost.Contains("UserCount,2"), 5, "the user count");
		phones[0].Send("SendName,0,Ann");
		phones[1].Send("SendName,1,Ben");
		Until(() => SeatName(1).text == "Ben", 5, "Ben's name");

		phones[0].client.Clear();
		// Once seat 0's phone is cleared, Ben is expected to move down to seat 0 and the names to
		// follow.
		Until(() => phones[1].Seat == 0, 5, "Ben to move to seat 0");
		Until(() => Host.iPlayerName[0] == "Ben", 5, "the names to move down");
		Assert.Equal(new[] { "Ben", "", "", "" }, Host.iPlayerName);
		// A -1 marks an empty seat. In the lobby the remaining player is moved down to fill the
		// gap.
		Assert.Equal(new[] { 0, -1, -1, -1 }, Host.UserConnectState);
		For(1);
		Assert.Equal("Ben", SeatName(0).text);
		Assert.True(Lobby.effectObj[0].activeSelf);
	}

	[Fact]
	public void ANameShowsUnderItsSeatCutToEightOrFiveWideCharacters()
	{
		TestPhone[] phones = HostWithPhones(2);
		phones[0].Send("SendName,0,Alexandria");
		phones[1].Send("SendName,1,가나다라마바");
		Until(() => SeatName(0).enabled && SeatName(1).enabled, 5, "the name labels");
		// Alexandria has ten Latin letters and keeps its first eight. The six Hangul syllables,
		// which are wide characters, keep their first five.
		Assert.Equal("Alexandr", SeatName(0).text);
		Assert.Equal("가나다라마", SeatName(1).text);
		phones[0].Send("SendName,0,Al");
		Until(() => SeatName(0).text == "Al", 5, "a short name whole");
	}

	[Fact]
	public void ReadyAndWaitMoveTheSeatsReadyLabel()
	{
		TestPhone[] phones = HostWithPhones(2);
		phones[1].Send("SendName,1,Ben");
		Until(() => SeatName(1).enabled, 5, "the name label");
		Transform ready = Find("Player1").transform.Find("NameObj/Ready");
		phones[1].client.SetPlayerState(UXUser.LobbyState.Ready);
		// Ready shows the label at full height at y -39. Wait flattens it to height 0 at y 36.
		Until(() => ready.localScale.y == 1 && ready.localPosition.y == -39, 5, "the Ready label to show");
		phones[1].client.SetPlayerState(UXUser.LobbyState.Wait);
		Until(() => ready.localScale.y == 0 && ready.localPosition.y == 36, 5, "the Ready label to hide");
		// With two phones in the room, the first-user popup never appears.
		Assert.Null(Find("FirstUserPopup"));
	}

	[Fact]
	public void AReadyPlayerAloneSeesTheFirstUserPopupForTwoAndAHalfSeconds()
	{
		TestPhone[] phones = HostWithPhones(1);
		phones[0].client.SetPlayerState(UXUser.LobbyState.Ready);
		Until(() => Find("FirstUserPopup") != null, 5, "the popup");
		// Both times count from when the popup was first seen. It is still there after 2.3 s and
		// gone by 2.7 s, which brackets a 2.5 s display.
		For(2.3f);
		Assert.NotNull(Find("FirstUserPopup"));
		For(0.4f);
		Assert.Null(Find("FirstUserPopup"));
	}

	[Fact]
	public void WhenEveryPhoneIsReadyAllGoToGameSelect()
	{
		TestPhone[] phones = HostWithPhones(2);
		ToGameSelect(phones);
		Until(() => phones[1].fromHost.Contains("GameSelectClient"), 5, "the phones' game select");
		Assert.Contains("MainUser", phones[0].fromHost);
		Assert.Contains("GameSelectClient", phones[0].fromHost);
		// Only the phone in seat 0 is told it is the main user.
		Assert.DoesNotContain("MainUser", phones[1].fromHost);
	}

	[Fact]
	public void TheMainUserPicksAGameOnceTheIntroHasEnded()
	{
		TestPhone[] phones = HostWithPhones(2);
		ToGameSelect(phones);
		// This first pick and arrow press come while the intro is still running and must change
		// nothing. After 2 more seconds plus 8, the same pick is made again.
		phones[0].Send("GameSelect,3");
		Engine.Key(KeyCode.RightArrow);
		For(2);
		Assert.Equal("GameSelect_BS", Application.loadedLevelName);
		For(8);
		phones[0].Send("GameSelect,3");
		For(0.5f);
		Engine.Key(KeyCode.RightArrow);
		Until(() => Application.loadedLevelName == "Second_BS", 30, "the quiz game");
		Until(() => phones[1].fromHost.Contains("SecondGameClient"), 5, "the phones' quiz controller");
		// Choice 3 leads to the quiz scene, Second_BS, and not to the fourth game's controller.
		Assert.DoesNotContain("FourthGameClient", phones[1].fromHost);
	}

	[Fact]
	public void TheTutorialWaitsForTheMainUsersSkip()
	{
		TestPhone[] phones = HostWithPhones(2);
		ToGameSelect(phones);
		Pick(() => Engine.Key(KeyCode.LeftArrow), "First_BS");
		Until(() => Find("TutorialString") != null, 10, "the tutorial text");
		Until(() => phones[0].fromHost.Contains("TutoSkip"), 5, "TutoSkip");
		Assert.DoesNotContain("TutoSkip", phones[1].fromHost);
		For(1);
		Assert.StartsWith(" This game", TextOf("Dialog"));
		phones[0].Send("Skip");
		// The second Skip must not produce a second SkipSuccess, which the Single check at the end
		// confirms.
		phones[0].Send("Skip");
		Until(() => phones[1].fromHost.Contains("SkipSuccess"), 5, "SkipSuccess");
		Until(() => TextOf("HowToPlay") == "Ready", 2, "the Ready sign");
		Until(() => TextOf("RoundText") == "Round\n1", 10, "the first round");
		Assert.Single(phones[1].fromHost, msg => msg == "SkipSuccess");
	}
	[Fact]
	public void TheGameSelectIndexMapsToTheFiveMinigames()
	{
		TestPhone[] phones = HostWithPhones(2);
		ToGameSelect(phones);
		// The game-select index runs from 0 to 4 and picks both the scene and the phones'
		// controller at the same position.
		string[] scenes = { "Fifth_BS", "First_BS", "Fourth_BS", "Second_BS", "Third_BS" };
		string[] clients = { "FifthGameClient", "FirstGameClient", "FourthGameClient", "SecondGameClient", "ThirdGameClient" };
		for (int choice = 0; choice < 5; choice++)
		{
			Pick(phones[0], choice, scenes[choice]);
			Until(() => phones[1].fromHost.Contains(clients[choice]), 5, clients[choice]);
			// GameStart(0) is expected to return to GameSelect_BS before the next choice is
			// picked.
			Host.GameStart(0);
			Until(() => Application.loadedLevelName == "GameSelect_BS", 5, "game select");
		}
	}

	[Fact]
	public void CommandsOutsideTheirSceneOrFromSeatsBeyondFourAreDropped()
	{
		TestPhone[] phones = HostWithPhones(2);
		MethodInfo onReceived = typeof(LobbyHost_DradaVex).GetMethod("OnReceived", BindingFlags.Instance | BindingFlags.NonPublic);
		// The private handler is called directly with seat 4, which is past the four seats, and
		// with seat -1. Both commands must be dropped.
		onReceived.Invoke(Host, new object[] { 4, "SendName,4,Eve" });
		onReceived.Invoke(Host, new object[] { -1, "GoToLobby" });
		ToGameSelect(phones);
		phones[0].Send("SendName,0,Zed");
		// A lobby command and in-game commands sent during game select must also be ignored, and
		// none of them may log an exception.
		phones[0].Send("FirstSwipe,1");
		phones[0].Send("Retry");
		For(0.5f);
		Assert.Equal(new[] { "", "", "", "" }, Host.iPlayerName);
		Assert.Equal("GameSelect_BS", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void APhoneLeavingAGameEmptiesItsSeatAndTheLastOneLeavingQuits()
	{
		TestPhone[] phones = HostGame("First_BS", 1, false);
		Assert.True(Find("Character0") != null && Find("Character1") != null);
		phones[0].client.Clear();
		Until(() => Host.UserConnectState[0] == -1, 5, "seat 0 to empty");
		// During a game the seats do not close up: seat 1 stays where it is and seat 0 is left
		// empty.
		Assert.Equal(new[] { -1, 1, -1, -1 }, Host.UserConnectState);
		Assert.Null(Find("Character0"));
		Until(() => phones[1].fromHost.Contains("MainUser"), 5, "MainUser for seat 1");
		Assert.Equal(1, phones[1].Seat);
		Assert.False(Engine.QuitRequested);
		phones[1].client.Clear();
		// When the last phone leaves, the big screen asks to quit.
		Until(() => Engine.QuitRequested, 5, "the quit");
	}

	[Fact]
	public void PauseFreezesTheGameUntilResume()
	{
		TestPhone[] phones = HostGame("First_BS", 1, false);
		phones[1].Send("Pause");
		Until(() => Time.timeScale == 0, 5, "the pause");
		Assert.True(Host.obj_Pause.activeSelf);
		string left = TextOf("TapTime");
		// The tray is shown during the pause. Its y position stays at 2000 and TapTime stays the
		// same for two paused seconds.
		MinigameTests.TrayOf(1).SetActive(true);
		For(2);
		Assert.Equal(left, TextOf("TapTime"));
		Assert.Equal(2000, MinigameTests.TrayOf(1).transform.localPosition.y);
		Until(() => phones[0].fromHost.Contains("Pause"), 5, "the echo");
		phones[1].Send("Resume");
		Until(() => Time.timeScale == 1 && !Host.obj_Pause.activeSelf, 5, "the resume");
		For(2);
		Assert.NotEqual(left, TextOf("TapTime"));
		// After resuming, the countdown moves again, and the heart for seat 1 is still Heart3.
		Assert.True(MinigameTests.Heart(1).IsName("Heart3"));
		Until(() => phones[0].fromHost.Contains("Resume"), 5, "the echo");
	}

	[Fact]
	public void GoToLobbyEndsTheGameAndBringsEveryoneBack()
	{
		TestPhone[] phones = HostWithPhones(2);
		ToGameSelect(phones);
		// A phone that is not the main user can send everyone back to the lobby.
		phones[1].Send("GoToLobby");
		Until(() => Application.loadedLevelName == "ConnectHost", 5, "the lobby scene");
		Until(() => phones[1].fromHost.Contains("Lobby") && phones[1].gameEnded, 5, "the phones to hear");
		// Only one lobby host exists after the return. Going from the lobby to game select must
		// also work a second time.
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(LobbyHost_DradaVex)));
		Until(() => Find("RoomNumber") != null && TextOf("RoomNumber") == UXConnectController.GetRoomNumberString(), 5, "the room number");
		ToGameSelect(phones);
	}
	[Fact]
	public void WithoutASkipTheGameStartsAfterThirtySeconds()
	{
		TestPhone[] phones = HostGame("Third_BS", 4, false);
		// After 29 seconds no SkipSuccess has been sent yet. Within 3 more seconds it is sent with
		// no Skip at all, and TapTime reads 0.
		For(29);
		Assert.DoesNotContain("SkipSuccess", phones[0].fromHost);
		Until(() => phones[0].fromHost.Contains("SkipSuccess"), 3, "SkipSuccess");
		Assert.Equal("0", TextOf("TapTime"));
		// A Skip sent after the automatic start must not add a second SkipSuccess.
		phones[0].Send("Skip");
		Until(() => Get<Third_BSManager_DradaVex>("BS").bMake, 10, "the cards");
		Assert.Single(phones[0].fromHost, msg => msg == "SkipSuccess");
	}
	[Fact]
	public void TheBigScreensClosingPopupEndsTheGameInTheRoomBeforeItQuits()
	{
		TestPhone[] phones = HostWithPhones(1);
		// Escape is expected to open the closing popup within a second. The app quits within 12
		// seconds, and the room's game is ended for the phone.
		Engine.Key(KeyCode.Escape);
		Until(() => Find("GamesClosePopup") != null, 1, "the closing popup");
		Until(() => Engine.QuitRequested, 12, "the quit");
		Until(() => phones[0].gameEnded, 5, "the room to end its game");
	}
}
