// Small replacement of the community "Loom" script: RunAsync runs work on a thread-pool thread
// (an exception there is logged and kept in Engine.Exceptions), and QueueOnMainThread queues an action that the engine
// stand-in's frame hook runs on the main thread in the next frame (what is queued while they run waits a frame).
// Engine.Reset drops the queue.
using System;
using System.Collections.Generic;
using System.Threading;

public static class Loom
{
	static readonly List<Action> queued = new List<Action>();

	static Loom()
	{
		UnityEngine.StandIn.Engine.FrameTick += RunQueued;
		UnityEngine.StandIn.Engine.Resetting += () => { lock (queued) queued.Clear(); };
	}

	/// <summary>Called on the main thread before any use; hooks the queue onto the frame loop.</summary>
	public static void Initialize()
	{
	}

	public static void RunAsync(Action action)
	{
		ThreadPool.QueueUserWorkItem(_ =>
		{
			try { action(); }
			catch (Exception e)
			{
				lock (UnityEngine.StandIn.Engine.Exceptions)
					UnityEngine.StandIn.Engine.Exceptions.Add(e);
				UnityEngine.Debug.LogException(e);
			}
		});
	}

	public static void QueueOnMainThread(Action action)
	{
		lock (queued)
			queued.Add(action);
	}

	static void RunQueued()
	{
		int count;
		lock (queued)
			count = queued.Count;
		for (int i = 0; i < count; i++)
		{
			Action a;
			lock (queued)
			{
				if (queued.Count == 0)
					return;
				a = queued[0];
				queued.RemoveAt(0);
			}
			a();
		}
	}
}
