/*
 * Player search screen. Every Show loads a default list through PR_Player.GetPlayers, and onSearch
 * replaces it with PR_User.FindUser matches for the typed text. Both responses go to
 * callbackFindUsers, which refills lstData with PR_User objects, skips the signed-in user, and
 * reloads the scroller. Back returns to Box_MoreProfile.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AldaRex;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class Box_SearchPlayers : HUDBox {

    public InputField       inputFieldText;

    public UI_Button        btnSearch;
    public Transform        spawnPointUsers;

    ArrayList userList = new ArrayList();

    #region Singleton
    private static Box_SearchPlayers s_Instance = null;
    public static Box_SearchPlayers instance 
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof (Box_SearchPlayers)) as Box_SearchPlayers;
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
        btnSearch.AddEventListener(gameObject, "onSearch");        
    }

    /// <summary>
    /// Reloads the default list each time the screen opens, so earlier search results are replaced
    /// once the response arrives.
    /// </summary>
    public override void Show()
    {
        base.Show();
        BusyIndicatorBox.instance.ShowWithoutBackground();
        // Shares callbackFindUsers with the search, so the default list is also parsed into
        // PR_User objects.
        PR_Player.GetPlayers(0, 30, callbackFindUsers);
    }

    protected override void onBack()
    {
        base.onBack();
        Box_MoreProfile.instance.Show();
    }

    /// <summary>
    /// Uses the same empty-text check as Box_Search, but passes 20 where that panel passes 100, and
    /// shows the indicator without its background.
    /// </summary>
    void onSearch()
    {
        if (inputFieldText.text == string.Empty)
        {
            UI_MessageBox.instance.Show(gameObject, "Warning!", "No search texts provided", MessageBoxType.OK);
            return;
        }

        BusyIndicatorBox.instance.ShowWithoutBackground();
        PR_User.FindUser(inputFieldText.text, true, 0, 20, callbackFindUsers);
    }
    #endregion UI function

    #region CallBack
    /// <summary>
    /// Handles both the default list and search responses. Errors and non-200 codes leave the list
    /// unchanged and show nothing.
    /// </summary>
    private int callbackFindUsers(WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            int resultCode = -1;
            JArray array = PR_Resource.LoadJDataArray(www.text, out resultCode);
            if (resultCode == 200)
            {    
                // Results go into lstData, which the scroller must use as its data for this screen to
                // update.
                lstData.Clear();

                foreach (JObject jUser in array)
                {
                    PR_User player = new PR_User(jUser);
                    // Skips the entry whose my_id equals the signed-in user's, so the player never
                    // lists themselves.
                    if(player.my_id != PR_User.User.my_id) lstData.Add(player);
                }

                scroller.ReloadData();
            }
            else
            {
            }
        }
        return 0;
    }
    #endregion CallBack
}
