/*
 * Shows the player's sellable items in two tabs, owned items and selected items, reusing arrays
 * cached in GlobalVariables where it can. Each tab either draws from its cache or requests the
 * list and, on success, draws it and stores it as the new cache. The owned list depends on whether
 * badges are being chosen, so the mode it was fetched in is kept in s_CachedBadgeMode, and a
 * change of mode forces a new request. LoadFromCache does all the drawing: it despawns the old
 * rows and spawns one row for each item that is not an auction.
 */
using Newtonsoft.Json.Linq;
using AldaRex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Box_MyThings : HUDBox
{
    private static Box_MyThings s_Instance = null;

    public UI_ToggleButton toggleMyItems;
    public UI_ToggleButton toggleSelectedItems;

    public Transform parentItems;

    List<MyThingItem> itemsList = new List<MyThingItem>();

    /// <summary>
    /// Static, so it lasts as long as the GlobalVariables cache it describes; true means the cached
    /// owned list was fetched with the "badge" filter.
    /// </summary>
    private static bool s_CachedBadgeMode = false;

    public static Box_MyThings instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_MyThings)) as Box_MyThings;
                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    //==================================================================================================================================
    //==================================================================================================================================
    //============================= Private Function ===================================================================================
    //==================================================================================================================================
    //==================================================================================================================================
    protected override void Started()
    {
        base.Started();

        toggleMyItems.AddEventListener(gameObject, "onMyItems");
        toggleSelectedItems.AddEventListener(gameObject, "onSelectedItems");
    }

    protected override void onBack()
    {
        base.onBack();

        if (GlobalVariables.lastMenu == MenuType.MyProfileMenu)
        {
            Box_MyProfileExtended.instance.Show();
        }
        else
        {
            Box_MoreProfile.instance.Show();
        }
    }

    public override void Show()
    {
        base.Show();

        // The box always opens on the owned items tab.
        onMyItems();
    }

    /// <summary>
    /// Any update to an owned item closes this box through the normal back path.
    /// </summary>
    void OnMySellableItemUpdated(bool val)
    {
        onBack();
    }

    void onMyItems()
    {
        // A non-empty cache filled in the same mode skips the request, so items changed on the server show only after the
        // cache is emptied; an empty result is requested again each time.
        if (GlobalVariables.dataArrayMyItems.Count > 0 && s_CachedBadgeMode == GlobalVariables.bChoosingBadges)
        {
            LoadFromCache(GlobalVariables.dataArrayMyItems);
        }
        else
        {
            BusyIndicatorBox.instance.ShowWithoutBackground();
            
            if (GlobalVariables.bChoosingBadges)
            {
                // In badge mode the filter "badge" is passed; otherwise an empty filter is sent.
                PR_SellableItem.GetMyItems("badge", "updated_at", -1, 0, 20, callbackItems);
            }
            else
            {
                PR_SellableItem.GetMyItems(string.Empty, "updated_at", -1, 0, 20, callbackItems);
            }
        }
    }

    void onSelectedItems()
    {
        // Unlike the owned list, this cache has no mode check, so it is reused whenever it holds
        // at least one entry.
        if (GlobalVariables.dataArraySelectedItems.Count > 0)
        {
            LoadFromCache(GlobalVariables.dataArraySelectedItems);
        }
        else
        {
            BusyIndicatorBox.instance.ShowWithoutBackground();
            PR_SellableItem.GetSelectedItems("index", 1, 0, 20, callbackSelectedItems);
        }
    }

    protected virtual int callbackItems(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int code = -1;
            JArray dataList = PR_Resource.LoadJDataArray(www.text, out code);

            if (code == 200)
            {
                // The cache and its mode are written only on a 200 response, so a failed request
                // leaves an earlier cache as it was. Example: a fetch with bChoosingBadges true
                // sets s_CachedBadgeMode to true, and a later visit with badges off sees the
                // mismatch and requests again.
                LoadFromCache(dataList);
                GlobalVariables.dataArrayMyItems = dataList;
                s_CachedBadgeMode = GlobalVariables.bChoosingBadges;
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text);
            }
        }
        else
        {
            if (!PR_Config.bReleaseVersion)
            {
                Debug.Log(www.error);
            }

            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(gameObject, "Error", www.error);
        }

        return 0;
    }

    protected virtual int callbackSelectedItems(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int code = -1;
            JArray dataList = PR_Resource.LoadJDataArray(www.text, out code);

            if (code == 200)
            {
                LoadFromCache(dataList);
                // Selected items are cached the same way, but without a mode flag.
                GlobalVariables.dataArraySelectedItems = dataList;
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text);
            }
        }
        else
        {
            if (!PR_Config.bReleaseVersion)
            {
                Debug.Log(www.error);
            }

            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(gameObject, "Error", www.error);
        }

        return 0;
    }

    void LoadFromCache(JArray dataList)
    {
        foreach (MyThingItem item in itemsList)
        {
            item.DeSpawn();
        }

        itemsList.Clear();

        foreach (JObject data in dataList)
        {
            PR_SellableItem sellableItem = new PR_SellableItem(data);

            // Auction items are skipped, so the row count can be smaller than the array: 5 entries
            // with 2 of type "auction" give 3 rows, while the cache still keeps all 5.
            if (sellableItem.type != "auction")
            {
                MyThingItem item = SpawnManager.instance.SpawnMyThingItem();
                item.Initialise(sellableItem);
                item.transform.SetParent(parentItems, false);
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = new Vector3(1, 1, 1);
                itemsList.Add(item);
            }
        }
    }
}
