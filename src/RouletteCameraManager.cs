using UnityEngine;

/// <summary>
/// Switches the roulette view between the betting table and the spinning wheel.
/// </summary>
public class RouletteCameraManager : MonoBehaviour
{
	static RouletteCameraManager s_Instance = null;

	public static RouletteCameraManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				// The result is found once and then cached. If none exists, every access searches
				// the scene again and returns null.
				s_Instance = FindObjectOfType(typeof(RouletteCameraManager)) as RouletteCameraManager;
				if (s_Instance == null)
					Debug.Log("Could not locate an RouletteCameraManager object. \n You have to have exactly one RouletteCameraManager in the scene.");
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	public GameObject cameraTable;
	public GameObject cameraWheel;

	/// <summary>
	/// Both camera fields must be assigned in the inspector; if either is null, this throws.
	/// </summary>
	public void ShowTable()
	{
		cameraWheel.SetActive(false);
		cameraTable.SetActive(true);
	}

	public void HideTable()
	{
		cameraTable.SetActive(false);
		cameraWheel.SetActive(true);
	}
}
