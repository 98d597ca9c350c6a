// Part of the stand-in of the Unity engine: Time, Input, Application, Screen, Debug (to standard output), SystemInfo, QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Time
	{
		// Kept in double so fixed steps add up exactly enough for timers; read as float as in the engine.
		internal static double s_Time, s_UnscaledTime;
		static float s_DeltaTime, s_UnscaledDeltaTime, s_TimeScale = 1f;
		static double s_LevelLoadTime;
		static int s_FrameCount;

		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float smoothDeltaTime { get { return s_DeltaTime; } }
		public static float unscaledTime { get { return (float)s_UnscaledTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return (float)s_UnscaledTime; } }
		public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get { return (float)s_Time; } }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static int frameCount { get { return s_FrameCount; } }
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
		internal static void LevelLoaded() { s_LevelLoadTime = s_Time; }
		internal static void Reset() { s_Time = s_UnscaledTime = s_LevelLoadTime = 0.0; s_DeltaTime = s_UnscaledDeltaTime = 0f; s_TimeScale = 1f; s_FrameCount = 0; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
		public TouchType type { get; set; }
		public float pressure { get; set; }
	}

	public class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>(), s_PendingUp = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		internal static Vector3 s_MousePosition;
		internal static Touch[] s_Touches = new Touch[0];

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool anyKey { get { return s_Held.Count > 0; } }
		public static bool anyKeyDown { get { return s_Down.Count > 0; } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool touchSupported { get { return false; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static string inputString { get { return ""; } }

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
			s_MousePosition = Vector3.zero; s_Touches = new Touch[0];
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { English = 10, Unknown = 42 }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;
		public static event Action quitting;

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isFocused { get { return true; } }
		public static string persistentDataPath { get { string p = StandIn.Engine.PersistentDataPath; Directory.CreateDirectory(p); return p; } }
		public static string dataPath { get { return StandIn.Engine.DataPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static string temporaryCachePath { get { return Path.Combine(Path.GetTempPath(), "UnityStandIn"); } }
		public static string version { get; set; } = "1.0";
		public static string unityVersion { get { return "2018.4.0f1"; } }
		public static string identifier { get; set; } = "com.standin.player";
		public static string productName { get; set; } = "StandInPlayer";
		public static string companyName { get; set; } = "StandIn";
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		public static void Quit()
		{
			Loop.s_QuitRequested = true;
			quitting?.Invoke();
			if (!Loop.s_InStep) Loop.SendQuit();
		}
		public static void Quit(int exitCode) { Quit(); }
		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
			StandIn.Engine.OpenedURLs.Add(url);
		}

		[Obsolete] public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
		[Obsolete] public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
		[Obsolete] public static int levelCount { get { return SceneManagement.SceneManager.sceneCountInBuildSettings; } }
		[Obsolete] public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		[Obsolete] public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
		[Obsolete] public static AsyncOperation LoadLevelAsync(string levelName) { return SceneManagement.SceneManager.LoadSceneAsync(levelName); }
		[Obsolete] public static AsyncOperation LoadLevelAsync(int index) { return SceneManagement.SceneManager.LoadSceneAsync(index); }

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			logMessageReceived?.Invoke(condition, stackTrace, type);
			logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
		}
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public sealed class Screen
	{
		static int s_Width = 1920, s_Height = 1080;
		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static float dpi { get { return 160f; } }
		public static bool fullScreen { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static int sleepTimeout { get; set; } = -2;
		public static Rect safeArea { get { return new Rect(0f, 0f, s_Width, s_Height); } }
		public static Resolution currentResolution { get { return new Resolution { width = s_Width, height = s_Height, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
		public static void SetResolution(int width, int height, bool fullscreen) { s_Width = width; s_Height = height; fullScreen = fullscreen; }
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public sealed class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
		public static string deviceModel { get { return "StandIn Desktop"; } }
		public static string deviceName { get { return "standin"; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
		public static int systemMemorySize { get { return 4096; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
	}

	public sealed class QualitySettings
	{
		static int s_Level = 2;
		public static string[] names { get { return new[] { "Low", "Medium", "High" }; } }
		public static void SetQualityLevel(int index) { s_Level = index; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_Level = index; }
		public static int GetQualityLevel() { return s_Level; }
		public static int vSyncCount { get; set; }
	}

	public class Debug
	{
		static readonly object s_Lock = new object();
		public static bool isDebugBuild { get { return true; } }

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Warning ? "Warning: " : type == LogType.Error || type == LogType.Assert ? "Error: " : type == LogType.Exception ? "Exception: " : "";
			lock (s_Lock) Console.Out.WriteLine(prefix + text);
			Application.RaiseLog(text, "", type);
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogFormat(Object context, string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void Break() { }
	}
}

namespace UnityEngine
{
	public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7, Social = 9, Search = 10 }

	public sealed class TouchScreenKeyboard
	{
		public static bool isSupported { get { return false; } }
		public static bool hideInput { get; set; }
		public string text { get; set; } = "";
		public bool active { get; set; }
		public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard { text = text ?? "" }; }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) { return Open(text); }
	}
}
