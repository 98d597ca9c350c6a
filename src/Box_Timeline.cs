/*
 * Dashboard feed of the signed-in user's social posts. onRefresh calls
 * PR_SocialPost.GetSocialPosts with "activity,post" and "updated_at" among its arguments. The
 * callback rebuilds _data from the response as PR_SocialPost items and reloads the scroller. An
 * empty feed or a connection error shows a message box with code 1, and onMessageBoxOKClicked
 * switches the dashboard to the Socials tab when it is handed that code.
 */
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AldaRex;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class Box_Timeline : DashboardBox {

    #region Singleton
    private static Box_Timeline s_Instance = null;
    public static Box_Timeline instance 
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof (Box_Timeline)) as Box_Timeline;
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
        // Skips the request while the inherited bCanInitialise flag is false.
        if (!bCanInitialise) return;

        BusyIndicatorBox.instance.Show();
        PR_SocialPost.GetSocialPosts(PR_User.User.my_id, string.Empty, "activity,post", "updated_at", -1, 0, 100, callbackRequests);
    }
    #endregion PR_Channel Functions
    #region Callback 
    private int callbackRequests(WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            int resultCode = -1;
            JArray array = PR_Resource.LoadJDataArray(www.text, out resultCode);
            if (resultCode == 200)
            {
                // Both collections are cleared first, so each refresh replaces the feed; the
                // reload follows once _data is complete.
                itemsList.Clear();
                _data.Clear();

                foreach (JObject jsonItem in array)
                {
                    PR_SocialPost post = new PR_SocialPost(jsonItem);
                    _data.Add(post);
                }

                scroller.ReloadData();

                if (array.Count <= 0)
                {
                    // Passes 1 so that onMessageBoxOKClicked can send the user to Socials; the
                    // server-error box passes no code.
                    UI_MessageBox.instance.Show(this.gameObject, "ID_Warning", "ID_NoSocialPosts", MessageBoxType.OK_CANCEL, 1);
                }
            }
            else
            {
                UI_MessageBox.instance.Show(this.gameObject, "Error", www.text, MessageBoxType.OK);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(this.gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1);
        }
        return 0;
    }

    /// <summary>
    /// Any code other than 1 is ignored, so boxes shown without a code do not change the tab.
    /// </summary>
    void onMessageBoxOKClicked(int returnedCode)
    {
        if (returnedCode == 1) Box_Dashboard.instance.ShowTab(DashboarTabType.Socials);
    }
    #endregion Callback
}
