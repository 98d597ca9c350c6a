// Part of the stand-in of the Unity engine: UnityEngine.EventSystems (selection, event data, handler interfaces; no hit testing).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

	public class BaseEventData
	{
		/// <summary>
		/// The event system argument is dropped here, while Unity's BaseEventData keeps it and
		/// reaches the current input module and the selected object through it.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> s_Systems = new List<EventSystem>();
		static EventSystem s_Current;
		GameObject m_Selected;
		bool m_Selecting;

		// The first enabled event system.
		public static EventSystem current
		{
			get { return s_Current != null ? s_Current : null; }
			set { s_Current = value; if (value == null) s_Systems.Clear(); }
		}
		public bool alreadySelecting { get { return m_Selecting; } }

		protected override void OnEnable()
		{
			s_Systems.Add(this);
			if (s_Current == null) s_Current = this;
		}
		protected override void OnDisable()
		{
			s_Systems.Remove(this);
			if (s_Current == this) s_Current = s_Systems.Count > 0 ? s_Systems[0] : null;
		}

		// Sends OnDeselect to the handlers on the old selection and OnSelect to those on the new one.
		public void SetSelectedGameObject(GameObject selected)
		{
			if (m_Selecting) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
			if (selected == m_Selected) return;
			m_Selecting = true;
			try
			{
				BaseEventData data = new BaseEventData(this);
				GameObject old = m_Selected;
				m_Selected = selected;
				if (old != null) foreach (IDeselectHandler h in old.GetComponents<IDeselectHandler>()) Handle(h, () => h.OnDeselect(data));
				if (selected != null) foreach (ISelectHandler h in selected.GetComponents<ISelectHandler>()) Handle(h, () => h.OnSelect(data));
			}
			finally { m_Selecting = false; }
		}
		static void Handle(object handler, System.Action call)
		{
			if (handler is Behaviour b && !b.isActiveAndEnabled) return;
			try { call(); }
			catch (System.Exception e) { Loop.LogException(e); }
		}

		// No hit testing: the objects the host put in Engine.PointerHits are reported, the topmost first.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (GameObject go in StandIn.Engine.PointerHits)
				if (go != null && go.activeInHierarchy) raycastResults.Add(new RaycastResult { gameObject = go });
		}
	}
}
