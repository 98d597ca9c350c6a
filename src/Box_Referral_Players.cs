/*
 * Lists the players referred by the current user, using the shared dashboard scroller. onRefresh
 * requests one batch from PR_Referral, with 0 and 20 as its arguments. The callback replaces _data
 * with one PR_Player per array entry and reloads the scroller, which reads _data through the
 * DashboardBox delegate methods. An empty result raises a warning box, and a failed or non-200
 * response shows an error box.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_Referral_Players : DashboardBox {

    #region Singleton
    private static Box_Referral_Players s_Instance = null;
    public static Box_Referral_Players instance 
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof (Box_Referral_Players)) as Box_Referral_Players;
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
        if (!bCanInitialise) return;

        BusyIndicatorBox.instance.ShowWithoutBackground();
        PR_Referral.GetReferralPlayers(0, 20, callbackRequests);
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
                // Both collections are cleared first, so each refresh replaces the list instead of
                // appending to it. The reload comes after every item is added, so the cell count
                // matches _data.
                itemsList.Clear();
                _data.Clear();

                foreach (JObject jsonItem in array)
                {
                    PR_Player player = new PR_Player(jsonItem);
                    _data.Add(player);
                }

                scroller.ReloadData();

                // The warning is checked after the reload, so the empty list is already drawn when
                // the box appears.
                if (array.Count <= 0)
                {
                    UI_MessageBox.instance.Show(this.gameObject, "ID_Warning", "ID_NoReferrals", MessageBoxType.OK_CANCEL);
                }
            }
            else
            {
                UI_MessageBox.instance.Show(this.gameObject, "Error", www.text, MessageBoxType.OK);
            }
        }
        else
        {
            // A transport error shows the localised connection-error keys rather than the raw
            // error text.
            UI_MessageBox.instance.Show(this.gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK);
        }
        return 0;
    }
    #endregion Callback
}
