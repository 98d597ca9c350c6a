/*
 * Referral screen with three tabs: players, transactions and claims. Each tab is a child
 * GameObject switched on by its toggle. Each handler deactivates the object held in lastActive,
 * activates its own object and records it. Show opens the players tab only when no tab has been
 * chosen yet, so reopening the screen keeps the last tab; Back returns to Box_MoreProfile.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;

public class Box_Referrals : HUDBox  {

    public UI_ToggleButton      togglePlayers;
    public UI_ToggleButton      toggleTransactions;
    public UI_ToggleButton      toggleClaims;
    public GameObject           objPlayers;
    public GameObject           objTransactions;
    public GameObject           objClaims;

    /// <summary>
    /// Stays null until the first tab is chosen; Show relies on this to pick the default tab.
    /// </summary>
    private GameObject          lastActive;

    #region Singleton
    private static Box_Referrals s_Instance = null;
    public static Box_Referrals instance 
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof (Box_Referrals)) as Box_Referrals;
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
    /// <summary>
    /// Handlers are registered by method-name strings, so these strings must match the handler
    /// names below.
    /// </summary>
    protected override void Started()
    {
        togglePlayers.AddEventListener(gameObject, "onPlayers");
        toggleTransactions.AddEventListener(gameObject, "onTransactions");
        toggleClaims.AddEventListener(gameObject, "onClaims");
    }

    protected override void onBack() 
    {
        base.onBack();
        Box_MoreProfile.instance.Show();
    }
    /// <summary>
    /// Runs base.Show first, then selects players only on the first opening.
    /// </summary>
    public override void Show() 
    {
        base.Show();
        if (lastActive == null) onPlayers();
    }

    /// <summary>
    /// Turning off lastActive before activating the new object leaves one tab visible. Pressing the
    /// current tab's toggle again just deactivates and reactivates the same object.
    /// </summary>
    void onPlayers()
    {
        if (lastActive != null) lastActive.SetActive(false);
        objPlayers.SetActive(true);

        lastActive = objPlayers;
    }

    void onTransactions()
    {
        if (lastActive != null) lastActive.SetActive(false);
        objTransactions.SetActive(true);

        lastActive = objTransactions;
    }

    void onClaims()
    {
        if (lastActive != null) lastActive.SetActive(false);
        objClaims.SetActive(true);

        lastActive = objClaims;
    }
    #endregion
}
