/*
 * Scene singleton that, while enabled, listens for failed player refreshes and shows an OK warning
 * box using the sync-failure localisation keys.
 */
using UnityEngine;

using AldaRex;
using DG.Tweening;

public class PR_GameManager : MonoBehaviour {

    #region Managers
    public static PR_GameManager instance
    {
        get
        {
            // Resolved lazily and cached; null with a log line when none is in the scene.
            if( s_Instance == null )
            {
                s_Instance = FindObjectOfType( typeof(PR_GameManager) ) as PR_GameManager;
                if (s_Instance == null)
                    Debug.Log( "Could not locate an PR_GameManager object. \n You have to have exactly one PR_GameManager in the scene." );
            }
            return s_Instance;
        }
    }
    static PR_GameManager s_Instance = null;
    
    void OnApplicationQuit()
    {
        s_Instance = null;
    }
    #endregion Managers



	// Use this for initialization
	void Start () 
    {
    }
	
    #region Event Listeners

    void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps the static event from calling a
        // disabled or destroyed manager.
        PR_Events.onPlayerRefreshFailed += onPlayerRefreshFailed;
    }

    void OnDisable()
    {
        PR_Events.onPlayerRefreshFailed -= onPlayerRefreshFailed;
    }
    #endregion Event Listeners

    void onPlayerRefreshFailed( bool val )
    {
        UI_MessageBox.instance.Show( gameObject, "ID_Warning", "ID_FailedToSync", MessageBoxType.OK );
    }


}
