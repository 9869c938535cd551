/*
 * The tests' world: one engine world run as fast as the network lets it, the room server stand-in
 * in-process on loopback, and the other side of the room played through the real UXLib stand-in.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using RoomServer;
using UnityEngine;
using UnityEngine.UI;
using UXLib;
using UXLib.User;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	static Server server;
	static readonly List<UXConnectController> others = new List<UXConnectController>();

	/// <summary>A fresh world at the scene (none for null), with every connection of the last test closed.</summary>
	public static void Start(string scene)
	{
		if (server == null)
		{
			server = new Server();
			server.Start();
			HostScenes.Register();
			PhoneScenes.Register();
		}
		foreach (LobbyClient lobby in UnityEngine.Object.FindObjectsOfType(typeof(LobbyClient))) lobby.Clear();
		foreach (UXConnectController other in others) other.Clear();
		others.Clear();
		UXClientController.Instance.Clear();
		Engine.Reset(7);
		UXHostController.Instance.Clear();
		Unsubscribe(UXHostController.Instance);
		Unsubscribe(UXClientController.Instance);
		if (scene != null) Engine.LoadScene(scene);
	}

	/// <summary>The apps' controllers live as long as the process; a script destroyed between
	/// tests without its own clean-up may leave a handler on them.</summary>
	static void Unsubscribe(UXConnectController controller)
	{
		for (Type t = controller.GetType(); t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(controller, null);
	}

	public static void Track(UXConnectController other) => others.Add(other);

	/// <summary>One frame, then the test's own controllers hear what arrived; about a millisecond
	/// of real time passes for each frame, so the network keeps up.</summary>
	public static void Frame()
	{
		Engine.Step();
		foreach (UXConnectController other in others.ToArray()) other.Run();
		Thread.Sleep(1);
	}

	public static void For(float seconds)
	{
		for (int frames = (int)Math.Round(seconds / Engine.FrameTime); frames > 0; frames--) Frame();
	}

	/// <summary>Runs frames until the condition holds, failing after the given seconds of game time.</summary>
	public static void Until(Func<bool> condition, float seconds, string what)
	{
		for (float t = 0; !condition(); t += Engine.FrameTime)
		{
			Assert.True(t < seconds, "timed out waiting for " + what);
			Frame();
		}
	}

	public static GameObject Find(string name) => GameObject.Find(name);
	public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
	public static string TextOf(string name) => Get<Text>(name).text;
	public static LobbyHost_DradaVex Host => Get<LobbyHost_DradaVex>("_CSPLobby");
	public static LobbyClient Lobby => Get<LobbyClient>("_CSPLobby");

	/// <summary>The big screen in its lobby with the given number of phones joined.</summary>
	public static TestPhone[] HostWithPhones(int count)
	{
		Start("ConnectHost");
		Until(() => Find("RoomNumber") != null && TextOf("RoomNumber").Length == 5, 10, "the room number on screen");
		var phones = new TestPhone[count];
		for (int i = 0; i < count; i++)
		{
			phones[i] = new TestPhone();
			TestPhone phone = phones[i];
			Until(() => phone.joined, 10, "phone " + i + " to join");
		}
		Until(() => Host.iPlayerCount == count, 10, "the host to count the phones");
		return phones;
	}

	/// <summary>The phones all Ready; the room counts down and the big screen goes to game select.</summary>
	public static void ToGameSelect(TestPhone[] phones)
	{
		foreach (TestPhone phone in phones) phone.client.SetPlayerState(UXUser.LobbyState.Ready);
		Until(() => Application.loadedLevelName == "GameSelect_BS", 120, "game select");
	}

	/// <summary>The main phone's pick on game select.</summary>
	public static void Pick(TestPhone main, int choice, string scene) => Pick(() => main.Send("GameSelect," + choice), scene);

	/// <summary>A pick on game select, made again every half second until the intro has ended and
	/// the game loads.</summary>
	public static void Pick(Action pick, string scene)
	{
		int frame = 0;
		Until(() =>
		{
			if (frame++ % 30 == 0) pick();
			return Application.loadedLevelName == scene;
		}, 40, scene);
	}

	/// <summary>From the lobby, where the phones give their names, to the chosen minigame's
	/// tutorial, skipped by the main phone unless asked not to.</summary>
	public static TestPhone[] HostGame(string scene, int choice, bool skip = true)
	{
		TestPhone[] phones = HostWithPhones(2);
		phones[0].Send("SendName,0,Ann");
		phones[1].Send("SendName,1,Ben");
		Until(() => Host.iPlayerName[1] == "Ben", 5, "the names");
		ToGameSelect(phones);
		Pick(phones[0], choice, scene);
		Until(() => Find("TutorialString") != null, 10, "the tutorial text");
		if (!skip) return phones;
		phones[0].Send("Skip");
		Until(() => !Get<Text>("HowToPlay").enabled, 10, "the game to start");
		return phones;
	}

	/// <summary>The phone app in its lobby, joined to a room the test plays the host of.</summary>
	public static TestHost PhoneInRoom()
	{
		Start(null);
		var host = new TestHost();
		Until(() => host.opened, 10, "the test host's room");
		Engine.LoadScene("ConnectClient_DradaVex");
		Until(() => UXClientController.Instance.IsJoined(), 10, "the phone to join");
		return host;
	}
}

/// <summary>A phone played by the test through the room library.</summary>
sealed class TestPhone
{
	public readonly UXPlayerController player = new UXPlayerController();
	public readonly UXClientController client;
	public readonly List<string> fromHost = new List<string>();
	public bool joined, hostGone, gameEnded;
	public int joinError;

	public TestPhone()
	{
		client = new UXClientController(player);
		client.OnConnected += () => client.Join(LobbyClient.GAME_PACKAGE_NAME);
		client.OnJoinSucceeded += isHost => joined = true;
		client.OnJoinFailed += err => joinError = err;
		client.OnReceived += (seat, msg) => { if (seat == -1) fromHost.Add(msg); };
		client.OnHostDisconnected += () => hostGone = true;
		client.OnGameEnd += () => gameEnded = true;
		Play.Track(client);
		client.Connect(5000);
	}

	public int Seat => player.GetIndex();
	public void Send(string msg) => client.SendDataToHost(msg);
}

/// <summary>A big screen played by the test through the room library.</summary>
sealed class TestHost
{
	public readonly UXHostController host = new UXHostController();
	public readonly List<(int seat, string msg)> received = new List<(int, string)>();
	public readonly List<(int seat, UXUser.LobbyState state)> states = new List<(int, UXUser.LobbyState)>();
	public bool opened;

	public TestHost()
	{
		host.CreateRoom(LobbyHost_DradaVex.GAME_PACKAGE_NAME, 2);
		host.OnConnected += () => host.Join(LobbyHost_DradaVex.GAME_PACKAGE_NAME);
		host.OnJoinSucceeded += isHost => opened = true;
		host.OnReceived += (seat, msg) => received.Add((seat, msg));
		host.OnUserLobbyStateChanged += (seat, state) => states.Add((seat, state));
		Play.Track(host);
		host.Connect(5000);
	}

	public void Send(string msg) => host.SendData(msg);
	public bool Got(string msg) => received.Exists(r => r.msg == msg);
}
