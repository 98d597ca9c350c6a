/*
 * Provides a cached, lazily found reference to the scene's Box_Followings dashboard panel; all
 * list and scroller behaviour comes from DashboardBox.
 */
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AldaRex;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class Box_Followings : DashboardBox {

    #region Singleton
    private static Box_Followings s_Instance = null;
    public static Box_Followings instance 
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof (Box_Followings)) as Box_Followings;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            return s_Instance;
        }
    }
    
	/// <summary>
	/// Clears the cached instance at quit, so a later access searches the scene again instead of
	/// returning a destroyed object.
	/// </summary>
	void OnApplicationQuit () 
    {
		s_Instance = null;
	}

    #endregion Singleton
}
