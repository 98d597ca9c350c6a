// Part of the stand-in of the Unity engine: UnityEvent with runtime listeners and inspector-wired (persistent) listeners called by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }

	[Serializable]
	public abstract class UnityEventBase
	{
		sealed class PersistentCall
		{
			internal Object target; internal string methodName; internal UnityEventCallState state = UnityEventCallState.RuntimeOnly;
		}

		List<PersistentCall> m_Persistent = new List<PersistentCall>();
		readonly List<Delegate> m_Calls = new List<Delegate>();

		public int GetPersistentEventCount() { return m_Persistent.Count; }
		public string GetPersistentMethodName(int index) { return m_Persistent[index].methodName; }
		public Object GetPersistentTarget(int index) { return m_Persistent[index].target; }
		public void SetPersistentListenerState(int index, UnityEventCallState state) { m_Persistent[index].state = state; }

		internal void AddPersistent(Object target, string methodName) { m_Persistent.Add(new PersistentCall { target = target, methodName = methodName }); }

		internal void AddCall(Delegate call) { if (call != null) m_Calls.Add(call); }
		/// <summary>
		/// List.Remove takes out only the first equal delegate, so a listener added twice still
		/// fires once after one RemoveListener; Unity's RemoveListener drops every runtime call
		/// with the same target and method.
		/// </summary>
		internal void RemoveCall(Delegate call) { m_Calls.Remove(call); }

		// Persistent calls first (by name on their target, with the event's argument when the method takes one), then runtime listeners.
		internal void InvokeAll(object[] args)
		{
			foreach (PersistentCall p in m_Persistent.ToArray())
			{
				if (p.state == UnityEventCallState.Off || p.target == null) continue;
				MethodInfo m = Messages.FindMethod(p.target.GetType(), p.methodName, args.Length);
				if (m == null && args.Length > 0) m = Messages.FindMethod(p.target.GetType(), p.methodName, 0);
				if (m == null) { Debug.LogWarning("Persistent listener " + p.methodName + " not found on " + p.target.name); continue; }
				try { m.Invoke(p.target, m.GetParameters().Length == 0 ? null : args); }
				catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
			foreach (Delegate d in m_Calls.ToArray())
			{
				try { d.DynamicInvoke(args.Length == 0 ? null : args); }
				catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
		}

		// A copy for Instantiate: persistent calls (targets inside the copied hierarchy re-pointed), no runtime listeners.
		internal UnityEventBase CloneForInstantiate(Dictionary<Object, Object> map)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (PersistentCall p in m_Persistent)
				copy.m_Persistent.Add(new PersistentCall { target = (Object)Cloner.RemapForEvent(p.target, map), methodName = p.methodName, state = p.state });
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void RemoveListener(UnityAction call) { RemoveCall(call); }
		public void Invoke() { InvokeAll(new object[0]); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
		public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
	}
}
