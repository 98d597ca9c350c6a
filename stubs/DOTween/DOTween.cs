// Small replacement of DOTween (DG.Tweening, with the DOTweenModuleUI and DOTween Pro shortcuts that src calls):
// DOScale, DORotate, DOShakeRotation, DOAnchorPos3D, DOFade, DOSpiral and SetEase/SetDelay/OnComplete.
// Each tween reads its start value when its delay is over, then sets the eased value every frame on the
// engine stand-in's frame hook (game time) and calls OnComplete at the end. A tween whose target was destroyed
// stops; so does one whose callback threw (the engine logs it). Engine.Reset drops every tween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { OutQuad, Linear, InQuart, OutQuart, OutBounce }

	public enum SpiralMode { Expand }

	public abstract class Tween
	{
		internal UnityEngine.Object target;
		internal float duration, delay, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal Action begin;
		internal Action<float> apply;
		bool started;

		static readonly List<Tween> running = new List<Tween>();

		static Tween()
		{
			UnityEngine.StandIn.Engine.FrameTick += Tick;
			UnityEngine.StandIn.Engine.Resetting += running.Clear;
		}

		internal static T Run<T>(T tween) where T : Tween
		{
			running.Add(tween);
			return tween;
		}

		static void Tick()
		{
			float dt = Time.deltaTime;
			foreach (Tween t in running.ToArray())
			{
				bool alive = false;
				try { alive = t.Step(dt); }
				finally { if (!alive) running.Remove(t); }
			}
		}

		bool Step(float dt)
		{
			if (target == null)
				return false;
			if (delay > 0f)
			{
				delay -= dt;
				if (delay > 0f)
					return true;
				dt = -delay;
				delay = 0f;
			}
			if (!started)
			{
				started = true;
				begin();
			}
			elapsed += dt;
			float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
			apply(Evaluate(ease, t));
			if (t < 1f)
				return true;
			if (onComplete != null)
				onComplete();
			return false;
		}

		static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InQuart: return t * t * t * t;
				case Ease.OutQuart: return 1f - (float)Math.Pow(1f - t, 4);
				case Ease.OutBounce:
					if (t < 1f / 2.75f) return 7.5625f * t * t;
					if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
				default: return 1f - (1f - t) * (1f - t);
			}
		}
	}

	public class Tweener : Tween
	{
		internal static Tweener Make(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
		{
			return Run(new Tweener { target = target, duration = duration, begin = begin, apply = apply });
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		static readonly System.Random shakeRandom = new System.Random(1);

		static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		static Vector3 Snap(Vector3 v, bool snapping)
		{
			return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
		}

		static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		static Vector3 Normalized(Vector3 v)
		{
			float m = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
			return m > 0f ? new Vector3(v.x / m, v.y / m, v.z / m) : v;
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			Vector3 from = Vector3.zero;
			return Tweener.Make(target, duration, () => from = target.localScale,
				t => target.localScale = Lerp(from, new Vector3(endValue, endValue, endValue), t));
		}

		/// <summary>Fast mode: each angle turns the short way round.</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = Vector3.zero, by = Vector3.zero;
			return Tweener.Make(target, duration, () =>
			{
				from = target.localEulerAngles;
				Vector3 d = endValue - from;
				by = new Vector3(Shortest(d.x), Shortest(d.y), Shortest(d.z));
			}, t => target.localEulerAngles = from + by * t);
		}

		static float Shortest(float degrees)
		{
			float d = degrees % 360f;
			if (d > 180f) d -= 360f;
			if (d < -180f) d += 360f;
			return d;
		}

		/// <summary>Turns by a new random offset (up to strength on each axis) vibrato times a second, fading out
		/// when asked; ends back at the start rotation.</summary>
		public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
		{
			Vector3 from = Vector3.zero, offset = Vector3.zero;
			int shake = -1;
			Tweener tween = null;
			tween = Tweener.Make(target, duration, () => from = target.localEulerAngles, t =>
			{
				int n = (int)(tween.elapsed * vibrato);
				if (n != shake)
				{
					shake = n;
					float s = strength * (fadeOut ? 1f - t : 1f);
					offset = new Vector3(Rand() * s, Rand() * s, Rand() * s);
				}
				target.localEulerAngles = t >= 1f ? from : from + offset;
			});
			return tween;
		}

		static float Rand()
		{
			return (float)(shakeRandom.NextDouble() * 2.0 - 1.0);
		}

		public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 from = Vector3.zero;
			return Tweener.Make(target, duration, () => from = target.anchoredPosition3D,
				t => target.anchoredPosition3D = Snap(Lerp(from, endValue, t), snapping));
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			float from = 0f;
			return Tweener.Make(target, duration, () => from = target.alpha,
				t => target.alpha = from + (endValue - from) * t);
		}

		/// <summary>Moves the local position round a spiral in the plane across axis: the radius grows by speed
		/// a second, it turns frequency times a second and drifts depth a second along the axis.</summary>
		public static Tweener DOSpiral(this Transform target, float duration, Vector3? axis = null, SpiralMode mode = SpiralMode.Expand, float speed = 1, float frequency = 10, float depth = 0, bool snapping = false)
		{
			Vector3 a = Normalized(axis ?? new Vector3(0f, 0f, 1f));
			Vector3 u = Cross(a, Vector3.up);
			if (u.x * u.x + u.y * u.y + u.z * u.z < 1e-6f)
				u = Cross(a, Vector3.right);
			u = Normalized(u);
			Vector3 v = Cross(a, u);
			Vector3 from = Vector3.zero;
			Tweener tween = null;
			tween = Tweener.Make(target, duration, () => from = target.localPosition, t =>
			{
				float time = t * tween.duration;
				double angle = 2.0 * Math.PI * frequency * time;
				float radius = speed * time;
				Vector3 p = from + u * (radius * (float)Math.Cos(angle)) + v * (radius * (float)Math.Sin(angle)) + a * (depth * time);
				target.localPosition = Snap(p, snapping);
			});
			return tween;
		}
	}
}
