// Part of the stand-in of the Unity engine: the host API (UnityEngine.StandIn.Engine) through which the player program and the tests drive it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.StandIn
{
	public static class Engine
	{
		static string s_DataPath;

		// Raised once per frame, after coroutines: tweens, Loom's main-thread queue and other libraries hook in here.
		public static event Action FrameTick;
		// Raised by Reset (after the objects are gone), so libraries can clear their own state.
		public static event Action Resetting;

		public static float FrameStep { get; set; } = 1f / 60f;
		public static bool QuitRequested { get { return Loop.s_QuitRequested; } }

		public static string PersistentDataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					if (string.IsNullOrEmpty(root)) root = Path.GetTempPath();
					s_DataPath = Path.Combine(root, "UnityStandIn");
				}
				return s_DataPath;
			}
			set { s_DataPath = value; PlayerPrefs.Reload(); }
		}

		// Application.dataPath (the game's install folder); default: the folder of the running program.
		public static string DataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');

		// Exceptions thrown by scripts called from the engine (logged, and kept here so a run can be checked).
		public static List<Exception> Exceptions { get { return Loop.s_Exceptions; } }
		public static readonly List<string> OpenedURLs = new List<string>();
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> AnalyticsEvents = new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static void Reset()
		{
			Loop.Reset();
			SceneManagement.SceneManager.ResetState();
			Resources.ResetPlaceholders();
			EventSystems.EventSystem.current = null;
			OpenedURLs.Clear();
			PointerHits.Clear();
			GUILayout.s_Click = null;
			GUILayout.s_Labels.Clear();
			AnalyticsEvents.Clear();
			PlayerPrefs.Reload();
			Resetting?.Invoke();
		}

		// Scenes: a builder per name (registration order gives the build index), run when the scene loads.
		public static void RegisterScene(string name, Action build) { SceneManagement.SceneManager.Register(name, build); }
		public static void LoadScene(string name) { SceneManagement.SceneManager.LoadNow(name); }

		// Runs build with Awake/OnEnable held back until it returns, as a scene or prefab load does, so inspector fields can be set first.
		public static void Build(Action build)
		{
			Loop.s_DeferDepth++;
			try { build(); }
			finally { Loop.s_DeferDepth--; }
			if (Loop.s_DeferDepth == 0) Loop.RefreshAll();
		}

		// A prefab asset: not in the scene, no lifecycle; children parented under it belong to it. Instantiate gives live copies.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_IsAsset = true;
			return go;
		}
		// What Resources.Load(path) gives (a prefab, a TextAsset, ...); otherwise a blank placeholder of the asked type.
		public static void RegisterResource(string path, Object asset) { Resources.Register(path, asset); }

		// Inspector-wired (persistent) listener of a UnityEvent: calls methodName on target by name when the event fires.
		public static void AddPersistentListener(Events.UnityEventBase unityEvent, Object target, string methodName) { unityEvent.AddPersistent(target, methodName); }

		// A finished WWW with the given answer, as the network layer would hand to a callback.
		public static WWW CompletedWWW(string url, string text, string error) { return WWW.Completed(url, text, error); }

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !Loop.s_QuitRequested; i++) Loop.Step();
		}
		public static bool RunUntil(Func<bool> condition, float maxGameSeconds = 30f)
		{
			double end = Time.s_UnscaledTime + maxGameSeconds;
			while (!condition())
			{
				if (Loop.s_QuitRequested || Time.s_UnscaledTime + 1e-6 >= end) return false;
				Loop.Step();
			}
			return true;
		}
		public static void RunFor(float gameSeconds)
		{
			int frames = (int)Math.Ceiling(gameSeconds / FrameStep - 1e-3);
			Step(frames);
		}

		public static void SendApplicationQuit() { Loop.s_QuitRequested = true; Loop.SendQuit(); }
		public static void SendApplicationPause(bool paused) { Loop.SendToAll("OnApplicationPause", paused); }
		public static void SendApplicationFocus(bool focused) { Loop.SendToAll("OnApplicationFocus", focused); }

		// Input state read by UnityEngine.Input; a key or button set down counts as "down" in the next frame.
		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
		public static void SetMouseButton(int button, bool down) { Input.SetKey(KeyCode.Mouse0 + button, down); }
		public static Vector3 MousePosition { get { return Input.s_MousePosition; } set { Input.s_MousePosition = value; } }
		public static Touch[] Touches { get { return Input.s_Touches; } set { Input.s_Touches = value ?? new Touch[0]; } }
		// IMGUI: the button with this text is pressed in the next OnGUI pass; the labels drawn in the last pass.
		public static void ClickGUI(string text) { GUILayout.s_Click = text; }
		public static IReadOnlyList<string> GUILabels { get { return GUILayout.s_Labels; } }
		// What EventSystem.RaycastAll reports as under the pointer (there is no hit testing).
		public static readonly List<GameObject> PointerHits = new List<GameObject>();

		internal static void RaiseFrameTick()
		{
			Action tick = FrameTick;
			if (tick == null) return;
			foreach (Action a in tick.GetInvocationList())
			{
				try { a(); }
				catch (Exception e) { Loop.LogException(e); }
			}
		}
	}
}
