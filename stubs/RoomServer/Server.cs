/*
 * Stand-in for the room server and game-data server: rooms on TCP port 5000 of the loopback
 * address, one line of '|'-separated fields a message. A room has a number, a package, its host,
 * its seats (phone, user code, name and Wait/Ready state), a maximum, a premium flag and an
 * optional auto-start countdown; the server relays messages between its members. Start also opens
 * the game-data server (GameData) on HTTP port 3010.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RoomServer
{
	public sealed class Server : IDisposable
	{
		public const int RoomPort = 5000;

		/// <summary>The join error codes a phone (or, for ErrRoomTaken, a host) gets.</summary>
		public const int ErrNoRoom = 1, ErrFull = 2, ErrPackage = 3, ErrInGame = 4, ErrRoomTaken = 5;

		const int Wait = 0, Ready = 1;

		sealed class Member
		{
			public TcpClient client;
			public StreamWriter writer;
			public Room room;
			public bool isHost;
			public int code;
			public string name;
			public int state;
		}

		sealed class Room
		{
			public int number;
			public string package;
			public Member host;
			public readonly List<Member> seats = new List<Member>(); // null: left during the game
			public int max;
			public bool inGame;
			public bool auto;
			public int autoMin, autoSeconds;
			public bool counting;
			public DateTime countEnd;
			public int lastRest;
		}

		readonly object gate = new object();
		readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();
		readonly List<Member> members = new List<Member>();
		readonly GameData gameData = new GameData();
		TcpListener listener;
		Timer ticker;
		int nextCode = 1000;

		/// <summary>Opens both ports and returns at once; the work runs on background threads.</summary>
		public void Start()
		{
			listener = new TcpListener(IPAddress.Loopback, RoomPort);
			listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
			ticker = new Timer(_ => Tick(), null, 100, 100);
			gameData.Start();
		}

		/// <summary>Closes both ports and every connection.</summary>
		public void Stop()
		{
			listener.Stop();
			ticker.Dispose();
			gameData.Stop();
			lock (gate)
			{
				foreach (Member m in members) m.client.Close();
				members.Clear();
				rooms.Clear();
			}
		}

		public void Dispose() => Stop();

		void Accept()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					return;
				}
				Member m = new Member { client = client };
				m.writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
				lock (gate)
				{
					members.Add(m);
				}
				new Thread(() => Read(m)) { IsBackground = true }.Start();
			}
		}

		void Read(Member m)
		{
			try
			{
				StreamReader reader = new StreamReader(m.client.GetStream(), Encoding.UTF8);
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					string[] f = Wire.Decode(line);
					lock (gate)
					{
						Handle(m, f);
					}
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
			{
			}
			lock (gate)
			{
				Drop(m);
			}
			m.client.Close();
		}

		void Handle(Member m, string[] f)
		{
			if (f[0] == "OPEN")
			{
				Open(m, Int(f[1]), Int(f[2]), f[3]);
				return;
			}
			if (f[0] == "JOIN")
			{
				Join(m, Int(f[1]), f[2] == "1", f[3]);
				return;
			}
			Room room = m.room;
			if (room == null) return;
			int from = m.isHost ? -1 : room.seats.IndexOf(m);
			switch (f[0])
			{
				case "MAX":
					if (m.isHost) room.max = Int(f[1]);
					break;
				case "AUTO":
					if (!m.isHost) break;
					room.auto = true;
					room.autoMin = Int(f[1]);
					room.autoSeconds = Int(f[2]);
					CheckAuto(room);
					break;
				case "LIST":
					if (m.isHost) SendUsers(room, "LIST");
					break;
				case "END":
					if (m.isHost) EndGame(room);
					break;
				case "TOHOST":
					if (!m.isHost) Send(room.host, "RECV", from, f[1]);
					break;
				case "ALL":
					if (!m.isHost) Send(room.host, "RECV", from, f[1]);
					foreach (Member p in Phones(room))
					{
						if (p != m) Send(p, "RECV", from, f[1]);
					}
					break;
				case "TO":
					int seat = Int(f[1]);
					if (seat >= 0 && seat < room.seats.Count && room.seats[seat] != null) Send(room.seats[seat], "RECV", from, f[2]);
					break;
				case "STATE":
					if (m.isHost) break;
					m.state = Int(f[1]);
					Send(room.host, "STATE", from, m.state);
					int total = 0, ready = 0;
					foreach (Member p in Phones(room))
					{
						total++;
						if (p.state == Ready) ready++;
					}
					Send(room.host, "READY", ready, total);
					foreach (Member p in Phones(room)) Send(p, "READY", ready, total);
					CheckAuto(room);
					break;
			}
		}

		void Open(Member m, int number, int max, string package)
		{
			if (m.room != null) return;
			if (rooms.ContainsKey(number))
			{
				Send(m, "JOINFAIL", ErrRoomTaken);
				return;
			}
			Room room = new Room { number = number, package = package, host = m, max = max };
			rooms[number] = room;
			m.room = room;
			m.isHost = true;
			SendUsers(room, "USERS");
			Send(m, "OPENED");
		}

		void Join(Member m, int number, bool premium, string package)
		{
			if (m.room != null) return;
			rooms.TryGetValue(number, out Room room);
			int err = room == null ? ErrNoRoom
				: room.package != package ? ErrPackage
				: room.inGame ? ErrInGame
				: room.seats.Count >= room.max ? ErrFull
				: 0;
			if (err != 0)
			{
				Send(m, "JOINFAIL", err);
				return;
			}
			m.room = room;
			m.code = nextCode++;
			m.name = "Player" + m.code;
			m.state = Wait;
			room.seats.Add(m);
			int seat = room.seats.Count - 1;
			Send(m, "JOINED", seat, m.code);
			SendUsers(room, "USERS");
			Send(room.host, "ADDED", seat, m.code);
			foreach (Member p in Phones(room))
			{
				if (p != m) Send(p, "ADDED", seat, m.code);
			}
			if (premium) Send(room.host, "PREMIUM");
			CheckAuto(room);
		}

		/// <summary>A member's connection ended: a host closes its room; a phone is removed in the
		/// lobby (the seats above move down) or only leaves its seat during a game.</summary>
		void Drop(Member m)
		{
			members.Remove(m);
			Room room = m.room;
			if (room == null) return;
			m.room = null;
			if (m.isHost)
			{
				rooms.Remove(room.number);
				foreach (Member p in Phones(room))
				{
					p.room = null;
					Send(p, "HOSTGONE");
				}
				return;
			}
			int seat = room.seats.IndexOf(m);
			if (room.inGame)
			{
				room.seats[seat] = null;
				SendUsers(room, "USERS");
				Send(room.host, "LEAVED", seat);
				foreach (Member p in Phones(room)) Send(p, "LEAVED", seat);
				return;
			}
			room.seats.RemoveAt(seat);
			SendUsers(room, "USERS");
			Send(room.host, "REMOVEDIDX", seat);
			Send(room.host, "REMOVED", m.code, m.name);
			for (int i = seat; i < room.seats.Count; i++) Send(room.seats[i], "INDEX", i);
			foreach (Member p in Phones(room)) Send(p, "REMOVED", m.code, m.name);
			CheckAuto(room);
		}

		/// <summary>Back to the lobby: the seats emptied during the game close up.</summary>
		void EndGame(Room room)
		{
			room.inGame = false;
			int next = 0;
			for (int i = 0; i < room.seats.Count; i++)
			{
				Member p = room.seats[i];
				if (p == null) continue;
				room.seats[next] = p;
				if (next != i) Send(p, "INDEX", next);
				next++;
			}
			room.seats.RemoveRange(next, room.seats.Count - next);
			SendUsers(room, "USERS");
			foreach (Member p in Phones(room)) Send(p, "END");
			CheckAuto(room);
		}

		/// <summary>Starts the countdown when the lobby has enough phones and all are Ready, and
		/// cancels it when that stops being true.</summary>
		void CheckAuto(Room room)
		{
			bool allReady = room.seats.Count > 0 && room.seats.Count >= room.autoMin;
			foreach (Member p in room.seats)
			{
				if (p == null || p.state != Ready) allReady = false;
			}
			if (!room.auto || room.inGame || !allReady)
			{
				room.counting = false;
				return;
			}
			if (room.counting) return;
			room.counting = true;
			room.countEnd = DateTime.UtcNow.AddSeconds(room.autoSeconds);
			room.lastRest = room.autoSeconds;
			Send(room.host, "COUNT", room.autoSeconds);
		}

		void Tick()
		{
			lock (gate)
			{
				foreach (Room room in rooms.Values)
				{
					if (!room.counting) continue;
					int rest = Math.Max(0, (int)Math.Ceiling((room.countEnd - DateTime.UtcNow).TotalSeconds));
					if (rest < room.lastRest)
					{
						room.lastRest = rest;
						Send(room.host, "COUNT", rest);
					}
					if (rest > 0) continue;
					room.counting = false;
					room.inGame = true;
					foreach (Member p in Phones(room)) p.state = Wait;
					Send(room.host, "START");
					foreach (Member p in Phones(room)) Send(p, "START");
				}
			}
		}

		static IEnumerable<Member> Phones(Room room)
		{
			foreach (Member p in room.seats)
			{
				if (p != null) yield return p;
			}
		}

		/// <summary>Tells the host who is seated, one "seat,code,state,name" field a phone.</summary>
		void SendUsers(Room room, string command)
		{
			List<object> fields = new List<object> { command };
			for (int i = 0; i < room.seats.Count; i++)
			{
				Member p = room.seats[i];
				if (p != null) fields.Add(i + "," + p.code + "," + p.state + "," + p.name);
			}
			Send(room.host, fields.ToArray());
		}

		static void Send(Member to, params object[] fields)
		{
			try
			{
				to.writer.WriteLine(Wire.Encode(fields));
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException)
			{
			}
		}

		static int Int(string s) => int.Parse(s, CultureInfo.InvariantCulture);
	}
}
