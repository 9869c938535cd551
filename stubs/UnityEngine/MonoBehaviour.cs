/*
 * Engine stand-in: scripts. MonoBehaviour with coroutines (by enumerator or method name, stopped
 * by name, enumerator or all at once) and Invoke, both on scaled time, and the yield instructions.
 */
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A started routine advances through Step, which records what it yielded and the frame, and on
	/// finishing or throwing marks it done, logging the exception. Ready then holds it until a
	/// later frame and until that wait clears. Stopping only sets a flag.
	/// </summary>
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool stopped, done;
		internal object waitFor;
		internal int yieldFrame;
		internal float resumeAt;

		internal bool Ready()
		{
			if (Time.frameCount <= yieldFrame) return false;
			switch (waitFor)
			{
				case WaitForSeconds _: return Time.time >= resumeAt;
				case AsyncOperation op: return op.isDone;
				case Coroutine c: return c.done || c.stopped;
				default: return true;
			}
		}

		internal void Step()
		{
			try
			{
				if (!routine.MoveNext()) { done = true; return; }
			}
			catch (Exception e)
			{
				World.LogException(e);
				done = true;
				return;
			}
			waitFor = routine.Current;
			yieldFrame = Time.frameCount;
			if (waitFor is WaitForSeconds w) resumeAt = Time.time + w.seconds;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine, null);

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = World.FindMethod(GetType(), methodName);
			if (m == null)
			{
				Debug.Log("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return World.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in World.routines)
				if (ReferenceEquals(c.owner, this) && c.methodName == methodName) c.stopped = true;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in World.routines)
				if (ReferenceEquals(c.owner, this) && c.routine == routine) c.stopped = true;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.stopped = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in World.routines)
				if (ReferenceEquals(c.owner, this)) c.stopped = true;
		}

		public void Invoke(string methodName, float time)
		{
			World.invokes.Add(new World.Invocation { owner = this, methodName = methodName, at = Time.time + time });
		}
	}
}
