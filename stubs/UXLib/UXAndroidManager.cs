/*
 * Stand-in for the room-connection library UXLib: the device calls, which here only print what
 * was asked.
 */
using UnityEngine;

namespace UXLib
{
	public class UXAndroidManager : MonoBehaviour
	{
		public void InitAndroid()
		{
			Debug.Log("UXAndroidManager: InitAndroid");
		}

		public void LockWifi()
		{
			Debug.Log("UXAndroidManager: LockWifi");
		}
	}
}
