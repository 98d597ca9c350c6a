// Part of the stand-in of the Unity engine: attributes, IMGUI (draws nothing), the Android Java bridge (a device stand-in that answers defaults).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	// AddComponent adds the required component first.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type;
		public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
	}

	// IMGUI is not drawn: layout calls do nothing; a button is pressed in the OnGUI pass after the host clicks its
	// text (Engine.ClickGUI), and the labels of the last pass are kept (Engine.GUILabels).
	public sealed class GUILayoutOption { }
	public sealed class GUISkin : Object { }
	public class GUI
	{
		public static Color color { get; set; } = Color.white;
	}
	public class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		internal static string s_Click;
		internal static readonly System.Collections.Generic.List<string> s_Labels = new System.Collections.Generic.List<string>();
		public static bool Button(string text, params GUILayoutOption[] options) { if (text != s_Click) return false; s_Click = null; return true; }
		public static void Label(string text, params GUILayoutOption[] options) { s_Labels.Add(text); }
		public static void Label(Texture image, params GUILayoutOption[] options) { }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}

	public delegate void AndroidJavaRunnable();

	// There is no Android device here: objects are made, calls do nothing, and every answer is the type's default.
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
		public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
