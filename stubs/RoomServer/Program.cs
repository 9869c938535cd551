/*
 * Stand-in for the room server and game-data server: the console program. It starts the server,
 * prints one line and runs until killed.
 */
using System;
using System.Threading;

namespace RoomServer
{
	static class Program
	{
		static void Main()
		{
			new Server().Start();
			Console.WriteLine("Room server listening on 127.0.0.1:5000 (rooms) and http://127.0.0.1:3010 (game data)");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
