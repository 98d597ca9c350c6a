/*
 * Social screen with friends, requests and Facebook tabs, each a child object switched on by its
 * toggle. Each handler hides the tab stored in lastActive, shows its own and records it. Show
 * opens friends only when no tab has been chosen yet, so returning to the screen keeps the last
 * tab; Back goes to Box_MoreProfile.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;

public class Box_Social : HUDBox  {

    public UI_ToggleButton      toggleFriends;
    public UI_ToggleButton      toggleRequests;
    public UI_ToggleButton      toggleFacebook;
    public GameObject           objFriends;
    public GameObject           objRequests;
    public GameObject           objFacebook;

    /// <summary>
    /// Stays null until a tab is first picked, which is how Show detects the first opening.
    /// </summary>
    private GameObject          lastActive;

    #region Singleton
    private static Box_Social s_Instance = null;
    public static Box_Social instance 
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof (Box_Social)) as Box_Social;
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

    #region UI functions
    protected override void Started()
    {
        toggleFriends.AddEventListener(gameObject, "onFriends");
        toggleRequests.AddEventListener(gameObject, "onRequests");
        toggleFacebook.AddEventListener(gameObject, "onFacebook");
    }

    protected override void onBack() 
    {
        base.onBack();
        Box_MoreProfile.instance.Show();
    }
    /// <summary>
    /// Runs base.Show first, then chooses the default tab; later calls leave the current tab as it
    /// is.
    /// </summary>
    public override void Show() 
    {
        base.Show();
        if (lastActive == null) onFriends();
    }

    /// <summary>
    /// Turning off lastActive before activating this object keeps one tab on screen. Choosing the
    /// active tab again deactivates and then reactivates the same object.
    /// </summary>
    void onFriends()
    {
        if (lastActive != null) lastActive.SetActive(false);
        objFriends.SetActive(true);

        lastActive = objFriends;
    }

    void onRequests()
    {
        if (lastActive != null) lastActive.SetActive(false);
        objRequests.SetActive(true);

        lastActive = objRequests;
    }

    void onFacebook()
    {
        if (lastActive != null) lastActive.SetActive(false);
        objFacebook.SetActive(true);

        lastActive = objFacebook;
    }
    #endregion
}
