/*
 * Stand-in for the store plug-in's example window: OpenWindow makes a plain window object.
 */
using UnityEngine;

namespace Soomla.Store.Example
{
	public class ExampleWindow : MonoBehaviour
	{
		public static void OpenWindow()
		{
			new GameObject("ExampleWindow").AddComponent<ExampleWindow>();
		}
	}
}
