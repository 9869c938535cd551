/*
 * Stand-in for the tween library (namespace DG.Tweening): real tweens that change their target on
 * every frame over scaled time, with delays, loops, eases, relative ends, completion callbacks,
 * pausing by target and sequences. They advance from a component the library makes for itself on
 * first use and keeps across scene loads. Only what the scripts call is here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// Only these eleven eases exist here; the real Ease enum has many more.
	/// </summary>
	public enum Ease { Linear, InQuad, OutQuad, InExpo, OutExpo, InOutExpo, OutQuart, InBack, OutBack, OutBounce, OutElastic }

	/// <summary>
	/// The real LoopType also has Incremental, which this stub lacks.
	/// </summary>
	public enum LoopType { Restart, Yoyo }

	/// <summary>
	/// The real RotateMode also has WorldAxisAdd, which this stub lacks.
	/// </summary>
	public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

	public enum LogBehaviour { Default, Verbose, ErrorsOnly }

	public delegate void TweenCallback();

	public static class DOTween
	{
		public static Ease defaultEaseType = Ease.OutQuad;

		static readonly List<Tween> active = new List<Tween>();
		static TweenRunner runner;

		/// <summary>
		/// All three arguments are ignored, and the call only makes the runner object. The real
		/// DOTween.Init applies the recycling, safe-mode and logging settings it is given.
		/// </summary>
		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) => Add(null);

		public static Sequence Sequence() => (Sequence)Add(new Sequence());

		public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
		{
			return Tweener.Vector(null, getter, setter, endValue, duration);
		}

		internal static Tween Add(Tween t)
		{
			if (runner == null)
			{
				active.Clear();
				var go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<TweenRunner>();
			}
			if (t != null)
			{
				t.createdFrame = Time.frameCount;
				active.Add(t);
			}
			return t;
		}

		internal static void Remove(Tween t) => active.Remove(t);

		internal static void Pause(object target)
		{
			foreach (Tween t in active)
				if (ReferenceEquals(t.target, target)) t.paused = true;
		}

		internal static void Update(float dt)
		{
			foreach (Tween t in active.ToArray())
				if (!t.killed && !t.paused && t.createdFrame != Time.frameCount) t.Update(dt);
			active.RemoveAll(t => t.killed);
		}

		/// <summary>The component the library makes for itself: it advances every tween each frame.</summary>
		internal class TweenRunner : MonoBehaviour
		{
			void Update() => DOTween.Update(Time.deltaTime);
		}
	}

	public abstract class Tween
	{
		internal object target;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = DOTween.defaultEaseType;
		internal bool relative, paused, killed, started;
		internal TweenCallback onComplete;
		internal int createdFrame;
		float elapsed;

		internal abstract float LoopDuration { get; }
		internal float Length => delay + (loops < 0 ? float.PositiveInfinity : LoopDuration * loops);
		internal virtual void Startup() { }

		/// <summary>Puts the target where it is the given time after the delay.</summary>
		internal abstract void Goto(float time, float before);

		internal bool TargetGone => target is UnityEngine.Object o && o == null;

		internal void Update(float dt)
		{
			if (TargetGone) { killed = true; return; }
			float before = elapsed - delay;
			elapsed += dt;
			if (elapsed < delay) return;
			if (!started) { started = true; Startup(); }
			float time = Math.Min(elapsed, Length) - delay;
			Goto(time, Math.Max(0, before));
			if (elapsed >= Length)
			{
				killed = true;
				onComplete?.Invoke();
			}
		}

		/// <summary>The eased progress inside one loop, yoyo loops running back.</summary>
		internal float Progress(float time)
		{
			float d = LoopDuration;
			int loop;
			float frac;
			if (d <= 0) { loop = Math.Max(0, loops - 1); frac = 1; }
			else
			{
				loop = (int)Math.Floor(time / d);
				frac = (time - loop * d) / d;
				if (loops > 0 && loop >= loops) { loop = loops - 1; frac = 1; }
			}
			bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
			return Eases.Evaluate(ease, back ? 1 - frac : frac);
		}
	}

	public class Tweener : Tween
	{
		readonly float duration;
		Action<Tweener> startup;
		Action<float> apply;

		Tweener(object target, float duration)
		{
			this.target = target;
			this.duration = duration;
		}

		internal override float LoopDuration => duration;
		internal override void Startup() => startup(this);
		internal override void Goto(float time, float before) => apply(Progress(time));

		internal static Tweener Make(object target, float duration, Action<Tweener> startup, Action<float> apply)
		{
			return (Tweener)DOTween.Add(new Tweener(target, duration) { startup = startup, apply = apply });
		}

		internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration)
		{
			float from = 0, to = 0;
			return Make(target, duration, t => { from = get(); to = t.relative ? from + end : end; }, e => set(from + (to - from) * e));
		}

		internal static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
		{
			Vector3 from = default, to = default;
			return Make(target, duration, t => { from = get(); to = t.relative ? from + end : end; }, e => set(Vector3.LerpUnclamped(from, to, e)));
		}

		internal static Tweener Color(object target, Func<Color> get, Action<Color> set, Color end, float duration)
		{
			Color from = default;
			return Make(target, duration, t => from = get(), e => set(UnityEngine.Color.LerpUnclamped(from, end, e)));
		}
	}

	public sealed class Sequence : Tween
	{
		readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
		float lastStart;

		internal override float LoopDuration
		{
			get
			{
				float end = 0;
				foreach (var (at, tween) in items) end = Math.Max(end, at + tween.Length);
				return end;
			}
		}

		internal Sequence Place(float at, Tween t)
		{
			DOTween.Remove(t);
			items.Add((at, t));
			lastStart = at;
			return this;
		}

		internal Sequence AppendTween(Tween t) => Place(LoopDuration, t);
		internal Sequence JoinTween(Tween t) => Place(lastStart, t);

		/// <summary>Moves the play head from one time to another, loops included, and plays every
		/// tween it passes over in the order it meets them.</summary>
		internal override void Goto(float time, float before)
		{
			float d = LoopDuration;
			if (d <= 0) return;
			while (before < time)
			{
				int loop = (int)Math.Floor(before / d);
				if (loops > 0 && loop >= loops) break;
				float loopEnd = (loop + 1) * d;
				float to = Math.Min(time, loopEnd);
				float a = before - loop * d, b = to - loop * d;
				if (loopType == LoopType.Yoyo && loop % 2 == 1) Sweep(d - a, d - b);
				else Sweep(a, b);
				before = to;
				if (to >= loopEnd && loopType == LoopType.Restart && (loops < 0 || loop + 1 < loops)) Sweep(d, 0);
			}
		}

		void Sweep(float from, float to)
		{
			bool forward = to >= from;
			var order = new List<(float at, Tween tween)>(items);
			if (!forward) order.Reverse();
			foreach (var (at, t) in order)
			{
				if (t.TargetGone) continue;
				float lo = Math.Min(from, to), hi = Math.Max(from, to);
				if (at > hi || at + t.Length < lo) continue;
				float local = to - at - t.delay;
				if (!t.started)
				{
					if (!forward || local < 0) continue;
					t.started = true;
					t.Startup();
				}
				float span = t.Length - t.delay;
				t.Goto(Math.Max(0, Math.Min(local, span)), 0);
				if (forward && from - at - t.delay < span && local >= span) t.onComplete?.Invoke();
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

		public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		public static Sequence Append(this Sequence s, Tween t) => s.AppendTween(t);

		public static Sequence Join(this Sequence s, Tween t) => s.JoinTween(t);

		public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s.Place(atPosition, t);

		/// <summary>The length without the delay; loops included unless asked otherwise.</summary>
		public static float Duration(this Tween t, bool includeLoops = true)
		{
			if (!includeLoops) return t.LoopDuration;
			return t.loops < 0 ? float.PositiveInfinity : t.LoopDuration * t.loops;
		}
	}

	static class Eases
	{
		internal static float Evaluate(Ease ease, float t)
		{
			const float s = 1.70158f;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return -t * (t - 2);
				case Ease.InExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
				case Ease.OutExpo: return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
				case Ease.InOutExpo:
					if (t == 0 || t == 1) return t;
					return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1 - 0.5f * (float)Math.Pow(2, -20 * t + 10);
				case Ease.OutQuart: return 1 - (float)Math.Pow(t - 1, 4);
				case Ease.InBack: return t * t * ((s + 1) * t - s);
				case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
				case Ease.OutBounce:
					if (t < 1 / 2.75f) return 7.5625f * t * t;
					if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
				case Ease.OutElastic:
					if (t == 0 || t == 1) return t;
					return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3) + 1);
			}
			return t;
		}
	}
}
