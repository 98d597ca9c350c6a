// Part of the stand-in of the Unity engine: Component, Behaviour, MonoBehaviour (Invoke, coroutines, messages by name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject?.transform; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value) { m_GameObject.SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		internal bool m_Awoken, m_Live, m_Started, m_InAwake;

		// Switching off fires OnDisable and stops Update; switching on fires OnEnable.
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; Loop.Refresh(this); }
		}
		public bool isActiveAndEnabled { get { return m_Live && !m_Destroyed; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Routine> m_Routines = new List<Routine>();

		public static void print(object message) { Debug.Log(message); }

		// By name, any visibility, on game time; the call happens even while the object is inactive.
		public void Invoke(string methodName, float time) { Loop.AddTimer(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Loop.AddTimer(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Loop.CancelTimers(this, null); }
		public void CancelInvoke(string methodName) { Loop.CancelTimers(this, methodName); }

		// Runs to the first yield at once; the coroutine belongs to this behaviour and stops when its object goes inactive.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Routine.Start(this, routine);
		}
		public void StopCoroutine(Coroutine routine) { routine?.m_Routine.Stop(); }
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Routine r in m_Routines.ToArray()) if (r.m_Root == routine) r.Stop();
		}
		public void StopAllCoroutines() { foreach (Routine r in m_Routines.ToArray()) r.Stop(); }
	}

	// Finds and calls methods by name, of any visibility, walking base classes (the most derived declaration wins).
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// argCount: 0 = only parameterless, 1 = only one-parameter, -1 = any with at most one parameter.
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			lock (s_Cache)
			{
				if (s_Cache.TryGetValue(key, out MethodInfo found)) return found;
				for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(Flags))
					{
						if (m.Name != name || m.IsGenericMethodDefinition) continue;
						int n = m.GetParameters().Length;
						if (argCount >= 0 ? n == argCount : n <= 1) { found = m; if (argCount != -1 || n == 1) break; }
					}
				s_Cache[key] = found;
				return found;
			}
		}

		// Calls the method on every MonoBehaviour of the object; true when at least one received it.
		internal static bool Send(GameObject go, string methodName, object value)
		{
			if (go == null || string.IsNullOrEmpty(methodName)) return false;
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), methodName, -1);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType(value))
				{
					Debug.LogError("Failed to call function " + methodName + " of class " + c.GetType().Name + ": the argument is a " + value.GetType().Name);
					continue;
				}
				any = true;
				object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				Call(c, m, args);
			}
			return any;
		}

		// As in the engine, an exception in a called script is logged and the caller goes on.
		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Loop.LogException(e.InnerException); return null; }
		}
	}
}
