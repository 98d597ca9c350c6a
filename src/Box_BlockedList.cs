/*
 * Dashboard list panel for blocked users, built on the shared DashboardBox scroller. Each refresh
 * runs the base refresh, hides the busy indicator, and then calls its list setup step, which is
 * guarded by the inherited bInitialised flag.
 */
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AldaRex;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class Box_BlockedList : DashboardBox {

    #region Singleton
    private static Box_BlockedList s_Instance = null;
    /// <summary>
    /// On first access, finds the Box_BlockedList in the scene and caches it. If none exists, it
    /// logs and returns null, so each later access searches the scene again.
    /// </summary>
    public static Box_BlockedList instance 
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof (Box_BlockedList)) as Box_BlockedList;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            return s_Instance;
        }
    }
    
	void OnApplicationQuit () 
    {
		s_Instance = null;
	}

    #endregion Singleton

    #region PR_Channel Functions
    protected override void onRefresh() 
    {
        base.onRefresh();
        onUserRefresh(true);
    }

	void onUserRefresh(bool val)
    {
		BusyIndicatorBox.instance.Hide();
        InitialiseBlocksList();
	}
    
    void InitialiseBlocksList()
    {
        if (!bInitialised)
        {
        }
    }
    #endregion PR_Channel Functions
}
