/*
 * The engine's part, nothing more: plays the engine for either app. "host" starts the big-screen
 * app at scene ConnectHost; "phone ROOM" sets the room number and starts the phone app at
 * ConnectClient_DradaVex. Frames run in real time while typed lines, one a line, become input:
 *   wait S | key KEYCODE | drag X1 Y1 X2 Y2 | tap X Y | click OBJECT METHOD [ARG] |
 *   type OBJECT TEXT | show | quit
 * The log and "show" (the scene's name, the text of every active Text, then every active Image's
 * sprite as PARENT/NAME: SPRITE; only what is not scaled to nothing and lies on the screen) are
 * the screen. The end of input ends the run, once the commands before it are done.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UXLib;

static class Program
{
	static int Main(string[] args)
	{
		bool host = args.Length == 1 && args[0] == "host";
		bool phone = args.Length == 2 && args[0] == "phone" && int.TryParse(args[1], out _);
		if (!host && !phone)
		{
			Console.Error.WriteLine("usage: example host | example phone ROOM");
			return 2;
		}
		HostScenes.Register();
		PhoneScenes.Register();
		if (host)
		{
			Engine.LoadScene("ConnectHost");
		}
		else
		{
			UXConnectController.SetRoomNumber(int.Parse(args[1]));
			Engine.LoadScene("ConnectClient_DradaVex");
		}

		var lines = new ConcurrentQueue<string>();
		bool ended = false;
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Enqueue(line);
			ended = true;
		}) { IsBackground = true }.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double last = 0, resumeAt = 0;
		while (!Engine.QuitRequested)
		{
			double now = clock.Elapsed.TotalSeconds;
			while (now >= resumeAt && lines.TryDequeue(out string line))
			{
				string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				if (words[0] == "quit") return 0;
				if (words[0] == "wait") resumeAt = now + double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
				else Command(words, line);
			}
			if (ended && lines.IsEmpty && now >= resumeAt) return 0;
			Engine.Step((float)Math.Min(now - last, 0.1));
			last = now;
			double spare = last + Engine.FrameTime - clock.Elapsed.TotalSeconds;
			if (spare > 0) Thread.Sleep(TimeSpan.FromSeconds(spare));
		}
		return 0;
	}

	static float F(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);

	static void Command(string[] w, string line)
	{
		try
		{
			switch (w[0])
			{
				case "key": Engine.Key(Enum.Parse<KeyCode>(w[1], true)); break;
				case "tap": Engine.Tap(F(w[1]), F(w[2])); break;
				case "drag": Engine.Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
				case "click": Find(w[1])?.SendMessage(w[2], w.Length > 3 ? w[3] : null); break;
				case "type":
					GameObject field = Find(w[1]);
					if (field != null) field.GetComponent<InputField>().text = line.Trim().Substring(line.Trim().IndexOf(w[1]) + w[1].Length).Trim();
					break;
				case "show":
					Console.WriteLine("scene " + Application.loadedLevelName);
					foreach (Text t in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
						if (t.enabled && t.text.Length > 0 && Seen(t.transform)) Console.WriteLine("  " + t.name + ": " + t.text.Replace("\r", "").Replace("\n", " "));
					foreach (Image i in UnityEngine.Object.FindObjectsOfType(typeof(Image)))
						if (i.enabled && i.sprite != null && Seen(i.transform)) Console.WriteLine("  " + (i.transform.parent == null ? "" : i.transform.parent.name) + "/" + i.name + ": " + i.sprite.name);
					break;
				default: Console.WriteLine("unknown command: " + line); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Console.WriteLine("bad command: " + line);
		}
	}

	// What a player could see: not scaled to nothing, and on the screen (the canvases are centred on 0, 0).
	static bool Seen(Transform t)
	{
		Vector3 s = t.lossyScale, p = t.position;
		return s.x != 0 && s.y != 0 && Math.Abs(p.x) <= Screen.width / 2 && Math.Abs(p.y) <= Screen.height / 2;
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) Console.WriteLine("no active object " + name);
		return go;
	}
}
