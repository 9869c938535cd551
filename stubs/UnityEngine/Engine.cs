/*
 * Engine stand-in: the one small entry for the engine's own part (example/) and the tests. It
 * registers scenes by name, loads one, runs frames, feeds keys and the mouse, and resets the world.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		/// <summary>A scene is a name and the method that builds its objects.</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!World.scenes.ContainsKey(name)) World.sceneOrder.Add(name);
			World.scenes[name] = build;
		}

		/// <summary>Loads a scene at once, as the engine does at start.</summary>
		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
			World.EndOfFrame();
		}

		/// <summary>One frame that lasts dt seconds of real time.</summary>
		public static void Step(float dt = FrameTime) => World.Frame(dt);

		/// <summary>Runs frames as fast as possible until the given real seconds have been played.</summary>
		public static void Run(float seconds)
		{
			for (float played = 0; played < seconds && !World.quit; played += FrameTime) World.Frame(FrameTime);
		}

		public static void Key(KeyCode key) => Input.PressKey(key);

		public static void Tap(float x, float y) => Drag(x, y, x, y);

		/// <summary>The button goes down at the first point and up at the second, a frame later.</summary>
		public static void Drag(float x1, float y1, float x2, float y2)
		{
			Input.Button(0, true, new Vector2(x1, y1));
			Input.Button(0, false, new Vector2(x2, y2));
		}

		/// <summary>Takes an object out of the scene as an asset (a prefab) to instantiate.</summary>
		public static T Asset<T>(T go) where T : Object
		{
			if (go is GameObject g) World.MakeAsset(g);
			return go;
		}

		public static bool QuitRequested => World.quit;

		/// <summary>The exceptions the scripts threw, as the engine logs them.</summary>
		public static IReadOnlyList<string> Errors => World.errors;

		/// <summary>Destroys every object, kept ones too, and starts time and input again.</summary>
		public static void Reset(int seed)
		{
			World.Reset();
			Random.rng = new System.Random(seed);
		}
	}
}
