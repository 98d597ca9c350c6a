/*
 * Lists clan members in a HUD box. Show runs the base Show, raises the busy indicator and requests
 * the members. The callback fills the inherited lstData with one PR_Player per JSON object and
 * reloads the scroller. Message boxes cover an empty list, a reply code other than 200, and a
 * transport error.
 */
using AldaRex;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;

public class Box_Members : HUDBox
{
    private static Box_Members s_Instance = null;
    public static Box_Members instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_Members)) as Box_Members;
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

    #region VIRTUAL

    /// <summary>
    /// Empty override, so no start-up work is done for this box.
    /// </summary>
    protected override void Started()
    {

    }

    #endregion

    #region ABSTRACT

    public override void Show()
    {
        base.Show();

        List<string> friends = PR_User.FriendIDs.toList();
        BusyIndicatorBox.instance.ShowWithoutBackground();

        PR_Clan.GetClanMembers(callbackRequests);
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
                lstData.Clear();
                foreach (JObject JItem in JData)
                {
                    var _item = new PR_Player(JItem);
                    lstData.Add(_item);
                }
                // The list was already cleared above, so an empty reply also empties the view, and
                // the warning is shown as well.
                if (JData.Count <= 0)
                    UI_MessageBox.instance.Show(gameObject, "Warning!", "No clans exist yet!", MessageBoxType.OK, -1, false);

                scroller.ReloadData();
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {
            // Connection errors use ID_ keys, while reply errors show the raw server text.
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, -1, true);
        }

        return 0;
    }


    #endregion
}
