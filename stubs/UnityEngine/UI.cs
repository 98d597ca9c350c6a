// Part of the stand-in of the Unity engine: UnityEngine.UI components that store their values and fire their UnityEvents (no drawing, no layout).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	/// <summary>
	/// Stands in for the uGUI controls: each stores what it is given and fires its UnityEvent on a
	/// change. Meshes, layout and navigation are left out, so values that Unity would compute come
	/// from the stored sizes or from fixed answers.
	/// </summary>
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}

	public sealed class TextGenerator
	{
		readonly UI.Text m_Text;
		internal TextGenerator(UI.Text text) { m_Text = text; }
		// No font metrics: best fit reports the largest size allowed.
		public int fontSizeUsedForBestFit { get { return m_Text.resizeTextForBestFit ? m_Text.resizeTextMaxSize : 14; } }
	}
}

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		readonly List<UIVertex> m_Stream = new List<UIVertex>();
		public void Clear() { m_Stream.Clear(); }
		public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(m_Stream); }
		public void AddUIVertexTriangleStream(List<UIVertex> verts) { m_Stream.AddRange(verts); }
	}

	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		public Material material { get; set; }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		/// <summary>
		/// Does nothing, where Unity marks the graphic to rebuild its mesh at the next canvas
		/// update, which is also when mesh effects such as BaseMeshEffect.ModifyMesh run.
		/// </summary>
		public void SetVerticesDirty() { }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		string m_Text = "";
		TextGenerator m_EngineGenerator;
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMaxSize { get; set; } = 40;
		public TextGenerator cachedTextGenerator { get { return m_EngineGenerator ?? (m_EngineGenerator = new TextGenerator(this)); } }
	}

	public class Image : MaskableGraphic
	{
		float m_FillAmount = 1f;
		public Sprite sprite { get; set; }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp(value, 0f, 1f); } }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public void SetNativeSize()
		{
			if (texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
		}
	}

	public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler
	{
		public bool interactable { get; set; } = true;
		// No layout, so there is no neighbour to move to.
		public Selectable FindSelectableOnRight() { return null; }
		public Selectable FindSelectableOnDown() { return null; }
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }
	}

	// A host or test taps it by invoking onClick.
	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }

		bool m_IsOn;
		ToggleGroup m_Group;
		public ToggleEvent onValueChanged = new ToggleEvent();

		// Switching one on in a group switches the others off.
		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				m_Group?.m_EngineToggles.Remove(this);
				m_Group = value;
				if (m_Group != null && IsActive()) Join();
			}
		}
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (m_IsOn && m_Group != null && IsActive()) m_Group.TurnOffOthers(this);
				onValueChanged.Invoke(m_IsOn);
			}
		}
		void Join()
		{
			if (!m_Group.m_EngineToggles.Contains(this)) m_Group.m_EngineToggles.Add(this);
			if (m_IsOn) m_Group.TurnOffOthers(this);
		}
		protected override void OnEnable() { if (m_Group != null) Join(); }
		protected override void OnDisable() { m_Group?.m_EngineToggles.Remove(this); }
	}

	public class ToggleGroup : UIBehaviour
	{
		internal readonly List<Toggle> m_EngineToggles = new List<Toggle>();
		internal void TurnOffOthers(Toggle on) { foreach (Toggle t in m_EngineToggles.ToArray()) if (t != on) t.isOn = false; }
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		float m_Value, m_Min, m_Max = 1f;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get { return m_Min; } set { m_Min = value; Set(m_Value); } }
		public float maxValue { get { return m_Max; } set { m_Max = value; Set(m_Value); } }
		// Clamped as Unity does (Mathf.Clamp(value, minValue, maxValue): below a reversed range gives the minimum); a change fires onValueChanged.
		public float value { get { return m_Value; } set { Set(value); } }
		void Set(float input)
		{
			float v = Mathf.Clamp(input, m_Min, m_Max);
			if (m_Value == v) return;
			m_Value = v;
			onValueChanged.Invoke(v);
		}
	}

	public class ScrollRect : UIBehaviour
	{
		/// <summary>
		/// Only stored; Unity's ScrollRect also moves its content to match.
		/// </summary>
		public Vector2 normalizedPosition { get; set; } = new Vector2(0f, 1f);
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }

		string m_Text = "";
		bool m_Focused;
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

		// Setting the text (as typing does) fires onValueChanged.
		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? "";
				if (m_Text == v) return;
				m_Text = v;
				onValueChanged.Invoke(v);
			}
		}

		// Selecting starts editing; deselecting ends it and fires onEndEdit, as leaving the field does.
		public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); if (IsActive() && interactable) m_Focused = true; }
		public override void OnDeselect(BaseEventData eventData)
		{
			if (m_Focused) { m_Focused = false; SendOnSubmit(); }
			base.OnDeselect(eventData);
		}
		public virtual void OnSubmit(BaseEventData eventData) { if (IsActive() && interactable) m_Focused = true; }
		protected void SendOnSubmit() { onEndEdit.Invoke(m_Text); }
		protected override void OnDisable() { m_Focused = false; }
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public OptionData(string text) { this.text = text; }
			public string text { get; set; }
		}
		public class DropdownEvent : UnityEvent<int> { }

		int m_Value;
		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
		public List<OptionData> options { get; set; } = new List<OptionData>();
		// Kept within the options; a change fires onValueChanged.
		public int value
		{
			get { return m_Value; }
			set
			{
				if (options.Count == 0) return;
				int v = Mathf.Clamp(value, 0, options.Count - 1);
				if (m_Value == v) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
		public void AddOptions(List<string> options) { foreach (string s in options) this.options.Add(new OptionData(s)); }
		public void ClearOptions() { options.Clear(); m_Value = 0; }
	}

	public class LayoutElement : UIBehaviour
	{
		public float minHeight { get; set; } = -1f;
	}

	public class ContentSizeFitter : UIBehaviour { }

	public static class LayoutRebuilder
	{
		/// <summary>
		/// Does nothing, while Unity recalculates the layout under the given root at once.
		/// </summary>
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
	}

	// No layout maths: the preferred size is the rect's current size.
	public static class LayoutUtility
	{
		public static float GetPreferredWidth(RectTransform rect) { return rect != null ? rect.rect.width : 0f; }
		public static float GetPreferredHeight(RectTransform rect) { return rect != null ? rect.rect.height : 0f; }
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		public Graphic graphic { get { return GetComponent<Graphic>(); } }
		public abstract void ModifyMesh(VertexHelper vh);
	}
}
