/*
 * Loads pending friend requests from the server into the inherited scroller data. onRefresh shows
 * the busy indicator and calls PR_Friend.GetFriendRequests. The callback hides the indicator and,
 * only when the transport succeeds and the code is 200, replaces _data with one PR_Friend per JSON
 * object and reloads the scroller.
 */
using Newtonsoft.Json.Linq;
using AldaRex;
using UnityEngine;

public class Box_FriendRequests : DashboardBox
{
    private static Box_FriendRequests s_Instance = null;
    public static Box_FriendRequests instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_FriendRequests)) as Box_FriendRequests;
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

        BusyIndicatorBox.instance.ShowWithoutBackground();

        PR_Friend.GetFriendRequests(callbackRequests);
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
                    var _item = new PR_Friend(JItem);
                    _data.Add(_item);
                }
                scroller.ReloadData();
                // Unlike the other list boxes, this one marks itself initialised after a
                // successful load; failed replies leave both the flag and the list unchanged.
                bInitialised = true;
            }
        }

        return 0;
    }

    #endregion
}
