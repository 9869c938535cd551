/*
 * Stand-in for the room-connection library UXLib: the base of the host and phone controllers. It
 * holds the delegate types, the events both sides share, the room number and the server address,
 * and the TCP connection to the room server. Each message is one line of '|'-separated fields; a
 * background thread reads the lines into a queue and Run raises the events on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UXLib.Models;
using UXLib.User;

namespace UXLib
{
	public abstract class UXConnectController
	{
		public delegate void OnConnectedHandler();
		public delegate void OnConnectFailedHandler();
		public delegate void OnJoinSucceededHandler(bool isHost);
		public delegate void OnJoinFailedHandler(int err);
		public delegate void OnDisconnectedHandler();
		public delegate void OnUserAddedHandler(int userIndex, int userCode);
		public delegate void OnUserRemovedHandler(string name, int code);
		public delegate void OnUserLeavedHandler(int userIndex);
		public delegate void OnNetworkReportedHandler(int count, float time);
		public delegate void OnUpdateReadyCountHandler(int ready, int total);
		public delegate void OnGameStartHandler();
		public delegate void OnGameRestartHandler();
		public delegate void OnGameResultHandler();
		public delegate void OnIndexChangedHandler(int idx);
		public delegate void OnUserListReceivedHandler(List<UXUser> list);
		public delegate void OnGameEndHandler();
		public delegate void OnExitHandler();
		public delegate void OnAckFailedHandler();
		public delegate void OnHostDisconnectedHandler();
		public delegate void OnHostJoinedHandler();
		public delegate void OnErrorHandler(int err, string msg);
		public delegate void OnReceivedHandler(int userIndex, string msg);
		public delegate void OnUserNetworkReportedHandler(int userIndex, int count, float time);
		public delegate void OnUserLobbyStateChangedHandler(int userIndex, UXUser.LobbyState state);
		public delegate void OnAutoCountChangedHandler(int restSecond);
		public delegate void OnJoinPremiumUserHandler();
		public delegate void OnLeavePremiumUserHandler();
		public delegate void OnGetRemovedIndexHandler(int idx);

		public event OnConnectedHandler OnConnected;
		public event OnConnectFailedHandler OnConnectFailed;
		public event OnJoinSucceededHandler OnJoinSucceeded;
		public event OnJoinFailedHandler OnJoinFailed;
		public event OnDisconnectedHandler OnDisconnected;
		public event OnUserAddedHandler OnUserAdded;
		public event OnUserRemovedHandler OnUserRemoved;
		public event OnUserLeavedHandler OnUserLeaved;
		public event OnUpdateReadyCountHandler OnUpdateReadyCount;
		public event OnGameStartHandler OnGameStart;
		public event OnIndexChangedHandler OnIndexChanged;
		public event OnUserListReceivedHandler OnUserListReceived;
		public event OnGameEndHandler OnGameEnd;
		public event OnHostDisconnectedHandler OnHostDisconnected;
		public event OnReceivedHandler OnReceived;

#pragma warning disable CS0067 // the scripts subscribe to these, but the room server has nothing that raises them
		public event OnNetworkReportedHandler OnNetworkReported;
		public event OnGameRestartHandler OnGameRestart;
		public event OnGameResultHandler OnGameResult;
		public event OnExitHandler OnExit;
		public event OnAckFailedHandler OnAckFailed;
		public event OnHostJoinedHandler OnHostJoined;
		public event OnErrorHandler OnError;
#pragma warning restore CS0067

		/// <summary>The room server's address: the environment variable ROOM_SERVER_IP, else the loopback address.</summary>
		public static string ROOM_SERVER_IP = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ROOM_SERVER_IP"))
			? "127.0.0.1" : Environment.GetEnvironmentVariable("ROOM_SERVER_IP");

		/// <summary>The room as the host last heard it from the server.</summary>
		public static UXRoom room = new UXRoom();

		static int roomNumber = -1;

		public static int GetRoomNumber() => roomNumber;
		public static string GetRoomNumberString() => roomNumber.ToString("D5", CultureInfo.InvariantCulture);
		public static void SetRoomNumber(int number) { roomNumber = number; }

		sealed class Link
		{
			public readonly TcpClient client = new TcpClient();
			public volatile StreamWriter writer;
			public volatile bool closed;
		}

		readonly Queue<string> inbox = new Queue<string>();
		Link link;
		protected bool joined;
		protected readonly List<UXUser> users = new List<UXUser>();

		public abstract void Join(string package);

		/// <summary>Connects on a background thread; Run then raises OnConnected or OnConnectFailed.</summary>
		public void Connect(int port)
		{
			Link next = new Link();
			lock (inbox)
			{
				link = next;
			}
			new Thread(() => Receive(next, port)) { IsBackground = true }.Start();
		}

		public bool IsConnected()
		{
			Link current = link;
			return current != null && current.writer != null && !current.closed;
		}

		/// <summary>Raises, on the caller's thread, the events for every line received so far.</summary>
		public void Run()
		{
			while (true)
			{
				string line;
				lock (inbox)
				{
					if (inbox.Count == 0) return;
					line = inbox.Dequeue();
				}
				Dispatch(Wire.Decode(line));
			}
		}

		public void SendData(string msg) => Send("ALL", msg);

		public void SendDataTo(int seat, string msg) => Send("TO", seat, msg);

		/// <summary>Leaves the room and disconnects; no event follows.</summary>
		public void Clear()
		{
			lock (inbox)
			{
				if (link != null) link.client.Close();
				link = null;
				inbox.Clear();
			}
			joined = false;
		}

		protected void Send(params object[] fields)
		{
			Link current = link;
			if (current == null || current.writer == null || current.closed) return;
			try
			{
				lock (current)
				{
					current.writer.WriteLine(Wire.Encode(fields));
				}
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		protected virtual void Dispatch(string[] f)
		{
			switch (f[0])
			{
				case "CONNECTED": OnConnected?.Invoke(); break;
				case "CONNECTFAIL": OnConnectFailed?.Invoke(); break;
				case "DISCONNECTED": joined = false; OnDisconnected?.Invoke(); break;
				case "OPENED":
				case "JOINED": joined = true; OnJoinSucceeded?.Invoke(f[0] == "OPENED"); break;
				case "JOINFAIL": OnJoinFailed?.Invoke(Int(f[1])); break;
				case "ADDED": OnUserAdded?.Invoke(Int(f[1]), Int(f[2])); break;
				case "REMOVED": OnUserRemoved?.Invoke(f[2], Int(f[1])); break;
				case "LEAVED": OnUserLeaved?.Invoke(Int(f[1])); break;
				case "READY": OnUpdateReadyCount?.Invoke(Int(f[1]), Int(f[2])); break;
				case "START": OnGameStart?.Invoke(); break;
				case "END": OnGameEnd?.Invoke(); break;
				case "INDEX": OnIndexChanged?.Invoke(Int(f[1])); break;
				case "HOSTGONE": joined = false; OnHostDisconnected?.Invoke(); break;
				case "RECV": OnReceived?.Invoke(Int(f[1]), f[2]); break;
				case "USERS": ReadUsers(f); break;
				case "LIST": ReadUsers(f); OnUserListReceived?.Invoke(new List<UXUser>(users)); break;
			}
		}

		protected static int Int(string s) => int.Parse(s, CultureInfo.InvariantCulture);

		/// <summary>Each field after the first is one user: "seat,code,state,name".</summary>
		void ReadUsers(string[] f)
		{
			users.Clear();
			for (int i = 1; i < f.Length; i++)
			{
				string[] u = f[i].Split(',', 4);
				users.Add(new UXUser { index = Int(u[0]), code = Int(u[1]), state = (UXUser.LobbyState)Int(u[2]), name = u[3] });
			}
			room.UserList.Set(users);
		}

		void Receive(Link from, int port)
		{
			try
			{
				from.client.Connect(ROOM_SERVER_IP, port);
			}
			catch (SocketException)
			{
				Post(from, "CONNECTFAIL");
				return;
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			try
			{
				NetworkStream stream = from.client.GetStream();
				from.writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
				Post(from, "CONNECTED");
				StreamReader reader = new StreamReader(stream, Encoding.UTF8);
				string line;
				while ((line = reader.ReadLine()) != null) Post(from, line);
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
			{
			}
			from.closed = true;
			Post(from, "DISCONNECTED");
		}

		/// <summary>Queues a line unless its connection has since been replaced or cleared.</summary>
		void Post(Link from, string line)
		{
			lock (inbox)
			{
				if (from == link) inbox.Enqueue(line);
			}
		}
	}
}
