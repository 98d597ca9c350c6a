// Part of the stand-in of the Unity engine: the player loop (lifecycle by reflection, timers, coroutines, destroys, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Loop
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
		internal static readonly List<Routine> s_Routines = new List<Routine>();
		internal static readonly List<WWW> s_PendingWWW = new List<WWW>();
		internal static readonly List<Exception> s_Exceptions = new List<Exception>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<Timer> s_Timers = new List<Timer>();
		internal static int s_DeferDepth;
		internal static bool s_InStep, s_InEndOfFrame, s_QuitRequested, s_QuitSent;

		sealed class Timer
		{
			internal MonoBehaviour owner; internal string name; internal MethodInfo method;
			internal double due; internal float rate; internal bool dead;
		}

		internal static void AddObject(GameObject go) { s_Objects.Add(go); }
		internal static GameObject[] ObjectsSnapshot() { return s_Objects.ToArray(); }
		internal static void Register(Behaviour b) { s_Behaviours.Add(b); }

		internal static IEnumerable<Object> FindActive(Type type)
		{
			for (int i = 0; i < s_Objects.Count; i++)
			{
				GameObject go = s_Objects[i];
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				for (int j = 0; j < go.m_Components.Count; j++)
				{
					Component c = go.m_Components[j];
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
				}
			}
		}

		internal static void LogException(Exception e)
		{
			lock (s_Exceptions) s_Exceptions.Add(e);
			Debug.Write("Exception: ", e);
		}

		// Brings a behaviour's lifecycle in line with its state: Awake once active, OnEnable/OnDisable on changes.
		internal static void Refresh(Behaviour b)
		{
			if (s_DeferDepth > 0 || b.m_Destroyed || b.m_GameObject == null || b.m_InAwake) return;
			GameObject go = b.m_GameObject;
			if (go.activeInHierarchy && !b.m_Awoken)
			{
				b.m_Awoken = b.m_InAwake = true;
				try { CallMessage(b, "Awake"); }
				finally { b.m_InAwake = false; }
				if (b.m_Destroyed || go.m_Destroyed) return;
			}
			bool goActive = go.activeInHierarchy;
			bool should = goActive && b.m_Enabled && b.m_Awoken;
			if (should && !b.m_Live) { b.m_Live = true; CallMessage(b, "OnEnable"); }
			else if (!should && b.m_Live) { b.m_Live = false; CallMessage(b, "OnDisable"); }
			if (!goActive && b is MonoBehaviour mb && mb.m_Routines.Count > 0 && !go.activeInHierarchy) mb.StopAllCoroutines();
		}

		internal static void RefreshTree(GameObject go)
		{
			if (s_DeferDepth > 0 || go == null) return;
			foreach (Component c in go.m_Components.ToArray()) if (c is Behaviour b) Refresh(b);
			foreach (Transform child in go.transform.m_Children.ToArray()) RefreshTree(child.m_GameObject);
		}

		internal static void RefreshAll()
		{
			foreach (GameObject go in ObjectsSnapshot()) if (go.transform.m_Parent == null) RefreshTree(go);
		}

		internal static void CallMessage(Behaviour b, string message)
		{
			MethodInfo m = Messages.FindMethod(b.GetType(), message, 0);
			if (m == null) return;
			object r = Messages.Call(b, m, null);
			// Any lifecycle message whose method returns IEnumerator is started as a coroutine
			// here, Awake and OnEnable included, while Unity runs Start this way but not Awake or
			// OnEnable.
			if (r is IEnumerator e && b is MonoBehaviour mb && mb.m_GameObject.activeInHierarchy) Routine.Start(mb, e);
		}

		internal static void SendToAll(string message, object arg)
		{
			foreach (Behaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Destroyed || !(b is MonoBehaviour) || !b.m_GameObject.activeInHierarchy) continue;
				MethodInfo m = Messages.FindMethod(b.GetType(), message, arg == null ? 0 : 1);
				if (m != null) Messages.Call(b, m, arg == null ? null : new[] { arg });
			}
		}

		// ---- timers (Invoke, InvokeRepeating)

		internal static void AddTimer(MonoBehaviour owner, string name, float time, float rate)
		{
			MethodInfo m = Messages.FindMethod(owner.GetType(), name, 0);
			if (m == null) { Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called."); return; }
			s_Timers.Add(new Timer { owner = owner, name = name, method = m, due = Time.s_Time + Math.Max(0f, time), rate = rate });
		}
		internal static void CancelTimers(MonoBehaviour owner, string name)
		{
			foreach (Timer t in s_Timers) if (t.owner == (object)owner && (name == null || t.name == name)) t.dead = true;
		}
		static void RunTimers()
		{
			List<Timer> due = new List<Timer>();
			foreach (Timer t in s_Timers) if (!t.dead && Time.Reached(t.due)) due.Add(t);
			due.Sort((a, b) => a.due.CompareTo(b.due));
			foreach (Timer t in due)
			{
				if (t.dead) continue;
				if (t.owner.m_Destroyed) { t.dead = true; continue; }
				if (t.rate > 0f) t.due += t.rate; else t.dead = true;
				object r = Messages.Call(t.owner, t.method, null);
				if (r is IEnumerator e && t.owner.m_GameObject.activeInHierarchy) Routine.Start(t.owner, e);
			}
			s_Timers.RemoveAll(t => t.dead);
		}

		// ---- destroying

		internal static void QueueDestroy(Object o) { if (!s_PendingDestroy.Contains(o)) s_PendingDestroy.Add(o); }

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.m_Destroyed) return;
			if (o is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree) foreach (Component c in g.m_Components.ToArray()) if (c is Behaviour b) EndBehaviour(b, false);
				foreach (GameObject g in tree) foreach (Component c in g.m_Components.ToArray()) if (c is Behaviour b) EndBehaviour(b, true);
				go.transform.m_Parent?.m_Children.Remove(go.transform);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_Components) c.m_Destroyed = true;
					g.m_Destroyed = true;
				}
				s_Objects.RemoveAll(g => g.m_Destroyed);
				s_Behaviours.RemoveAll(b => b.m_Destroyed);
			}
			else if (o is Component comp)
			{
				if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
				if (comp is Behaviour b) { EndBehaviour(b, false); EndBehaviour(b, true); s_Behaviours.Remove(b); }
				comp.m_Destroyed = true;
				comp.m_GameObject?.m_Components.Remove(comp);
			}
			else o.m_Destroyed = true;
		}
		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform t in go.transform.m_Children.ToArray()) Collect(t.m_GameObject, into);
		}
		static void EndBehaviour(Behaviour b, bool destroy)
		{
			if (b.m_Destroyed) return;
			if (!destroy)
			{
				if (b.m_Live) { b.m_Live = false; CallMessage(b, "OnDisable"); }
				if (b is MonoBehaviour mb) { mb.StopAllCoroutines(); CancelTimers(mb, null); }
			}
			else if (b.m_Awoken) { b.m_Awoken = false; CallMessage(b, "OnDestroy"); }
		}

		static void RunDestroys()
		{
			while (s_PendingDestroy.Count > 0)
			{
				Object[] list = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		// ---- the frame

		internal static void Step()
		{
			if (s_QuitRequested) return;
			s_InStep = true;
			try
			{
				Time.Advance();
				Input.BeginFrame();
				Behaviour[] all = s_Behaviours.ToArray();
				foreach (Behaviour b in all)
					if (b.m_Live && !b.m_Started && !b.m_Destroyed) { b.m_Started = true; CallMessage(b, "Start"); }
				// FixedUpdate runs exactly once per frame, just before Update, whereas Unity runs
				// it zero or more times a frame depending on the fixed timestep.
				Run(all, "FixedUpdate");
				Run(all, "Update");
				RunTimers();
				WaitForWWW();
				RunRoutines(false);
				StandIn.Engine.RaiseFrameTick();
				Run(s_Behaviours.ToArray(), "LateUpdate");
				GUILayout.s_Labels.Clear();
				// OnGUI gets one call per frame here, while Unity calls it at least twice a frame,
				// for the layout and repaint events and for each input event.
				Run(s_Behaviours.ToArray(), "OnGUI");
				s_InEndOfFrame = true;
				RunRoutines(true);
				s_InEndOfFrame = false;
				RunDestroys();
				SceneManagement.SceneManager.RunPendingLoads();
				RunDestroys();
				if (s_QuitRequested) SendQuit();
			}
			finally { s_InStep = false; s_InEndOfFrame = false; }
		}

		static void Run(Behaviour[] all, string message)
		{
			foreach (Behaviour b in all)
				if (b.m_Live && b.m_Started && !b.m_Destroyed) CallMessage(b, message);
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in s_Routines.ToArray())
				if (r.Ready(endOfFrame)) r.Advance();
			s_Routines.RemoveAll(r => r.m_Done);
		}

		// A frame does not run ahead of a request in flight: wait (bounded) for every started WWW.
		static void WaitForWWW()
		{
			WWW[] list;
			lock (s_PendingWWW) { list = s_PendingWWW.ToArray(); }
			// The deadline is computed once, so all requests of the frame share one 15-second
			// budget: with two slow requests, the second gets only what the first left. Unity
			// itself never holds a frame back for a web request.
			DateTime deadline = DateTime.UtcNow.AddSeconds(15);
			foreach (WWW w in list)
			{
				TimeSpan left = deadline - DateTime.UtcNow;
				if (left > TimeSpan.Zero) w.Wait(left);
			}
			lock (s_PendingWWW) { s_PendingWWW.RemoveAll(w => w.isDone); }
		}

		internal static void SendQuit()
		{
			if (s_QuitSent) return;
			s_QuitSent = true;
			SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		internal static void Reset()
		{
			for (int pass = 0; pass < 3; pass++)
				foreach (GameObject go in ObjectsSnapshot())
					if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_IsAsset) DestroyNow(go);
			s_PendingDestroy.Clear();
			s_Timers.Clear();
			foreach (Routine r in s_Routines.ToArray()) r.Stop();
			s_Routines.Clear();
			lock (s_PendingWWW) s_PendingWWW.Clear();
			lock (s_Exceptions) s_Exceptions.Clear();
			s_QuitRequested = s_QuitSent = false;
			Time.Reset();
			Input.Reset();
			Random.InitState(0);
		}
	}

	internal sealed class Routine
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal readonly Coroutine m_Handle;
		internal bool m_Done;
		object m_Wait;
		int m_ReadyFrame;
		double m_Until;
		bool m_EndOfFrame;

		Routine(MonoBehaviour owner, IEnumerator root)
		{
			m_Owner = owner; m_Root = root;
			m_Stack.Push(root);
			m_Handle = new Coroutine(this);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator e)
		{
			Routine r = new Routine(owner, e);
			owner.m_Routines.Add(r);
			Loop.s_Routines.Add(r);
			r.Advance();
			return r.m_Handle;
		}

		internal void Stop()
		{
			m_Done = true;
			m_Owner.m_Routines.Remove(this);
		}

		internal bool Ready(bool endOfFrame)
		{
			if (m_Done) return false;
			if (m_Owner.m_Destroyed || !m_Owner.m_GameObject.activeInHierarchy) { Stop(); return false; }
			if (endOfFrame != m_EndOfFrame || Time.s_FrameCount < m_ReadyFrame) return false;
			switch (m_Wait)
			{
				case WaitForSeconds w: return Time.Reached(m_Until);
				case CustomYieldInstruction c: return !c.keepWaiting;
				case AsyncOperation a: return a.isDone;
				case Coroutine c: return c.m_Routine.m_Done;
				default: return true;
			}
		}

		internal void Advance()
		{
			while (!m_Done)
			{
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Loop.LogException(e); Stop(); return; }
				if (m_Done) return;
				if (!moved)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0) { Stop(); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { m_Stack.Push(nested); continue; }
				m_Wait = y;
				m_EndOfFrame = y is WaitForEndOfFrame;
				m_ReadyFrame = m_EndOfFrame && Loop.s_InStep && !Loop.s_InEndOfFrame ? Time.s_FrameCount : Time.s_FrameCount + 1;
				if (y is WaitForSeconds ws) m_Until = Time.s_Time + ws.m_Seconds;
				return;
			}
		}
	}
}
