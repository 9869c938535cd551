/*
 * Stand-in for the room-connection library UXLib: the big screen's controller. It fixes a room
 * number, opens that room on the server, keeps the seat limit and auto-start setting, and hears
 * of phones coming, going and changing state.
 */
using System;
using UXLib.User;

namespace UXLib
{
	public class UXHostController : UXConnectController
	{
		public static UXHostController Instance { get; } = new UXHostController();

		public event OnUserLobbyStateChangedHandler OnUserLobbyStateChanged;
		public event OnAutoCountChangedHandler OnAutoCountChanged;
		public event OnJoinPremiumUserHandler OnJoinPremiumUser;
		public event OnGetRemovedIndexHandler OnGetRemovedIndex;

#pragma warning disable CS0067 // the scripts subscribe to these, but the room server has nothing that raises them
		public event OnUserNetworkReportedHandler OnUserNetworkReported;
		public event OnLeavePremiumUserHandler OnLeavePremiumUser;
#pragma warning restore CS0067

		int number = -1;
		int maxUser = 4;
		bool autoStart;
		int autoMinUsers, autoSeconds;

		/// <summary>Premium is a licence check, and this copy is never licensed.</summary>
		public bool SetCode(int code) => false;

		/// <summary>Fixes a random five-digit room number, readable at once through GetRoomNumber.</summary>
		public void CreateRoom(string package, int max)
		{
			number = Random.Shared.Next(10000, 100000);
			SetRoomNumber(number);
			maxUser = max;
		}

		/// <summary>Opens the room fixed by CreateRoom; Run then raises OnJoinSucceeded(true).</summary>
		public override void Join(string package)
		{
			Send("OPEN", number, maxUser, package);
			if (autoStart) Send("AUTO", autoMinUsers, autoSeconds);
		}

		public void SetMaxUser(int max)
		{
			maxUser = max;
			Send("MAX", max);
		}

		public int GetMaxUser() => maxUser;

		public int GetConnectUserCount() => users.Count;

		public void RefreshUserListFromServer() => Send("LIST");

		public void SetAutoStart(int minUsers, int seconds)
		{
			autoStart = true;
			autoMinUsers = minUsers;
			autoSeconds = seconds;
			Send("AUTO", minUsers, seconds);
		}

		public void SendEndGame() => Send("END");

		protected override void Dispatch(string[] f)
		{
			switch (f[0])
			{
				case "OPENED": room.IsPremium = false; break;
				case "REMOVEDIDX": OnGetRemovedIndex?.Invoke(Int(f[1])); break;
				case "STATE": OnUserLobbyStateChanged?.Invoke(Int(f[1]), (UXUser.LobbyState)Int(f[2])); break;
				case "COUNT": OnAutoCountChanged?.Invoke(Int(f[1])); break;
				case "PREMIUM": room.IsPremium = true; OnJoinPremiumUser?.Invoke(); break;
			}
			base.Dispatch(f);
		}
	}
}
