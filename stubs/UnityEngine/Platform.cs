// Part of the stand-in of the Unity engine: Time (fixed steps), Input (state set by the host), Application, Screen, Debug (to standard output).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Time moves only in Advance, by the fixed StandIn.Engine.FrameStep scaled by timeScale,
	/// rather than by the real clock as in Unity.
	/// </summary>
	public class Time
	{
		// Kept in double so fixed steps add up exactly enough for timers; read as float as in the engine.
		internal static double s_Time, s_UnscaledTime;
		internal static int s_FrameCount;
		static float s_DeltaTime, s_UnscaledDeltaTime, s_TimeScale = 1f;

		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledTime { get { return (float)s_UnscaledTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		// Scales time and deltaTime (so WaitForSeconds and Invoke), not the unscaled values.
		public static float timeScale
		{
			get { return s_TimeScale; }
			set { if (value < 0f) throw new ArgumentException("Time.timeScale is out of range."); s_TimeScale = value; }
		}

		internal static bool Reached(double due) { return s_Time + 1e-6 >= due; }
		internal static void Advance()
		{
			double step = StandIn.Engine.FrameStep;
			s_FrameCount++;
			s_UnscaledDeltaTime = (float)step;
			s_UnscaledTime += step;
			s_DeltaTime = (float)(step * s_TimeScale);
			s_Time += step * s_TimeScale;
		}
		internal static void Reset() { s_Time = s_UnscaledTime = 0.0; s_DeltaTime = s_UnscaledDeltaTime = 0f; s_TimeScale = 1f; s_FrameCount = 0; }
	}

	public enum KeyCode { Escape = 27, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	// Reads the state the host sets through Engine.SetKey/SetMouseButton/MousePosition/Touches.
	public class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>(), s_PendingUp = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		internal static Vector3 s_MousePosition;
		internal static Touch[] s_Touches = new Touch[0];

		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetMouseButton(int button) { return s_Held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return s_Down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return s_Up.Contains(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

		// A key set down (or up) counts as "down" (or "up") during the next frame.
		internal static void SetKey(KeyCode key, bool down)
		{
			if (down && s_Held.Add(key)) s_PendingDown.Add(key);
			else if (!down && s_Held.Remove(key)) s_PendingUp.Add(key);
		}
		internal static void BeginFrame()
		{
			s_Down = s_PendingDown; s_Up = s_PendingUp;
			s_PendingDown = new HashSet<KeyCode>(); s_PendingUp = new HashSet<KeyCode>();
		}
		internal static void Reset()
		{
			s_Held.Clear(); s_PendingDown.Clear(); s_PendingUp.Clear(); s_Down.Clear(); s_Up.Clear();
			s_MousePosition = new Vector3(0f, 0f, 0f); s_Touches = new Touch[0];
		}
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public class Application
	{
		// A desktop player, not Android.
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string persistentDataPath { get { string p = StandIn.Engine.PersistentDataPath; Directory.CreateDirectory(p); return p; } }
		public static string dataPath { get { return StandIn.Engine.DataPath; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;

		// Stops the player loop at the end of this frame (OnApplicationQuit is sent, PlayerPrefs saved).
		public static void Quit()
		{
			Loop.s_QuitRequested = true;
			if (!Loop.s_InStep) Loop.SendQuit();
		}
		// Recorded in Engine.OpenedURLs; nothing is opened.
		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
			StandIn.Engine.OpenedURLs.Add(url);
		}

		[Obsolete] public static int loadedLevel { get { return SceneManagement.SceneManager.ActiveIndex; } }
		[Obsolete] public static string loadedLevelName { get { return SceneManagement.SceneManager.ActiveName; } }
		[Obsolete] public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		[Obsolete] public static AsyncOperation LoadLevelAsync(string levelName) { return SceneManagement.SceneManager.LoadSceneAsync(levelName); }
	}

	public enum ScreenOrientation { LandscapeLeft = 3 }

	public struct Resolution
	{
		public int width { get; set; }
	}

	// Holds the values set; there is no display.
	public sealed class Screen
	{
		static int s_Width = 1920, s_Height = 1080;
		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static bool fullScreen { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static Resolution currentResolution { get { return new Resolution { width = s_Width }; } }
		/// <summary>
		/// The new size shows at once, while in Unity a resolution switch takes effect when the
		/// current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; fullScreen = fullscreen; }
	}

	public sealed class QualitySettings
	{
		/// <summary>
		/// Does nothing and keeps no level, where Unity switches to the given quality level.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
	}

	public class Debug
	{
		static readonly object s_Lock = new object();

		internal static void Write(string prefix, object message)
		{
			lock (s_Lock) Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
