/*
 * Keeps scene references to a standard avatar object and a custom avatar object, plus the skinned
 * mesh renderers for each one's head and body. Other code reaches the component through a cached
 * singleton that is looked up in the scene on demand.
 */
using UnityEngine;
using AldaRex;
using DG.Tweening;

#region MyAvaterManager.cs
public class MyAvaterManager : MonoBehaviour
{
	private static MyAvaterManager s_Instance = null;

	public static MyAvaterManager instance
	{
		get
		{
			// The first access searches the scene and caches the result. If nothing is found, it
			// logs and returns null, and the next access searches again.
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(MyAvaterManager)) as MyAvaterManager;
				if (s_Instance == null)
				Debug.Log("Could not locate an MyAvaterManager object. \n You have to have exactly one MyAvaterManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit()
	{
		// Clearing the cache on quit makes any later access search the scene again instead of
		// returning the old reference.
		s_Instance = null;
	}

	public GameObject objAvater;
	public GameObject objCustomAvater;
	public SkinnedMeshRenderer matAvaterHead;
	public SkinnedMeshRenderer matAvaterBody;
	public SkinnedMeshRenderer matCustomAvaterHead;
	public SkinnedMeshRenderer matCustomAvaterBody;

	AssetBundle bundle;
	GameObject listener;
	WWW www;

	void Start ()
	{
		
	}
}
#endregion MyAvaterManager.cs
