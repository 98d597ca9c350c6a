// Part of the stand-in of the Unity engine: UnityEngine.Object (destroyed objects compare equal to null), finding, Instantiate, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Stands in for UnityEngine.Object: a destroyed object compares equal to null and converts to
	/// false, and Destroy waits for the end of the frame. Instantiate hands its work to Cloner,
	/// which first builds the copied hierarchy, then copies each new component's fields, pointing
	/// references at the copies.
	/// </summary>
	public class Object
	{
		static int s_NextId;
		internal int m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId);
		internal bool m_Destroyed;
		string m_Name = "";

		// A component's name is its object's name.
		public string name
		{
			get { return this is Component c && c.m_GameObject != null ? c.m_GameObject.name : m_Name; }
			set { if (this is Component c && c.m_GameObject != null) c.m_GameObject.name = value; else m_Name = value ?? ""; }
		}
		public override int GetHashCode() { return m_InstanceID; }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && m_Destroyed); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// A destroyed object compares equal to null.
		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		// Done at the end of the frame (OnDisable, then OnDestroy).
		public static void Destroy(Object obj) { if (!IsNull(obj)) Loop.QueueDestroy(obj); }
		// Survives scene loads (the whole root object).
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Called on a child's object, this marks the root instead, so the whole hierarchy
			// survives. Unity logs a warning that DontDestroyOnLoad only works for root
			// GameObjects and does not apply it.
			if (go != null) go.transform.Root.m_GameObject.m_DontDestroy = true;
		}

		// Active objects only, subclasses included, in creation order.
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Loop.FindActive(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return new List<Object>(Loop.FindActive(type)).ToArray(); }

		// A copy of the whole hierarchy named "name(Clone)", see Cloner.
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, position, rotation); }
	}

	// Instantiate: copies a GameObject hierarchy, its components' fields, and points references into the original hierarchy at the copies.
	internal static class Cloner
	{
		static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			// Unity can also instantiate other objects, such as ScriptableObjects or materials;
			// here anything but a GameObject or a component throws.
			if (srcRoot == null) throw new ArgumentException("Only GameObjects and components are instantiated here.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> made = new List<KeyValuePair<Component, Component>>();
			Loop.s_DeferDepth++;
			GameObject root;
			try
			{
				root = CopyTree(srcRoot, map, made);
				foreach (KeyValuePair<Component, Component> pair in made)
					CopyFields(pair.Key, pair.Value, map);
				root.name = srcRoot.name + "(Clone)";
				if (parent != null) root.transform.SetParent(parent, false);
				if (position.HasValue) { root.transform.localRotation = rotation.Value; root.transform.position = position.Value; }
			}
			finally { Loop.s_DeferDepth--; }
			Loop.RefreshTree(root);
			if (original is GameObject) return root;
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> made)
		{
			GameObject go = new GameObject(src.name);
			map[src] = go;
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_ActiveSelf = src.m_ActiveSelf;
			Transform st = src.transform, dt = go.transform;
			map[st] = dt;
			dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalEuler = st.m_LocalEuler; dt.m_LocalScale = st.m_LocalScale;
			RectTransform sr = (RectTransform)st, dr = (RectTransform)dt;
			dr.anchorMin = sr.anchorMin; dr.anchorMax = sr.anchorMax; dr.m_SizeDelta = sr.m_SizeDelta;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				go.m_Components.Add(n);
				map[c] = n;
				made.Add(new KeyValuePair<Component, Component>(c, n));
				if (n is Behaviour b) Loop.Register(b);
			}
			foreach (Transform child in st.m_Children)
			{
				GameObject cc = CopyTree(child.gameObject, map, made);
				cc.transform.m_Parent = dt;
				dt.m_Children.Add(cc.transform);
			}
			return go;
		}

		// What Instantiate copies, as the engine serializes it: the stand-in's own components keep all their state;
		// other scripts copy public and [SerializeField] fields of serializable types (not [NonSerialized], static or readonly).
		internal static List<FieldInfo> Fields(Type type)
		{
			lock (s_Fields)
			{
				if (s_Fields.TryGetValue(type, out List<FieldInfo> list)) return list;
				list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				{
					if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform)) continue;
					bool engine = IsEngineType(t);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || f.IsNotSerialized) continue;
						if (engine ? !f.Name.StartsWith("m_Engine", StringComparison.Ordinal)
							: (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
							list.Add(f);
					}
				}
				s_Fields[type] = list;
				return list;
			}
		}

		static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal); }

		static bool Serializable(Type ft)
		{
			if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft) || typeof(Events.UnityEventBase).IsAssignableFrom(ft)) return true;
			if (ft.IsArray) return ft.GetArrayRank() == 1 && Serializable(ft.GetElementType());
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(ft.GetGenericArguments()[0]);
			if (ft.IsValueType) return IsEngineType(ft) || ft.IsDefined(typeof(SerializableAttribute), false);
			string ns = ft.Namespace ?? "";
			return ft.IsClass && !ft.IsAbstract && !typeof(Delegate).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false)
				&& !ns.StartsWith("System", StringComparison.Ordinal) && !ns.StartsWith("Newtonsoft", StringComparison.Ordinal);
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
			foreach (FieldInfo f in Fields(src.GetType()))
				f.SetValue(dst, Remap(f.GetValue(src), map, 0));
		}

		static object Remap(object value, Dictionary<Object, Object> map, int depth)
		{
			switch (value)
			{
				// A null reference to one of the game's serializable classes stays null in the
				// copy. Unity's serializer does not keep null for such fields and gives the copy a
				// new instance.
				case null: return null;
				case string _: return value;
				case Object o: return map.TryGetValue(o, out Object m) ? m : o;
				case Events.UnityEventBase e: return e.CloneForInstantiate(map);
				case Array a when a.Rank == 1:
					Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map, depth), i);
					return na;
				case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					IList nl = (IList)Activator.CreateInstance(value.GetType());
					foreach (object x in l) nl.Add(Remap(x, map, depth));
					return nl;
			}
			Type type = value.GetType();
			if (type.IsValueType || depth >= 7 || IsEngineType(type)) return value;
			// A serializable class of the game: copied field by field, as the engine does.
			object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && Serializable(f.FieldType)
						? Remap(f.GetValue(value), map, depth + 1) : f.GetValue(value));
			return copy;
		}

		internal static object RemapForEvent(object target, Dictionary<Object, Object> map) { return Remap(target, map, 0); }
	}
}
