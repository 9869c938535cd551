/*
 * Stand-in for the room-connection library UXLib: the room the host is in, with its member list
 * and premium flag.
 */
using System.Collections.Generic;
using UXLib.User;

namespace UXLib.Models
{
	public class UXRoom
	{
		public UXUserList UserList { get; } = new UXUserList();
		public bool IsPremium { get; set; }
	}

	public class UXUserList
	{
		readonly List<UXUser> list = new List<UXUser>();

		public List<UXUser> GetList() => list;

		internal void Set(List<UXUser> users)
		{
			list.Clear();
			list.AddRange(users);
		}
	}
}
