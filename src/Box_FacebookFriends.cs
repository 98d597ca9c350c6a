/*
 * Fills the inherited scroller data with the user's friends from the Facebook Graph API. onRefresh
 * is guarded by the inherited bCanInitialise flag; it shows the busy indicator and calls
 * /me/friends. The callback hides the indicator, replaces the contents of _data with one friend
 * object per element of the reply's data array, and reloads the scroller.
 */
using Facebook.Unity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AldaRex;
using UnityEngine;

public class Box_FacebookFriends : DashboardBox
{
    private static Box_FacebookFriends s_Instance = null;
    public static Box_FacebookFriends instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_FacebookFriends)) as Box_FacebookFriends;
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

        FB.API("/me/friends", Facebook.Unity.HttpMethod.GET, friendsCallback);
    }

    private void friendsCallback(IGraphResult result)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(result.Error))
        {
            JObject json_obj = JsonConvert.DeserializeObject<JObject>(result.RawResult);
            JArray json = new JArray();
            // The empty JArray created above is replaced by this result.
            json = PR_Utility.ParseArray(json_obj, "data", 0);

            _data.Clear();
            foreach (JObject JItem in json)
            {
                PR_FacebookFriend friend = new PR_FacebookFriend(JItem);
                _data.Add(friend);
            }
            scroller.ReloadData();
        }
        else
        {
            // On error the previous list is left in place and the error is only logged.
            Debug.Log(result.Error);
        }
    }

    #endregion
}
