/*
 * Lists referral sales in the shared dashboard scroller. onRefresh requests one batch from
 * PR_Referral with 0 and 20, and the callback turns each returned object into a PR_Sale in _data,
 * then reloads the scroller. Errors and non-200 codes show no message and leave the current list
 * as it was.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_Referral_Sales : DashboardBox {

    #region Singleton
    private static Box_Referral_Sales s_Instance = null;
    public static Box_Referral_Sales instance 
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof (Box_Referral_Sales)) as Box_Referral_Sales;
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
        PR_Referral.GetReferralSales(0, 20, callbackRequests);
    }
    #endregion PR_Channel Functions
    #region Callback 
    private int callbackRequests(WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        
        if (string.IsNullOrEmpty(www.error))
        {
            JObject jresInfo = JObject.Parse(www.text);
            int resultCode = PR_Utility.ParseInt(jresInfo, "code");
            // LoadJDataArray writes resultCode, so the value that chooses the branch below comes
            // from this call.
            JArray array = PR_Resource.LoadJDataArray(www.text, out resultCode);
            if (resultCode == 200)
            {
                // Clearing first makes each successful refresh replace the list rather than extend
                // it.
                itemsList.Clear();
                _data.Clear();

                foreach (JObject jsonItem in array)
                {
                    PR_Sale sale = new PR_Sale(jsonItem);
                    _data.Add(sale);
                }

                scroller.ReloadData();
            }
        }
        return 0;
    }
    #endregion Callback
}
