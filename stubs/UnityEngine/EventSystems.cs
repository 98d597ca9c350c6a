// Part of the stand-in of the Unity engine: UnityEngine.EventSystems (selection, event data, handler interfaces; no hit testing).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
		public bool IsDestroyed() { return this == null; }
		protected virtual void OnRectTransformDimensionsChange() { }
		protected virtual void OnTransformParentChanged() { }
		protected virtual void OnCanvasGroupChanged() { }
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
	public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }
	public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }

	public enum MoveDirection { Left = 0, Up = 1, Right = 2, Down = 3, None = 4 }

	public abstract class AbstractEventData
	{
		protected bool m_Used;
		public virtual void Reset() { m_Used = false; }
		public virtual void Use() { m_Used = true; }
		public virtual bool used { get { return m_Used; } }
	}

	public class BaseEventData : AbstractEventData
	{
		readonly EventSystem m_EventSystem;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
		public BaseInputModule currentInputModule { get { return m_EventSystem != null ? m_EventSystem.GetComponent<BaseInputModule>() : null; } }
		public GameObject selectedObject
		{
			get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
			set { m_EventSystem?.SetSelectedGameObject(value, this); }
		}
	}

	public class AxisEventData : BaseEventData
	{
		public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 moveVector { get; set; }
		public MoveDirection moveDir { get; set; }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }
		public enum FramePressState { Pressed = 0, Released = 1, PressedAndReleased = 2, NotChanged = 3 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public GameObject pointerEnter { get; set; }
		public GameObject lastPress { get; private set; }
		public GameObject rawPointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public GameObject pointerPress { get { return m_PointerPress; } set { if (m_PointerPress != value) { lastPress = m_PointerPress; m_PointerPress = value; } } }
		GameObject m_PointerPress;
		public RaycastResult pointerCurrentRaycast { get; set; }
		public RaycastResult pointerPressRaycast { get; set; }
		public List<GameObject> hovered = new List<GameObject>();
		public bool eligibleForClick { get; set; }
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public float clickTime { get; set; }
		public int clickCount { get; set; }
		public Vector2 scrollDelta { get; set; }
		public bool useDragThreshold { get; set; }
		public bool dragging { get; set; }
		public InputButton button { get; set; }
		public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
		public bool IsScrolling() { return scrollDelta.sqrMagnitude > 0f; }
	}

	public struct RaycastResult
	{
		GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } set { m_GameObject = value; } }
		public BaseRaycaster module;
		public float distance;
		public float index;
		public int depth;
		public int sortingLayer;
		public int sortingOrder;
		public Vector3 worldPosition;
		public Vector3 worldNormal;
		public Vector2 screenPosition;
		public bool isValid { get { return m_GameObject != null; } }
		public void Clear() { this = default(RaycastResult); }
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
		public virtual Camera eventCamera { get { return null; } }
		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
	}

	public abstract class BaseInputModule : UIBehaviour
	{
		public virtual void Process() { }
	}
	public class PointerInputModule : BaseInputModule { }
	public class StandaloneInputModule : PointerInputModule
	{
		public string submitButton { get; set; } = "Submit";
		public string cancelButton { get; set; } = "Cancel";
		public bool forceModuleActive { get; set; }
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> s_Systems = new List<EventSystem>();
		static EventSystem s_Current;
		GameObject m_Selected;
		bool m_Selecting;

		public static EventSystem current
		{
			get { return s_Current != null ? s_Current : null; }
			set { s_Current = value; if (value == null) s_Systems.Clear(); }
		}
		public GameObject firstSelectedGameObject { get; set; }
		public GameObject currentSelectedGameObject { get { return m_Selected; } }
		public bool alreadySelecting { get { return m_Selecting; } }
		public bool sendNavigationEvents { get; set; } = true;
		public int pixelDragThreshold { get; set; } = 10;
		public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }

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

		public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_Selecting) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
			m_Selecting = true;
			try
			{
				if (selected == m_Selected) return;
				ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.deselectHandler);
				m_Selected = selected;
				ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.selectHandler);
			}
			finally { m_Selecting = false; }
		}

		// No hit testing: the objects the host put in Engine.PointerHits are reported, the topmost first.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (GameObject go in StandIn.Engine.PointerHits)
				if (go != null && go.activeInHierarchy)
					raycastResults.Add(new RaycastResult { gameObject = go, screenPosition = eventData.position, index = raycastResults.Count });
		}
		public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
		public bool IsPointerOverGameObject(int pointerId)
		{
			foreach (GameObject go in StandIn.Engine.PointerHits) if (go != null && go.activeInHierarchy) return true;
			return false;
		}
		public void UpdateModules() { }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, e) => h.OnPointerDown((PointerEventData)e); } }
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, e) => h.OnPointerUp((PointerEventData)e); } }
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, e) => h.OnPointerClick((PointerEventData)e); } }
		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return (h, e) => h.OnPointerEnter((PointerEventData)e); } }
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return (h, e) => h.OnPointerExit((PointerEventData)e); } }
		public static EventFunction<IBeginDragHandler> beginDragHandler { get { return (h, e) => h.OnBeginDrag((PointerEventData)e); } }
		public static EventFunction<IDragHandler> dragHandler { get { return (h, e) => h.OnDrag((PointerEventData)e); } }
		public static EventFunction<IEndDragHandler> endDragHandler { get { return (h, e) => h.OnEndDrag((PointerEventData)e); } }
		public static EventFunction<IScrollHandler> scrollHandler { get { return (h, e) => h.OnScroll((PointerEventData)e); } }
		public static EventFunction<ISelectHandler> selectHandler { get { return (h, e) => h.OnSelect(e); } }
		public static EventFunction<IDeselectHandler> deselectHandler { get { return (h, e) => h.OnDeselect(e); } }
		public static EventFunction<ISubmitHandler> submitHandler { get { return (h, e) => h.OnSubmit(e); } }
		public static EventFunction<ICancelHandler> cancelHandler { get { return (h, e) => h.OnCancel(e); } }

		// Calls the handler on every active and enabled component of target that implements T; exceptions are logged, as the engine does.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null) return false;
			bool any = false;
			foreach (Component c in target.GetComponents<Component>())
			{
				if (!(c is T handler) || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
				any = true;
				try { functor(handler, eventData); }
				catch (Exception e) { Loop.LogException(e); }
			}
			return any;
		}
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
				if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
			return null;
		}
		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
		{
			foreach (Component c in go.GetComponents<Component>()) if (c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)) return true;
			return false;
		}
		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent) if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
			return null;
		}
	}
}
