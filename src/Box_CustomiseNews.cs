/*
 * Shows the news categories as spawned item objects under a parent transform. Enabling the
 * component subscribes it to the dashboard refresh event and requests the categories at once. The
 * reply callback despawns the previous items, then spawns, initialises and parents one item per
 * JSON object. The static instance is found by a scene search on first use and cleared on quit.
 */
using Newtonsoft.Json.Linq;
using AldaRex;
using System.Collections;
using UnityEngine;

public class Box_CustomiseNews : MonoBehaviour
{
    private static Box_CustomiseNews s_Instance = null;
    /// <summary>
    /// The result of the scene search is cached. If no object exists it stays null and a message is
    /// logged, so callers must cope with null.
    /// </summary>
    public static Box_CustomiseNews instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_CustomiseNews)) as Box_CustomiseNews;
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

    public RectTransform parentItems;

    protected bool bCanInitialise;
    protected bool bInitialised;
    protected ArrayList itemsList = new ArrayList();

    #region UNITY

    private void OnEnable()
    {
        bCanInitialise = true;

        PR_Events.onDashboardRefresh += onDashboardRefresh;

        onRefresh();

        // bCanInitialise is already true from OnEnable, so this delayed call only sets it again;
        // this class never sets it false.
        Invoke("MakeCanInitialise", 0.2f);
    }

    private void OnDisable()
    {
        PR_Events.onDashboardRefresh -= onDashboardRefresh;
    }

    private void MakeCanInitialise()
    {
        bCanInitialise = true;
    }

    #endregion

    #region EVENTS

    private void onDashboardRefresh(bool val)
    {
        // activeSelf checks only this object's own flag, not whether a parent is inactive.
        if (gameObject.activeSelf)
            onRefresh();
    }

    #endregion

    #region REFRESH

    protected void onRefresh()
    {
        if (!bCanInitialise)
            return;

        BusyIndicatorBox.instance.Show();

        PR_News.GetCategories(callbackRequests);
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
                // Old items are despawned only on a 200 reply, so a failed request leaves the
                // previous categories showing.
                foreach (NewsCategoryItem item in itemsList)
                    item.DeSpawn();
                itemsList.Clear();

                foreach (JObject JItem in JData)
                {
                    var _item = new PR_NewsCategory(JItem);
                    NewsCategoryItem NewsItem = SpawnManager.instance.SpawnNewsCategoryItem(Vector3.zero);
                    NewsItem.Initialise(_item);
                    // Passing false keeps the item's local values rather than its world position;
                    // the scale is then reset to 1 anyway.
                    NewsItem.transform.SetParent(parentItems, false);
                    NewsItem.transform.localScale = new Vector3(1, 1, 1);
                    itemsList.Add(NewsItem);
                }
            }
        }

        // Every path returns 0, whatever the outcome.
        return 0;
    }

    #endregion
}
