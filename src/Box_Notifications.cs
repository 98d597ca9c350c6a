/*
 * Shows "notifications" social posts for the user's friends in the inherited scroller data.
 * onRefresh sends the friend IDs, and the callback rebuilds _data. Message boxes cover an empty
 * result, a reply code other than 200, and a transport error. onMessageBoxOKClicked switches the
 * dashboard to the Socials tab when the returned code is 1.
 */
using Newtonsoft.Json.Linq;
using AldaRex;
using System.Collections.Generic;
using UnityEngine;

public class Box_Notifications : DashboardBox
{
    private static Box_Notifications s_Instance = null;
    public static Box_Notifications instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_Notifications)) as Box_Notifications;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }

            return s_Instance;
        }
    }
    private void OnApplicationQuit()
    {
        s_Instance = null;
    }

    #region REFRESH

    protected override void onRefresh()
    {
        if (!bCanInitialise)
            return;

        List<string> friends = PR_User.FriendIDs.toList();

        BusyIndicatorBox.instance.Show();

        PR_SocialPost.GetSocialPosts(friends, string.Empty, "notifications", "updated_at", -1, 0, 100, callbackRequests);
    }

    private int callbackRequests(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int error_code = -1;
            var JData = PR_Resource.LoadJDataArray(www.text, out error_code);
            if (error_code == 200)
            {
                _data.Clear();
                foreach (JObject JItem in JData)
                {
                    var _item = new PR_SocialPost(JItem);
                    _data.Add(_item);
                }
                scroller.ReloadData();

                // The empty-result and connection-error boxes pass 1, the value
                // onMessageBoxOKClicked tests for; the raw-error box passes -1.
                if (JData.Count <= 0)
                    UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_NoSocialPosts", MessageBoxType.OK_CANCEL, 1, true);
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;
    }

    #endregion

    #region MESSAGE BOXES

    private void onMessageBoxOKClicked(int returnedCode)
    {
        // Only code 1 switches tabs; any other code is ignored.
        if (returnedCode == 1)
            Box_Dashboard.instance.ShowTab(DashboarTabType.Socials);
    }

    #endregion
}
