/*
 * Shows "activity" social posts from the user's friends in the inherited scroller data. onRefresh
 * sends the current friend ID list together with sort arguments. The callback rebuilds _data from
 * the reply and uses message boxes for three outcomes: an empty list, a reply code other than 200,
 * and a transport error.
 */
using Newtonsoft.Json.Linq;
using AldaRex;
using UnityEngine;

public class Box_FriendsTimeline : DashboardBox
{
    private static Box_FriendsTimeline s_Instance = null;
    public static Box_FriendsTimeline instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_FriendsTimeline)) as Box_FriendsTimeline;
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

        BusyIndicatorBox.instance.Show();

        // The friend IDs are read when the request is made, so friends added later show up only on
        // the next refresh.
        PR_SocialPost.GetSocialPosts(PR_User.FriendIDs.toList(), string.Empty, "activity", "updated_at", -1, 0, 100, callbackRequests);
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

                // An empty result still clears the list and reloads the scroller before the
                // warning appears.
                if (JData.Count <= 0)
                    UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_NoSocialPosts", MessageBoxType.OK_CANCEL, 1, true);
            }
            else
            {
                // The raw reply text is passed as the message body instead of an ID_ key.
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

    /// <summary>
    /// Left empty: unlike the notifications box, no returned code leads to a tab switch here.
    /// </summary>
    private void onMessageBoxOKClicked(int returnedCode)
    {
        
    }

    #endregion
}
