/*
 * Engine stand-in: the engine's static services (Time, Input, Screen, Application, Debug,
 * Resources, Handheld, GUI, Caching), their enums and the exceptions the engine throws.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale { get; set; } = 1;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			unscaledTime += dt;
		}

		internal static void Reset()
		{
			timeScale = 1;
			deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		JoystickButton0 = 330
	}

	/// <summary>Input is fed from outside (the example's typed lines, or the tests), one queued
	/// event a frame.</summary>
	public static class Input
	{
		internal static readonly Queue<Action> queued = new Queue<Action>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];

		public static Vector3 mousePosition { get; private set; }

		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetMouseButton(int button) => buttons[button];
		public static bool GetMouseButtonDown(int button) => buttonsDown[button];
		public static bool GetMouseButtonUp(int button) => buttonsUp[button];

		internal static void PressKey(KeyCode key) => queued.Enqueue(() => { keys.Add(key); keysDown.Add(key); });

		internal static void Button(int button, bool down, Vector2 at)
		{
			queued.Enqueue(() =>
			{
				mousePosition = at;
				buttons[button] = down;
				(down ? buttonsDown : buttonsUp)[button] = true;
			});
		}

		internal static void BeginFrame()
		{
			if (queued.Count > 0) queued.Dequeue()();
		}

		internal static void EndFrame()
		{
			// Held keys are cleared every frame as well, so GetKey is true only on the one frame a
			// queued press is applied. In Unity, GetKey stays true for as long as the key is held.
			keys.Clear();
			keysDown.Clear();
			Array.Clear(buttonsDown, 0, 3);
			Array.Clear(buttonsUp, 0, 3);
		}

		internal static void Reset()
		{
			queued.Clear();
			EndFrame();
			Array.Clear(buttons, 0, 3);
			mousePosition = Vector3.zero;
		}
	}

	public enum ScreenOrientation
	{
		Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation,
		Landscape = LandscapeLeft
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static ScreenOrientation orientation { get; set; }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The new size applies at once and fullscreen is ignored. Unity applies a resolution
			// change when the current frame ends.
			Screen.width = width;
			Screen.height = height;
		}

		internal static void Reset()
		{
			SetResolution(1920, 1080, true);
			orientation = ScreenOrientation.Unknown;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static string dataPath => World.constructing
			? throw new UnityException("get_dataPath is not allowed to be called from a MonoBehaviour constructor (or instance field initializer), call it in Awake or Start instead.")
			: Path.Combine(AppContext.BaseDirectory, "Data");
		/// <summary>The stand-in plays the built app, never the editor.</summary>
		public static bool isEditor => false;

		/// <summary>The scene replaces the current one at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			World.pendingScene = name;
			World.pendingLoad = null;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			World.pendingScene = name;
			World.pendingLoad = new AsyncOperation();
			return World.pendingLoad;
		}

		public static void Quit() => World.quit = true;

		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		/// <summary>Pauses the editor; a built game goes on.</summary>
		public static void Break() { }
	}

	public static class Resources
	{
		/// <summary>There are no assets: a blank one of the type asked, named after the path.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			// A blank object comes back for any path. Unity returns null when no asset exists at
			// the path.
			var asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
			asset.name = Path.GetFileName(path);
			return asset;
		}
	}

	public static class Handheld
	{
		public static void Vibrate() => Console.WriteLine("Vibrate");
	}

	public static class GUI
	{
		/// <summary>True on the frame the mouse is released inside the rectangle, measured from the
		/// top left of the screen.</summary>
		public static bool Button(Rect position, string text)
		{
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(m.x, Screen.height - m.y));
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public static class Caching
	{
		public static bool ready => true;
	}
}
