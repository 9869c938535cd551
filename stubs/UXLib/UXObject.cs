/*
 * Stand-in for the room-connection library UXLib: the named base object the library's classes
 * derive from.
 */
namespace UXLib.Base
{
	public class UXObject
	{
		protected readonly string name;

		public UXObject(string name)
		{
			this.name = name;
		}
	}
}
