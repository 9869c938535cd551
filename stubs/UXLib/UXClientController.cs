/*
 * Stand-in for the room-connection library UXLib: a phone's controller. It joins the room whose
 * number is set, keeps its player's seat and code up to date, and sends to the host, to one phone
 * or to everyone.
 */
using UXLib.User;

namespace UXLib
{
	public class UXClientController : UXConnectController
	{
		public static UXClientController Instance { get; } = new UXClientController(UXPlayerController.Instance);

		readonly UXPlayerController player;

		public UXClientController(UXPlayerController player)
		{
			this.player = player;
		}

		/// <summary>Joins room GetRoomNumber(); Run then raises OnJoinSucceeded(false) or OnJoinFailed(code).</summary>
		public override void Join(string package)
		{
			Send("JOIN", GetRoomNumber(), player.IsPremium ? 1 : 0, package);
		}

		public bool IsJoined() => joined;

		public void SendDataToHost(string msg) => Send("TOHOST", msg);

		public void SetPlayerState(UXUser.LobbyState state) => Send("STATE", (int)state);

		protected override void Dispatch(string[] f)
		{
			if (f[0] == "JOINED")
			{
				player.index = Int(f[1]);
				player.code = Int(f[2]);
			}
			else if (f[0] == "INDEX")
			{
				player.index = Int(f[1]);
			}
			base.Dispatch(f);
		}
	}
}
