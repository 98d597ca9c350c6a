// Part of the stand-in of the Unity engine: UnityEngine.UI components that store their values and fire their UnityEvents (no drawing, no layout).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
	public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
	public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Vector4 tangent;
		public Color32 color;
		public Vector2 uv0, uv1, uv2, uv3;
		public static UIVertex simpleVert = new UIVertex { color = new Color32(255, 255, 255, 255), normal = Vector3.back, tangent = new Vector4(1f, 0f, 0f, -1f) };
	}

	public sealed class TextGenerator
	{
		internal Func<int> m_Size;
		public int fontSizeUsedForBestFit { get { return m_Size != null ? m_Size() : 0; } }
		public int lineCount { get { return 1; } }
		public int characterCount { get { return 0; } }
	}
}

namespace UnityEngine.UI
{
	public interface IMeshModifier { void ModifyMesh(VertexHelper verts); }
	public interface ILayoutElement { }
	public interface ICanvasElement { }

	public class VertexHelper : IDisposable
	{
		readonly List<UIVertex> m_Verts = new List<UIVertex>();
		readonly List<int> m_Indices = new List<int>();
		public int currentVertCount { get { return m_Verts.Count; } }
		public int currentIndexCount { get { return m_Indices.Count; } }
		public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }
		public void AddVert(UIVertex v) { m_Verts.Add(v); }
		public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { m_Verts.Add(new UIVertex { position = position, color = color, uv0 = uv0 }); }
		public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }
		public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Verts[i]; }
		public void SetUIVertex(UIVertex vertex, int i) { m_Verts[i] = vertex; }
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			foreach (int i in m_Indices) stream.Add(m_Verts[i]);
		}
		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			foreach (UIVertex v in verts) { m_Indices.Add(m_Verts.Count); m_Verts.Add(v); }
		}
		public void AddUIVertexQuad(UIVertex[] verts)
		{
			int s = m_Verts.Count;
			m_Verts.AddRange(verts);
			AddTriangle(s, s + 1, s + 2); AddTriangle(s + 2, s + 3, s);
		}
		public void Dispose() { Clear(); }
	}

	public abstract class Graphic : UIBehaviour, ICanvasElement
	{
		Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual Material material { get; set; }
		public virtual Material materialForRendering { get { return material; } }
		public virtual Texture mainTexture { get { return null; } }
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		public int depth { get { return -1; } }
		public virtual void SetAllDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void SetLayoutDirty() { }
		public virtual void SetNativeSize() { }
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a); }
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { Color c = color; c.a = alpha; color = c; }
		public virtual void Rebuild(int update) { }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}

	public class Text : MaskableGraphic, ILayoutElement
	{
		string m_Text = "";
		TextGenerator m_EngineGenerator;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; } = 10;
		public int resizeTextMaxSize { get; set; } = 40;
		public float lineSpacing { get; set; } = 1f;
		public bool alignByGeometry { get; set; }
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public VerticalWrapMode verticalOverflow { get; set; }
		// No font metrics: best fit reports the largest allowed size.
		public TextGenerator cachedTextGenerator
		{
			get { return m_EngineGenerator ?? (m_EngineGenerator = new TextGenerator { m_Size = () => resizeTextForBestFit ? resizeTextMaxSize : fontSize }); }
		}
		public TextGenerator cachedTextGeneratorForLayout { get { return cachedTextGenerator; } }
		public virtual float preferredWidth { get { return rectTransform != null ? rectTransform.rect.width : 0f; } }
		public virtual float preferredHeight { get { return rectTransform != null ? rectTransform.rect.height : 0f; } }
		public float pixelsPerUnit { get { return 1f; } }
	}

	public class Image : MaskableGraphic, ILayoutElement
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
		public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }
		public enum OriginHorizontal { Left = 0, Right = 1 }
		public enum OriginVertical { Bottom = 0, Top = 1 }

		float m_FillAmount = 1f;
		public Sprite sprite { get; set; }
		public Sprite overrideSprite { get { return m_Override != null ? m_Override : sprite; } set { m_Override = value; } }
		Sprite m_Override;
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		public int fillOrigin { get; set; }
		public bool fillClockwise { get; set; } = true;
		public bool fillCenter { get; set; } = true;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public bool preserveAspect { get; set; }
		public float alphaHitTestMinimumThreshold { get; set; }
		public override Texture mainTexture { get { return overrideSprite != null ? overrideSprite.texture : null; } }
		public override void SetNativeSize()
		{
			Sprite s = overrideSprite;
			if (s != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public override Texture mainTexture { get { return texture; } }
		public override void SetNativeSize()
		{
			if (texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(texture.width * uvRect.width, texture.height * uvRect.height);
		}
	}

	public struct Navigation
	{
		[Flags] public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
		public Mode mode { get; set; }
		public Selectable selectOnUp { get; set; }
		public Selectable selectOnDown { get; set; }
		public Selectable selectOnLeft { get; set; }
		public Selectable selectOnRight { get; set; }
		public static Navigation defaultNavigation { get { return new Navigation { mode = Mode.Automatic }; } }
	}

	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
		public Color pressedColor { get; set; }
		public Color disabledColor { get; set; }
		public float colorMultiplier { get; set; }
		public float fadeDuration { get; set; }
		public static ColorBlock defaultColorBlock { get { return new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.gray, disabledColor = Color.gray, colorMultiplier = 1f, fadeDuration = 0.1f }; } }
	}

	public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition { None = 0, ColorTint = 1, SpriteSwap = 2, Animation = 3 }

		bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Graphic targetGraphic { get; set; }
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
		public Navigation navigation { get; set; } = Navigation.defaultNavigation;
		public Transition transition { get; set; } = Transition.ColorTint;
		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
		public Animator animator { get { return GetComponent<Animator>(); } }

		// Interactable unless switched off here or by a CanvasGroup above.
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled)
				{
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) break;
				}
			}
			return true;
		}
		public virtual void Select()
		{
			EventSystem es = EventSystem.current;
			if (es == null || es.alreadySelecting) return;
			es.SetSelectedGameObject(gameObject);
		}
		// No layout: only explicit navigation links are followed.
		public virtual Selectable FindSelectableOnLeft() { return navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnLeft : null; }
		public virtual Selectable FindSelectableOnRight() { return navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnRight : null; }
		public virtual Selectable FindSelectableOnUp() { return navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnUp : null; }
		public virtual Selectable FindSelectableOnDown() { return navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnDown : null; }
		public virtual void OnMove(AxisEventData eventData) { }
		public virtual void OnPointerDown(PointerEventData eventData) { if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		void Press() { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
		public virtual void OnSubmit(BaseEventData eventData) { Press(); }
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public enum ToggleTransition { None = 0, Fade = 1 }
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }

		bool m_IsOn;
		ToggleGroup m_Group;
		public ToggleTransition toggleTransition { get; set; } = ToggleTransition.Fade;
		public Graphic graphic { get; set; }
		public ToggleEvent onValueChanged = new ToggleEvent();

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				m_Group?.UnregisterToggle(this);
				m_Group = value;
				if (m_Group != null && IsActive()) { m_Group.RegisterToggle(this); if (m_IsOn) m_Group.NotifyToggleOn(this); }
			}
		}
		public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
		public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

		void Set(bool value, bool sendCallback)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (m_Group != null && IsActive() && m_IsOn) m_Group.NotifyToggleOn(this, sendCallback);
			if (sendCallback) onValueChanged.Invoke(m_IsOn);
		}
		void InternalToggle()
		{
			if (!IsActive() || !IsInteractable()) return;
			if (m_IsOn && m_Group != null && !m_Group.allowSwitchOff) return;
			isOn = !isOn;
		}
		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) InternalToggle(); }
		public virtual void OnSubmit(BaseEventData eventData) { InternalToggle(); }
		protected override void OnEnable() { if (m_Group != null) { m_Group.RegisterToggle(this); if (m_IsOn) m_Group.NotifyToggleOn(this); } }
		protected override void OnDisable() { m_Group?.UnregisterToggle(this); }
	}

	public class ToggleGroup : UIBehaviour
	{
		readonly List<Toggle> m_Toggles = new List<Toggle>();
		public bool allowSwitchOff { get; set; }

		public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
		public void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }
		public void NotifyToggleOn(Toggle toggle) { NotifyToggleOn(toggle, true); }
		public void NotifyToggleOn(Toggle toggle, bool sendCallback)
		{
			foreach (Toggle t in m_Toggles.ToArray())
				if (t != toggle) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
		}
		public bool AnyTogglesOn() { foreach (Toggle t in m_Toggles) if (t.isOn) return true; return false; }
		public IEnumerable<Toggle> ActiveToggles() { List<Toggle> on = new List<Toggle>(); foreach (Toggle t in m_Toggles) if (t.isOn) on.Add(t); return on; }
		public void SetAllTogglesOff() { SetAllTogglesOff(true); }
		public void SetAllTogglesOff(bool sendCallback)
		{
			bool old = allowSwitchOff;
			allowSwitchOff = true;
			foreach (Toggle t in m_Toggles.ToArray()) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
			allowSwitchOff = old;
		}
	}

	public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
	{
		public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }
		[Serializable] public class SliderEvent : UnityEvent<float> { }

		float m_Value, m_Min, m_Max = 1f;
		bool m_Whole;
		SliderEvent m_OnValueChanged = new SliderEvent();
		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public RectTransform fillRect { get; set; }
		public RectTransform handleRect { get; set; }
		public Direction direction { get; set; }
		public float minValue { get { return m_Min; } set { if (m_Min == value) return; m_Min = value; Set(m_Value, true); } }
		public float maxValue { get { return m_Max; } set { if (m_Max == value) return; m_Max = value; Set(m_Value, true); } }
		public bool wholeNumbers { get { return m_Whole; } set { if (m_Whole == value) return; m_Whole = value; Set(m_Value, true); } }
		public virtual float value { get { return m_Whole ? Mathf.Round(m_Value) : m_Value; } set { Set(value, true); } }
		public float normalizedValue
		{
			get { return Mathf.Approximately(m_Min, m_Max) ? 0f : Mathf.InverseLerp(m_Min, m_Max, value); }
			set { this.value = Mathf.Lerp(m_Min, m_Max, value); }
		}
		public virtual void SetValueWithoutNotify(float input) { Set(input, false); }
		protected virtual void Set(float input, bool sendCallback)
		{
			float v = Mathf.Clamp(input, Math.Min(m_Min, m_Max), Math.Max(m_Min, m_Max));
			if (m_Whole) v = Mathf.Round(v);
			if (m_Value == v) return;
			m_Value = v;
			if (sendCallback) m_OnValueChanged.Invoke(v);
		}
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
	}

	public class Scrollbar : Selectable, IBeginDragHandler, IDragHandler
	{
		public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }
		[Serializable] public class ScrollEvent : UnityEvent<float> { }

		float m_Value, m_Size = 0.2f;
		ScrollEvent m_OnValueChanged = new ScrollEvent();
		public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public RectTransform handleRect { get; set; }
		public Direction direction { get; set; }
		public int numberOfSteps { get; set; }
		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
		public float value
		{
			get { return numberOfSteps > 1 ? Mathf.Round(m_Value * (numberOfSteps - 1)) / (numberOfSteps - 1) : m_Value; }
			set { Set(value, true); }
		}
		public virtual void SetValueWithoutNotify(float input) { Set(input, false); }
		void Set(float input, bool sendCallback)
		{
			float v = Mathf.Clamp01(input);
			if (m_Value == v) return;
			m_Value = v;
			if (sendCallback) m_OnValueChanged.Invoke(value);
		}
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
	}

	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
	{
		public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }
		public enum ScrollbarVisibility { Permanent = 0, AutoHide = 1, AutoHideAndExpandViewport = 2 }
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

		Vector2 m_Normalized = new Vector2(0f, 1f);
		ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public MovementType movementType { get; set; } = MovementType.Elastic;
		public float elasticity { get; set; } = 0.1f;
		public bool inertia { get; set; } = true;
		public float decelerationRate { get; set; } = 0.135f;
		public float scrollSensitivity { get; set; } = 1f;
		public Vector2 velocity { get; set; }
		public Scrollbar horizontalScrollbar { get; set; }
		public Scrollbar verticalScrollbar { get; set; }
		public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }
		public ScrollbarVisibility verticalScrollbarVisibility { get; set; }
		public Vector2 normalizedPosition
		{
			get { return m_Normalized; }
			set
			{
				if (m_Normalized == value) return;
				m_Normalized = value;
				if (horizontalScrollbar != null) horizontalScrollbar.value = value.x;
				if (verticalScrollbar != null) verticalScrollbar.value = value.y;
				m_OnValueChanged.Invoke(value);
			}
		}
		public float horizontalNormalizedPosition { get { return m_Normalized.x; } set { normalizedPosition = new Vector2(value, m_Normalized.y); } }
		public float verticalNormalizedPosition { get { return m_Normalized.y; } set { normalizedPosition = new Vector2(m_Normalized.x, value); } }
		public void StopMovement() { velocity = Vector2.zero; }
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { velocity = Vector2.zero; }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
		public virtual void OnScroll(PointerEventData data) { }
		public virtual void Rebuild(int executing) { }
	}

	public class InputField : Selectable, IUpdateSelectedHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler, ISubmitHandler, ICanvasElement
	{
		public enum ContentType { Standard = 0, Autocorrected = 1, IntegerNumber = 2, DecimalNumber = 3, Alphanumeric = 4, Name = 5, EmailAddress = 6, Password = 7, Pin = 8, Custom = 9 }
		public enum InputType { Standard = 0, AutoCorrect = 1, Password = 2 }
		public enum CharacterValidation { None = 0, Integer = 1, Decimal = 2, Alphanumeric = 3, Name = 4, EmailAddress = 5 }
		public enum LineType { SingleLine = 0, MultiLineSubmit = 1, MultiLineNewline = 2 }
		public delegate char OnValidateInput(string text, int charIndex, char addedChar);
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }

		string m_Text = "";
		bool m_Focused;
		SubmitEvent m_OnEndEdit = new SubmitEvent();
		OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		ContentType m_ContentType;

		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		[Obsolete] public OnChangeEvent onValueChange { get { return onValueChanged; } set { onValueChanged = value; } }
		public OnValidateInput onValidateInput { get; set; }
		public Text textComponent { get; set; }
		public Graphic placeholder { get; set; }
		public int characterLimit { get; set; }
		public ContentType contentType
		{
			get { return m_ContentType; }
			set { m_ContentType = value; inputType = value == ContentType.Password || value == ContentType.Pin ? InputType.Password : InputType.Standard; }
		}
		public InputType inputType { get; set; }
		public LineType lineType { get; set; }
		public bool multiLine { get { return lineType != LineType.SingleLine; } }
		public CharacterValidation characterValidation { get; set; }
		public TouchScreenKeyboardType keyboardType { get; set; }
		public char asteriskChar { get; set; } = '*';
		public bool readOnly { get; set; }
		public bool shouldHideMobileInput { get; set; }
		public bool isFocused { get { return m_Focused; } }
		public int caretPosition { get; set; }
		public int selectionAnchorPosition { get; set; }
		public int selectionFocusPosition { get; set; }
		public Color selectionColor { get; set; }
		public Color caretColor { get; set; }
		public float caretBlinkRate { get; set; } = 0.85f;
		public bool wasCanceled { get; private set; }

		// Setting the text (as typing does) stores it, shows it in textComponent and fires onValueChanged.
		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (m_Text == v) return;
				m_Text = v;
				if (textComponent != null) textComponent.text = inputType == InputType.Password ? new string(asteriskChar, v.Length) : v;
				caretPosition = v.Length;
				m_OnValueChanged.Invoke(v);
			}
		}
		public void SetTextWithoutNotify(string input) { m_Text = input ?? ""; }

		public void ActivateInputField() { if (IsActive() && IsInteractable()) m_Focused = true; }
		public void DeactivateInputField()
		{
			if (!m_Focused) return;
			m_Focused = false;
			SendOnSubmit();
		}
		public void ForceLabelUpdate() { }
		public void MoveTextEnd(bool shift) { caretPosition = m_Text.Length; }
		public void MoveTextStart(bool shift) { caretPosition = 0; }
		protected void SendOnValueChanged() { m_OnValueChanged.Invoke(m_Text); }
		protected void SendOnSubmit() { m_OnEndEdit.Invoke(m_Text); }

		public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); ActivateInputField(); }
		public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }
		public virtual void OnSubmit(BaseEventData eventData) { if (IsActive() && IsInteractable() && !m_Focused) m_Focused = true; }
		public virtual void OnPointerClick(PointerEventData eventData) { ActivateInputField(); }
		public virtual void OnUpdateSelected(BaseEventData eventData) { }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
		public virtual void Rebuild(int update) { }
		protected override void OnDisable() { m_Focused = false; base.OnDisable(); }
	}

	public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
	{
		[Serializable]
		public class OptionData
		{
			public OptionData() { }
			public OptionData(string text) { this.text = text; }
			public OptionData(Sprite image) { this.image = image; }
			public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
			public string text { get; set; }
			public Sprite image { get; set; }
		}
		[Serializable] public class OptionDataList { public List<OptionData> options { get; set; } = new List<OptionData>(); }
		[Serializable] public class DropdownEvent : UnityEvent<int> { }

		List<OptionData> m_Options = new List<OptionData>();
		int m_Value;
		DropdownEvent m_OnValueChanged = new DropdownEvent();
		public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public RectTransform template { get; set; }
		public Text captionText { get; set; }
		public Image captionImage { get; set; }
		public Text itemText { get; set; }
		public Image itemImage { get; set; }
		public List<OptionData> options { get { return m_Options; } set { m_Options = value ?? new List<OptionData>(); RefreshShownValue(); } }
		public int value { get { return m_Value; } set { Set(value, true); } }
		public void SetValueWithoutNotify(int input) { Set(input, false); }
		void Set(int input, bool sendCallback)
		{
			int v = Mathf.Clamp(input, 0, Math.Max(0, m_Options.Count - 1));
			if (m_Value == v) return;
			m_Value = v;
			RefreshShownValue();
			if (sendCallback) m_OnValueChanged.Invoke(v);
		}
		public void RefreshShownValue()
		{
			OptionData d = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value] : null;
			if (captionText != null) captionText.text = d != null ? d.text ?? "" : "";
			if (captionImage != null) captionImage.sprite = d?.image;
		}
		public void AddOptions(List<OptionData> options) { m_Options.AddRange(options); RefreshShownValue(); }
		public void AddOptions(List<string> options) { foreach (string s in options) m_Options.Add(new OptionData(s)); RefreshShownValue(); }
		public void AddOptions(List<Sprite> options) { foreach (Sprite s in options) m_Options.Add(new OptionData(s)); RefreshShownValue(); }
		public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }
		public void Show() { }
		public void Hide() { }
		public virtual void OnPointerClick(PointerEventData eventData) { Show(); }
		public virtual void OnSubmit(BaseEventData eventData) { Show(); }
		public virtual void OnCancel(BaseEventData eventData) { Hide(); }
	}

	public class LayoutElement : UIBehaviour, ILayoutElement
	{
		public virtual bool ignoreLayout { get; set; }
		public virtual float minWidth { get; set; } = -1f;
		public virtual float minHeight { get; set; } = -1f;
		public virtual float preferredWidth { get; set; } = -1f;
		public virtual float preferredHeight { get; set; } = -1f;
		public virtual float flexibleWidth { get; set; } = -1f;
		public virtual float flexibleHeight { get; set; } = -1f;
		public virtual int layoutPriority { get; set; } = 1;
	}

	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }
		public FitMode horizontalFit { get; set; }
		public FitMode verticalFit { get; set; }
		public virtual void SetLayoutHorizontal() { }
		public virtual void SetLayoutVertical() { }
	}

	public class AspectRatioFitter : UIBehaviour
	{
		public enum AspectMode { None = 0, WidthControlsHeight = 1, HeightControlsWidth = 2, FitInParent = 3, EnvelopeParent = 4 }
		public AspectMode aspectMode { get; set; }
		public float aspectRatio { get; set; } = 1f;
	}

	public abstract class LayoutGroup : UIBehaviour, ILayoutElement
	{
		public RectOffset padding { get; set; } = new RectOffset();
		public TextAnchor childAlignment { get; set; }
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
		public virtual void SetLayoutHorizontal() { }
		public virtual void SetLayoutVertical() { }
	}
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
		public bool childForceExpandWidth { get; set; } = true;
		public bool childForceExpandHeight { get; set; } = true;
		public bool childControlWidth { get; set; } = true;
		public bool childControlHeight { get; set; } = true;
		public bool childScaleWidth { get; set; }
		public bool childScaleHeight { get; set; }
	}
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class GridLayoutGroup : LayoutGroup
	{
		public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
		public enum Axis { Horizontal = 0, Vertical = 1 }
		public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }
		public Corner startCorner { get; set; }
		public Axis startAxis { get; set; }
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
		public Vector2 spacing { get; set; }
		public Constraint constraint { get; set; }
		public int constraintCount { get; set; } = 2;
	}

	public static class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
		public static void MarkLayoutForRebuild(RectTransform rect) { }
	}

	// No layout maths: a LayoutElement's preferred size if it sets one, else the rect's current size.
	public static class LayoutUtility
	{
		static float Pick(RectTransform rect, Func<LayoutElement, float> get, float fallback)
		{
			LayoutElement e = rect != null ? rect.GetComponent<LayoutElement>() : null;
			float v = e != null ? get(e) : -1f;
			return v >= 0f ? v : fallback;
		}
		public static float GetPreferredWidth(RectTransform rect) { return Pick(rect, e => e.preferredWidth, rect != null ? rect.rect.width : 0f); }
		public static float GetPreferredHeight(RectTransform rect) { return Pick(rect, e => e.preferredHeight, rect != null ? rect.rect.height : 0f); }
		public static float GetMinWidth(RectTransform rect) { return Pick(rect, e => e.minWidth, 0f); }
		public static float GetMinHeight(RectTransform rect) { return Pick(rect, e => e.minHeight, 0f); }
		public static float GetFlexibleWidth(RectTransform rect) { return Pick(rect, e => e.flexibleWidth, 0f); }
		public static float GetFlexibleHeight(RectTransform rect) { return Pick(rect, e => e.flexibleHeight, 0f); }
	}

	public class Mask : UIBehaviour
	{
		public bool showMaskGraphic { get; set; } = true;
		public Graphic graphic { get { return GetComponent<Graphic>(); } }
	}
	public class RectMask2D : UIBehaviour { }

	public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
	{
		public Graphic graphic { get { return GetComponent<Graphic>(); } }
		public virtual void ModifyMesh(Mesh mesh) { }
		public abstract void ModifyMesh(VertexHelper vh);
	}
	public class Shadow : BaseMeshEffect
	{
		public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
		public bool useGraphicAlpha { get; set; } = true;
		public override void ModifyMesh(VertexHelper vh) { }
	}
	public class Outline : Shadow { }

	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
		public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
		public ScaleMode uiScaleMode { get; set; }
		public ScreenMatchMode screenMatchMode { get; set; }
		public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
		public float matchWidthOrHeight { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public float referencePixelsPerUnit { get; set; } = 100f;
	}

	public class GraphicRaycaster : BaseRaycaster
	{
		public enum BlockingObjects { None = 0, TwoD = 1, ThreeD = 2, All = 3 }
		public bool ignoreReversedGraphics { get; set; } = true;
		public BlockingObjects blockingObjects { get; set; }
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
	}
}
