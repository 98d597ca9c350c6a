// Part of the stand-in of the Unity engine: Transform and RectTransform (hierarchy; positions stored as given, no layout).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Stands in for Transform with a parent, a child list and local values. World values are
	/// worked out from those alone, without the matrices Unity uses.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalEuler;
		internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

		internal Transform() { }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		internal Transform Root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_Parent) return;
			for (Transform t = parent; t != null; t = t.m_Parent) if (t == this) { Debug.LogError("Cannot make a transform its own parent"); return; }
			Vector3 pos = position;
			m_Parent?.m_Children.Remove(this);
			m_Parent = parent;
			parent?.m_Children.Add(this);
			// Only the world position is kept; Unity's SetParent with worldPositionStays also
			// keeps world rotation and scale.
			if (worldPositionStays) position = pos;
			Loop.RefreshTree(m_GameObject);
		}

		// By name among the children; "a/b" walks down.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_Children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; m_LocalEuler = value.ToEuler(); } }
		public Vector3 localEulerAngles { get { return m_LocalEuler; } set { m_LocalEuler = value; m_LocalRotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 lossyScale { get { Vector3 s = m_LocalScale; for (Transform t = m_Parent; t != null; t = t.m_Parent) s = new Vector3(s.x * t.m_LocalScale.x, s.y * t.m_LocalScale.y, s.z * t.m_LocalScale.z); return s; } }
		// Positions only add up along the hierarchy (no rotation or scale applied).
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
		}
		public Vector3 forward
		{
			get
			{
				Quaternion q = m_LocalRotation;
				for (Transform t = m_Parent; t != null; t = t.m_Parent) q = t.m_LocalRotation * q;
				return q.Rotate(new Vector3(0f, 0f, 1f));
			}
		}
		/// <summary>
		/// Only subtracts the position, while Unity also undoes this transform's rotation and
		/// scale.
		/// </summary>
		public Vector3 InverseTransformPoint(Vector3 position) { return position - this.position; }
	}

	public sealed class RectTransform : Transform
	{
		internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector3 anchoredPosition3D { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
			set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
		}
		// No layout: the size is sizeDelta, around a centred pivot.
		public Rect rect { get { return new Rect(-m_SizeDelta.x / 2f, -m_SizeDelta.y / 2f, m_SizeDelta.x, m_SizeDelta.y); } }
	}
}
