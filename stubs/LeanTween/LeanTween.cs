// Small replacement of LeanTween (global namespace): LeanTween.value/scale/rotateAround/cancel and the LTDescr
// settings that src calls. Tweens run on the engine stand-in's frame hook in game time (real time after
// setUseEstimatedTime(true)), hand the eased value to their update callbacks every frame and then call onComplete.
// cancel(gameObject) drops the object's tweens without calling back; a tween whose object was destroyed stops,
// and so does one whose callback threw (the engine logs it). Engine.Reset drops every tween.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuart, easeOutQuint, easeOutElastic }

public class LTDescr
{
	static int lastId;

	public int id { get; private set; }
	public Action onComplete;

	internal GameObject gameObject;
	internal Vector3 from, to;
	internal float time, delay, passed;
	internal bool useEstimatedTime, started;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action begin;
	internal Action<Vector3> apply;
	Action<float> onUpdateFloat;
	Action<Vector2> onUpdateVector2;
	Action<Vector3> onUpdateVector3;

	internal LTDescr()
	{
		id = ++lastId;
	}

	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { onUpdateFloat = onUpdate; return this; }
	public LTDescr setOnUpdateVector2(Action<Vector2> onUpdate) { onUpdateVector2 = onUpdate; return this; }
	public LTDescr setOnUpdateVector3(Action<Vector3> onUpdate) { onUpdateVector3 = onUpdate; return this; }
	public LTDescr setUseEstimatedTime(bool useEstimatedTime) { this.useEstimatedTime = useEstimatedTime; return this; }

	/// <summary>Advances by one frame; false once done or when the object is gone.</summary>
	internal bool Step()
	{
		if (gameObject == null)
			return false;
		float dt = useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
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
			if (begin != null)
				begin();
		}
		passed += dt;
		float t = time <= 0f ? 1f : Math.Min(1f, passed / time);
		float e = Evaluate(ease, t);
		Vector3 v = new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
		if (apply != null)
			apply(v);
		if (onUpdateFloat != null)
			onUpdateFloat(v.x);
		if (onUpdateVector3 != null)
			onUpdateVector3(v);
		if (onUpdateVector2 != null)
			onUpdateVector2(new Vector2(v.x, v.y));
		if (t < 1f)
			return true;
		if (onComplete != null)
			onComplete();
		return false;
	}

	static float Evaluate(LeanTweenType ease, float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeOutQuart: return 1f - (float)Math.Pow(1f - t, 4);
			case LeanTweenType.easeOutQuint: return 1f - (float)Math.Pow(1f - t, 5);
			case LeanTweenType.easeOutElastic:
				if (t <= 0f || t >= 1f) return t;
				return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
			default: return t;
		}
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> running = new List<LTDescr>();

	static LeanTween()
	{
		UnityEngine.StandIn.Engine.FrameTick += Tick;
		UnityEngine.StandIn.Engine.Resetting += running.Clear;
	}

	static void Tick()
	{
		foreach (LTDescr d in running.ToArray())
		{
			if (!running.Contains(d))
				continue;
			bool alive = false;
			try { alive = d.Step(); }
			finally { if (!alive) running.Remove(d); }
		}
	}

	static LTDescr Add(GameObject gameObject, Vector3 from, Vector3 to, float time)
	{
		LTDescr d = new LTDescr { gameObject = gameObject, from = from, to = to, time = time };
		running.Add(d);
		return d;
	}

	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		return Add(gameObject, new Vector3(from, 0f, 0f), new Vector3(to, 0f, 0f), time);
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
	}

	/// <summary>The only vector overload: a Vector2 start (UI_SliderBar) comes in through Vector3.</summary>
	public static LTDescr value(GameObject gameObject, Vector3 from, Vector3 to, float time)
	{
		return Add(gameObject, from, to, time);
	}

	public static LTDescr value(GameObject gameObject, Action<Vector3> callOnUpdate, Vector3 from, Vector3 to, float time)
	{
		return Add(gameObject, from, to, time).setOnUpdateVector3(callOnUpdate);
	}

	/// <summary>Scales from the scale the object has when the tween starts.</summary>
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		LTDescr d = Add(gameObject, Vector3.zero, to, time);
		d.begin = () => d.from = gameObject.transform.localScale;
		d.apply = v => gameObject.transform.localScale = v;
		return d;
	}

	/// <summary>Turns the object by add degrees about axis over time.</summary>
	public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
	{
		Vector3 start = Vector3.zero;
		LTDescr d = Add(gameObject, Vector3.zero, new Vector3(add, 0f, 0f), time);
		d.begin = () => start = gameObject.transform.localEulerAngles;
		d.apply = v => gameObject.transform.localEulerAngles = start + axis * v.x;
		return d;
	}

	public static void cancel(GameObject gameObject)
	{
		running.RemoveAll(d => d.gameObject == gameObject);
	}
}
