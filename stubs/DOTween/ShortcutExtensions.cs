/*
 * Stand-in for the tween library's shortcuts: the moves, scales, rotations, punch, fades and colour
 * tweens the scripts start on Transform, Image and Text, and pausing the tweens of a target.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>
		/// The snapping argument is ignored here and in every other move below, unlike DOTween,
		/// where passing true rounds the tweened values to whole numbers.
		/// </summary>
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
			=> Tweener.Vector(t, () => t.position, v => t.position = v, endValue, duration);

		public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
			=> Tweener.Float(t, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), endValue, duration);

		public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
			=> Tweener.Float(t, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), endValue, duration);

		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
			=> Tweener.Vector(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);

		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
			=> Tweener.Float(t, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), endValue, duration);

		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
			=> Tweener.Float(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), endValue, duration);

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
			=> Tweener.Vector(t, () => t.localScale, v => t.localScale = v, endValue, duration);

		public static Tweener DOScale(this Transform t, float endValue, float duration)
			=> t.DOScale(new Vector3(endValue, endValue, endValue), duration);

		public static Tweener DOScaleX(this Transform t, float endValue, float duration)
			=> Tweener.Float(t, () => t.localScale.x, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z), endValue, duration);

		public static Tweener DOScaleY(this Transform t, float endValue, float duration)
			=> Tweener.Float(t, () => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), endValue, duration);

		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
			=> Rotate(t, false, endValue, duration, mode);

		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
			=> Rotate(t, true, endValue, duration, mode);

		/// <summary>Fast takes the short way to the end angles, FastBeyond360 turns through every
		/// degree between, LocalAxisAdd turns by the value about the local axes.</summary>
		static Tweener Rotate(Transform t, bool local, Vector3 endValue, float duration, RotateMode mode)
		{
			Quaternion start = default;
			Vector3 from = default, change = default;
			return Tweener.Make(t, duration, tw =>
			{
				start = local ? t.localRotation : t.rotation;
				from = start.eulerAngles;
				change = mode == RotateMode.LocalAxisAdd ? endValue : endValue - from;
				if (mode == RotateMode.Fast)
					change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
			}, e =>
			{
				Quaternion q = mode == RotateMode.LocalAxisAdd ? start * Quaternion.Euler(change * e) : Quaternion.Euler(from + change * e);
				if (local) t.localRotation = q;
				else t.rotation = q;
			});
		}

		static float Shortest(float angle)
		{
			angle %= 360;
			if (angle > 180) angle -= 360;
			if (angle < -180) angle += 360;
			return angle;
		}

		/// <summary>Shakes the rotation about where it starts, ever smaller, and ends where it began.</summary>
		public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			Quaternion start = default;
			return Tweener.Make(t, duration, tw => start = t.localRotation, e =>
			{
				float swing = (1 - e) * (float)Math.Sin(e * vibrato * Math.PI) * Math.Max(0.1f, elasticity);
				t.localRotation = start * Quaternion.Euler(punch * swing);
			});
		}

		/// <summary>
		/// Returns nothing in this stub, whereas DOTween's DOPause returns the number of tweens it
		/// paused.
		/// </summary>
		public static void DOPause(this Transform t) => DOTween.Pause(t);

		public static Tweener DOFade(this Image target, float endValue, float duration)
			=> Tweener.Float(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration);

		public static Tweener DOFade(this Text target, float endValue, float duration)
			=> Tweener.Float(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration);

		public static Tweener DOColor(this Text target, Color endValue, float duration)
			=> Tweener.Color(target, () => target.color, c => target.color = c, endValue, duration);

		static Color WithAlpha(Color c, float a) => new Color(c.r, c.g, c.b, a);
	}
}
