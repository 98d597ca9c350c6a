// Part of the stand-in of the Unity engine: scenes are builders the host registers by name; a load runs at the end of the frame.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal Scene(string name, int index) { this.name = name; buildIndex = index; }
		public string name { get; }
		public int buildIndex { get; }
		public string path { get { return name == null ? "" : "Assets/Scenes/" + name + ".unity"; } }
		public bool isLoaded { get { return name != null && name == SceneManager.s_Active; } }
		public bool IsValid() { return name != null && buildIndex >= 0; }
		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in Loop.ObjectsSnapshot()) if (go.transform.parent == null && !go.m_IsAsset) roots.Add(go);
			return roots.ToArray();
		}
		public static bool operator ==(Scene a, Scene b) { return a.name == b.name; }
		public static bool operator !=(Scene a, Scene b) { return a.name != b.name; }
		public override bool Equals(object o) { return o is Scene s && s == this; }
		public override int GetHashCode() { return (name ?? "").GetHashCode(); }
	}

	public class SceneManager
	{
		static readonly List<string> s_Names = new List<string>();
		static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();
		internal static string s_Active;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		public static int sceneCount { get { return s_Active == null ? 0 : 1; } }
		public static int sceneCountInBuildSettings { get { return s_Names.Count; } }
		public static Scene GetActiveScene() { return new Scene(s_Active, s_Active == null ? -1 : s_Names.IndexOf(s_Active)); }
		public static Scene GetSceneByName(string name) { return s_Builders.ContainsKey(name) ? new Scene(name, s_Names.IndexOf(name)) : new Scene(null, -1); }
		public static Scene GetSceneAt(int index) { return GetActiveScene(); }

		public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
		public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadSceneAsync(sceneBuildIndex, mode); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= s_Names.Count)
			{
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			return LoadSceneAsync(s_Names[sceneBuildIndex], mode);
		}
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (sceneName == null || !s_Builders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			s_Pending.Add(new KeyValuePair<string, AsyncOperation>(mode == LoadSceneMode.Additive ? "+" + sceneName : sceneName, op));
			return op;
		}
		public static AsyncOperation UnloadSceneAsync(string sceneName) { AsyncOperation op = new AsyncOperation(); op.Finish(); return op; }

		internal static void Register(string name, Action build)
		{
			if (!s_Builders.ContainsKey(name)) s_Names.Add(name);
			s_Builders[name] = build;
		}

		internal static void RunPendingLoads()
		{
			while (s_Pending.Count > 0)
			{
				KeyValuePair<string, AsyncOperation> p = s_Pending[0];
				if (!p.Value.allowSceneActivation) return;
				s_Pending.RemoveAt(0);
				bool additive = p.Key.StartsWith("+", StringComparison.Ordinal);
				LoadNow(additive ? p.Key.Substring(1) : p.Key, additive);
				p.Value.Finish();
			}
		}

		internal static void LoadNow(string name, bool additive)
		{
			if (!s_Builders.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			Scene old = GetActiveScene();
			if (!additive)
			{
				foreach (GameObject go in Loop.ObjectsSnapshot())
					if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy && !go.m_IsAsset) Loop.DestroyNow(go);
				if (old.name != null) sceneUnloaded?.Invoke(old);
				s_Active = name;
				Time.LevelLoaded();
			}
			StandIn.Engine.Build(build);
			Scene scene = new Scene(name, s_Names.IndexOf(name));
			sceneLoaded?.Invoke(scene, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
			if (!additive) activeSceneChanged?.Invoke(old, scene);
		}

		internal static void ResetState()
		{
			s_Pending.Clear();
			s_Active = null;
		}
	}
}
