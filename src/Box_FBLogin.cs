/*
 * Shows a Facebook login button and, when the player is not logged in yet, hides itself, shows the
 * busy indicator and starts a Facebook login. While enabled it listens for two login outcomes. A
 * registered user triggers a player refresh and opens the dashboard. A cancelled login only clears
 * the busy indicator. Both outcomes hide the busy indicator that the click showed.
 */
using UnityEngine;
using AldaRex;
using Newtonsoft.Json.Linq;
using System.Diagnostics;

public class Box_FBLogin:HUDBox {
    private static Box_FBLogin s_Instance = null;
    public UI_Button btnFBLogin;

    //------------------------------------------------------------------------//
    // Partial Function(s)
    //------------------------------------------------------------------------//
    #region Settings
    public static Box_FBLogin instance
    {
        get
        {
            // The box is looked up in the scene only on first use and then cached; if none exists
            // it logs a message and returns null.
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_FBLogin)) as Box_FBLogin;
                if (s_Instance == null)
                {
                    UnityEngine.Debug.Log("Could not locate an Box_FBLogin object. \n You have to have exactly one Box_FBLogin in the scene.");
                }
            }
            return s_Instance;
        }
    }
    void OnApplicationQuit()
    {
        // Drops the cached reference on quit so that any later lookup searches the scene again.
        s_Instance = null;
    }
    protected override void Started()
    {
        btnFBLogin.AddEventListener(gameObject, "onFBLogin", "onSelectionChanged");
    }

    protected override void OnScriptEnable()
    {
        base.OnScriptEnable();
        PR_Events.onUserRegistered += onUserRegistered;
        PR_Events.onCancelledLogin += onCancelledLogin;
    }
    protected override void OnScriptDisable()
    {
        base.OnScriptDisable();
        PR_Events.onUserRegistered -= onUserRegistered;
        PR_Events.onCancelledLogin -= onCancelledLogin;
    }
    #endregion

    #region Events

    void onUserRegistered(bool val)
    {
        PR_Events.FirePlayerRefreshEvent(true);
        Box_Dashboard.instance.Show();
        BusyIndicatorBox.instance.Hide();
    }

    void onCancelledLogin(bool val)
    {
        BusyIndicatorBox.instance.Hide();
    }
    #endregion

    #region Listener
    void onFBLogin()
    {
        if (!PR_User.LoggedIn)
        {
            Hide();
            BusyIndicatorBox.instance.Show();
            AldaRex.AldaRex.LoginWithFacebook();
        }
        else
        {
            // An already logged-in player gets no reaction from the button; the box stays visible
            // and no busy indicator appears.
            return;
        }
    }
    #endregion
}
