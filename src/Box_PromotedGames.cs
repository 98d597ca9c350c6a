/*
 * Loads advertisements into the inherited scroller data, keeping only those that are not already
 * installed.
 */
using Newtonsoft.Json.Linq;
using AldaRex;
using UnityEngine;

public class Box_PromotedGames : DashboardBox
{
    private static Box_PromotedGames s_Instance = null;
    public static Box_PromotedGames instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_PromotedGames)) as Box_PromotedGames;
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

        PR_Advertisement.LoadAdvertisements(callbackAdvertisements);
    }

    private int callbackAdvertisements(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        // An empty but non-null error string counts as a failure here, while the other boxes treat
        // it as success.
        if (www.error != null)
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError",
            MessageBoxType.OK, 1, true);

            return 0;
        }

        int error_code = -1;
        // A code other than 200 returns without a message and leaves the old list.
        var JData = PR_Resource.LoadJDataArray(www.text, out error_code);
        if (error_code == 200)
        {
            _data.Clear();
            foreach (JObject JItem in JData)
            {
                var _item = new PR_Advertisement(JItem);
                // Installed advertisements are dropped, so there can be fewer rows than array
                // entries; for example, 5 entries with 2 installed give 3 rows.
                if (!_item.IsInstalled)
                    _data.Add(_item);
            }
            scroller.ReloadData();
        }

        return 0;
    }

    #endregion
}
