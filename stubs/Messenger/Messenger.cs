// Small replacement of the community "Messenger" script (Advanced C# Messenger style): a string-keyed event hub,
// one table per argument type T. Invoke calls the listeners of that name at once, in the order they were added,
// and does nothing when there are none. Engine.Reset forgets every listener.
// The game hands its listeners over as its own Callback<T> (src/Call_backs.cs) or as plain method groups; this
// assembly cannot name the game's delegate type, so a listener is taken as any one-argument delegate and kept as
// an Action<T> over the same method and target (so RemoveListener finds it again).
using System;
using System.Collections.Generic;

public static class Messenger<T>
{
	static readonly Dictionary<string, Action<T>> listeners = new Dictionary<string, Action<T>>();

	static Messenger()
	{
		UnityEngine.StandIn.Engine.Resetting += listeners.Clear;
	}

	static Action<T> Plain(Delegate handler)
	{
		return handler as Action<T> ?? (Action<T>)Delegate.CreateDelegate(typeof(Action<T>), handler.Target, handler.Method);
	}

	public static void AddListener(string eventType, Delegate handler)
	{
		Action<T> current;
		listeners.TryGetValue(eventType, out current);
		listeners[eventType] = current + Plain(handler);
	}

	public static void RemoveListener(string eventType, Delegate handler)
	{
		Action<T> current;
		if (!listeners.TryGetValue(eventType, out current))
			return;
		current -= Plain(handler);
		if (current == null)
			listeners.Remove(eventType);
		else
			listeners[eventType] = current;
	}

	public static void Invoke(string eventType, T arg)
	{
		Action<T> current;
		if (listeners.TryGetValue(eventType, out current))
			current(arg);
	}
}
