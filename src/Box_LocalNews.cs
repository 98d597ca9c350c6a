/*
 * Loads news of the "local" category, sorted by posted_at, into the inherited scroller data as
 * PR_News objects.
 */
using AldaRex;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class Box_LocalNews : DashboardBox
{
    private static Box_LocalNews s_Instance = null;
    public static Box_LocalNews instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_LocalNews)) as Box_LocalNews;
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
        // Because the flag is a shared global, a skip set for one news box is used up by whichever
        // box refreshes first; here it is reset and this refresh is dropped.
        if (!bCanInitialise || GlobalVariables.bDontRefresh)
        {
            if (GlobalVariables.bDontRefresh)
                GlobalVariables.bDontRefresh = false;

            return;
        }

        BusyIndicatorBox.instance.Show();

        PR_News.GetNews("local", "posted_at", -1, 0, 20, callbackRequests);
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
                // Clearing happens only after a 200 reply, so an error keeps the previous news
                // rows.
                _data.Clear();
                foreach (JObject JItem in JData)
                {
                    var _item = new PR_News(JItem);
                    _data.Add(_item);
                }
                scroller.ReloadData();
            }
        }

        return 0;
    }

    #endregion
}
