/*
 * Dashboard panel that searches users by the text typed in. onSearch rejects empty input with a
 * warning; otherwise it shows the busy indicator and calls PR_User.FindUser with the text, true, 0
 * and 100. The callback refills the inherited _data with PR_User entries, leaving out the
 * signed-in user, and reloads the inherited scroller.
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

public class Box_Search : DashboardBox {

    public InputField       inputFieldText;

    public UI_Button        btnSearch;
    public Transform        spawnPointUsers;

    ArrayList userList = new ArrayList();

    #region Singleton
    private static Box_Search s_Instance = null;
    public static Box_Search instance 
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof (Box_Search)) as Box_Search;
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
    void Start()
    {
        btnSearch.AddEventListener(gameObject, "onSearch");
    }

    void onSearch()
    {
        // Only an exactly empty string is rejected; text made of spaces is still sent.
        if (inputFieldText.text == string.Empty)
        {
            UI_MessageBox.instance.Show(gameObject, "Warning!", "No search texts provided", MessageBoxType.OK);
            return;
        }

        BusyIndicatorBox.instance.Show();
        PR_User.FindUser(inputFieldText.text, true, 0, 100, callbackFindUsers);
    }
    #endregion UI function

    #region CallBack
    /// <summary>
    /// A failed request or a non-200 code leaves the previous results on screen and shows no
    /// message.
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
                // Only _data is cleared, not itemsList, so each successful search replaces the
                // previous results.
                _data.Clear();

                foreach (JObject jUser in array)
                {
                    PR_User player = new PR_User(jUser);
                    // Comparing each result's my_id with the current user's keeps the player out
                    // of their own search results.
                    if(player.my_id != PR_User.User.my_id) _data.Add(player);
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
