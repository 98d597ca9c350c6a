// Part of the stand-in of the Unity engine: GameObject (name, tag, active state, components, messages by name, finding).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroy;
		internal bool m_IsAsset;
		readonly Transform m_Transform;

		// Every object gets a RectTransform, so UI code finds one wherever it looks.
		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new RectTransform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Loop.AddObject(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is stored as a tag here, whereas Unity throws when the tag is not defined in
		/// the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept as the layer, whereas Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return ActiveIgnoringAsset && !m_Transform.Root.m_GameObject.m_IsAsset; } }
		internal bool ActiveIgnoringAsset
		{
			get
			{
				if (m_Destroyed || !m_ActiveSelf) return false;
				Transform p = m_Transform.m_Parent;
				return p == null || p.m_GameObject.ActiveIgnoringAsset;
			}
		}

		// Fires Awake/OnEnable/OnDisable down the hierarchy as objects become active or inactive.
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Loop.RefreshTree(this);
		}

		// Adds what [RequireComponent] asks for first; Awake and OnEnable run at once on an active object.
		public Component AddComponent(Type componentType)
		{
			foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type t = ((RequireComponent)a).m_Type;
				if (GetComponent(t) == null) AddComponent(t);
			}
			if (typeof(Transform).IsAssignableFrom(componentType)) return m_Transform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is Behaviour b) { Loop.Register(b); Loop.Refresh(b); }
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components) if (!c.m_Destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}

		// Depth first from this object; inactive objects are skipped unless includeInactive.
		internal void CollectInChildren(Type type, bool includeInactive, List<Component> into)
		{
			if (!includeInactive && !ActiveIgnoringAsset) return;
			foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) into.Add(c);
			foreach (Transform child in m_Transform.m_Children.ToArray()) child.m_GameObject.CollectInChildren(type, includeInactive, into);
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, list);
			T[] result = new T[list.Count];
			for (int i = 0; i < result.Length; i++) result[i] = (T)(object)list[i];
			return result;
		}
		// This object, then each parent (active ones only).
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.ActiveIgnoringAsset) continue;
				Component c = t.m_GameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = m_Transform; t != null; t = t.m_Parent) any |= Messages.Send(t.m_GameObject, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			bool any = Messages.Send(go, methodName, parameter);
			foreach (Transform child in go.m_Transform.m_Children.ToArray()) any |= Broadcast(child.m_GameObject, methodName, parameter);
			return any;
		}

		// Active objects only; "a/b" is a path from a root object.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Loop.ObjectsSnapshot())
			{
				if (!go.activeInHierarchy) continue;
				if (name.IndexOf('/') < 0) { if (go.name == name) return go; }
				else if (go.m_Transform.m_Parent == null)
				{
					string path = name.TrimStart('/');
					int slash = path.IndexOf('/');
					if (go.name == path.Substring(0, slash))
					{
						Transform t = go.m_Transform.Find(path.Substring(slash + 1));
						if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
					}
				}
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// An undefined tag just finds nothing and gives null, unlike Unity, which throws for a tag
		/// that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Loop.ObjectsSnapshot()) if (go.activeInHierarchy && go.tag == tag) return go;
			return null;
		}
	}
}
