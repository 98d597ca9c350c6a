// Part of the stand-in of the Unity engine: scenes are builders the host registers by name; a load runs at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Each scene is an Action the host registers, run in place of a scene file. An unregistered
	/// name or index logs an error and returns null without queuing a load.
	/// </summary>
	public class SceneManager
	{
		static readonly List<string> s_Names = new List<string>();
		static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();
		static string s_Active;

		internal static string ActiveName { get { return s_Active; } }
		internal static int ActiveIndex { get { return s_Active == null ? -1 : s_Names.IndexOf(s_Active); } }

		public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= s_Names.Count)
			{
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			return LoadSceneAsync(s_Names[sceneBuildIndex]);
		}
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			if (sceneName == null || !s_Builders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			s_Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
			return op;
		}

		// Registration order gives the build index.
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
				s_Pending.RemoveAt(0);
				LoadNow(p.Key);
				p.Value.m_Done = true;
			}
		}

		// Destroys every root object not kept by DontDestroyOnLoad, then runs the scene's builder.
		internal static void LoadNow(string name)
		{
			if (!s_Builders.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in Loop.ObjectsSnapshot())
				if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy && !go.m_IsAsset) Loop.DestroyNow(go);
			s_Active = name;
			StandIn.Engine.Build(build);
		}

		internal static void ResetState()
		{
			s_Pending.Clear();
			s_Active = null;
		}
	}
}
