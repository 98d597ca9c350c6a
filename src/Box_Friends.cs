/*
 * Loads the user's friend list into the inherited scroller data as PR_User objects. The busy
 * indicator spans the request, and _data is replaced only when the reply parses with code 200.
 */
using Newtonsoft.Json.Linq;
using AldaRex;
using UnityEngine;

public class Box_Friends : DashboardBox
{
    private static Box_Friends s_Instance = null;
    public static Box_Friends instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_Friends)) as Box_Friends;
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

        // Only this one call is made, so whatever the server returns for these fixed arguments is
        // the whole list.
        PR_Friend.GetFriendsList(true, 0, 100, callbackRequests);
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
                    var _item = new PR_User(JItem);
                    _data.Add(_item);
                }
                // On any failure nothing is shown to the user and the old rows stay.
                scroller.ReloadData();
            }
        }

        return 0;
    }

    #endregion
}
