/*
 * Stand-in for the room-connection library UXLib: the phone's own player (seat, user code and
 * premium flag) and a room member as the server lists it.
 */
namespace UXLib.User
{
	public class UXPlayerController
	{
		public static UXPlayerController Instance { get; } = new UXPlayerController();

		internal int index;
		internal int code = -1;

		/// <summary>Sent when joining: a premium phone makes the room premium.</summary>
		public bool IsPremium { get; set; }

		/// <summary>0 before any join, then the seat.</summary>
		public int GetIndex() => index;

		public int GetCode() => code;
	}

	public class UXUser
	{
		public enum LobbyState
		{
			Wait,
			Ready
		}

		public int index;
		public int code;
		public string name;
		public LobbyState state;
	}
}
