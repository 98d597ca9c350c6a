/*
 * Scene singleton that makes sure one copy of the ManageResources prefab exists when it wakes, and
 * logs pause changes.
 */
using UnityEngine;
using Newtonsoft.Json;

public class PR_ResourcesManager : MonoBehaviour
{
    private static PR_ResourcesManager s_Instance = null;
    /// <summary>
    /// Found once with FindObjectOfType and cached; it may be null and is reset on quit.
    /// </summary>
    public static PR_ResourcesManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(PR_ResourcesManager)) as PR_ResourcesManager;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }

            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }


    public GameObject ManageResources;

    void Awake()
    {

        // Unity adds a "(Clone)" suffix to instantiated copies, so checking both names stops a
        // second copy when this object wakes again; the check relies on the prefab being named
        // MyManagedResources.
        if (GameObject.Find("MyManagedResources(Clone)") == null && GameObject.Find("MyManagedResources")==null)
        {
            Debug.Log("Creating resource manager");

            Instantiate(ManageResources);

        }
        else
        {
            Debug.Log("Creating a new managed resource");
        }

    }


	void OnApplicationFocus(bool hasFocus)
	{
	}

	void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log ("Paused : " + pauseStatus);
	}
}
