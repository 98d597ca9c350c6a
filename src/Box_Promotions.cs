/*
 * Loads promotion packages into the inherited scroller data. On a bad reply code it shows the raw
 * reply; on a transport error it shows a localised connection error. Confirming a box that passed
 * code 1 leads to the Socials dashboard tab.
 */
using Newtonsoft.Json.Linq;
using AldaRex;
using UnityEngine;

public class Box_Promotions : DashboardBox
{
    private static Box_Promotions s_Instance = null;
    public static Box_Promotions instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_Promotions)) as Box_Promotions;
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

        PR_Promotion.GetPromotionPackages(callbackRequests);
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
                    var _item = new PR_Promotion(JItem);
                    _data.Add(_item);
                }
                scroller.ReloadData();
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {
            // Only this connection-error box passes 1, the value onMessageBoxOKClicked checks; the
            // reply-error box passes -1.
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;
    }

    #endregion

    #region MESSAGE BOXES

    private void onMessageBoxOKClicked(int returnedCode)
    {
        // Any code other than 1 is ignored.
        if (returnedCode == 1)
            Box_Dashboard.instance.ShowTab(DashboarTabType.Socials);
    }

    #endregion
}
