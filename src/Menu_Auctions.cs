/*
 * Lists auctions in one of three tabs: all auctions, the player's own auctions, and the player's
 * items that can be put up for auction. Each tab requests records sorted by updated_at. Each
 * response callback despawns the rows shown under the shared parentItems before spawning new ones,
 * so only one kind of row is visible at a time. Clicking an auction stores it in
 * GlobalVariables.auction and opens the details menu, which reads it from there; clicking a
 * sellable item opens the create-auction box. Player refresh events update the coin and gem labels
 * while the script is enabled.
 */
using Newtonsoft.Json.Linq;
using AldaRex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Menu_Auctions : Menu
{
    #region PUBLIC_VARIABLES

    public Transform parentItems;
    public UI_ToggleButton toggleAuctions;
    public UI_ToggleButton toggleMyAuctions;
    public UI_ToggleButton toggleCreateAuction;
    public FontSelector txtCoins;
    public FontSelector txtGems;

    #endregion PUBLIC_VARIABLES

    #region PRIVATE_VARIABLES

    /// <summary>
    /// Auction rows currently shown. This list is emptied whenever either kind of list is rebuilt.
    /// </summary>
    List<AuctionItem> itemsList = new List<AuctionItem>();
    /// <summary>
    /// Sellable item rows currently shown. They share parentItems with the auction rows, which is
    /// why both lists are cleared on every rebuild.
    /// </summary>
    List<SellableItem> sellableItemsList = new List<SellableItem>();

    #endregion PRIVATE_VARIABLES

    #region UNITY_CALLBACKS

    /// <summary>
    /// Each toggle names its handler as a string, so these strings must stay in step with
    /// onAuctions, onMyAuctions and onCreateAuction.
    /// </summary>
    protected override void Started()
    {
        base.Started();

        // Listeners...
        toggleAuctions.AddEventListener(gameObject, "onAuctions");
        toggleMyAuctions.AddEventListener(gameObject, "onMyAuctions");
        toggleCreateAuction.AddEventListener(gameObject, "onCreateAuction");
    }

    #endregion UNITY_CALLBACKS

    #region EVENT_CALLBACKS

    protected override void OnScriptEnable()
    {
        PR_Events.onPlayerRefresh += onPlayerRefresh;
        PR_Events.auctionCreated += onAuctionCreated;
    }

    protected override void OnScriptDisable()
    {
        PR_Events.onPlayerRefresh -= onPlayerRefresh;
        PR_Events.auctionCreated -= onAuctionCreated;
    }

    void onAuctionCreated(bool value)
    {
        // Reloads only when the create tab is the one showing; the other tabs keep their current
        // rows.
        if (toggleCreateAuction.IsOn())
        {
            ShowCreateAuction();
        }
    }

    void onPlayerRefresh(bool val)
    {
        txtCoins.SetText(GlobalVariables.Player.credits.ToString());
        txtGems.SetText(GlobalVariables.Player.gems.ToString());
    }

    #endregion EVENT_CALLBACKS

    #region BUTTON_CALLBACKS

    protected override void onBack()
    {
        CancelInvoke();

        DestroyMenu();
        MainMenuManager.instance.CreateBox(MenuType.MainMenu);
    }

    #endregion BUTTON_CALLBACKS

    #region PUBLIC_METHODS

    public override void SetupMenu()
    {
        // The menu opens on the all-auctions tab; the labels come from the current player values.
        base.SetupMenu();

        // Loading items...
        ShowAllAuctions();

        txtCoins.SetText(GlobalVariables.Player.credits.ToString());
        txtGems.SetText(GlobalVariables.Player.gems.ToString());
    }

    #endregion PUBLIC_METHODS

    #region PRIVATE_METHODS

    void ShowAllAuctions()
    {
        BusyIndicatorBox.instance.ShowWithoutBackground();
        // Sorted by updated_at, with 0 and 10 as the last two numbers. No other values for these
        // are requested anywhere in this menu.
        PR_Auction.GetAllAuctions("updated_at", -1, 0, 10, callbackItems);
    }

    void ShowMyAuctions()
    {
        BusyIndicatorBox.instance.ShowWithoutBackground();
        PR_Auction.GetMyAuctions("updated_at", -1, 0, 10, callbackItems);
    }

    void ShowCreateAuction()
    {
        BusyIndicatorBox.instance.ShowWithoutBackground();
        PR_Auction.GetMySellableItems(string.Empty, "updated_at", -1, 0, 10, callbackSellableItems);
    }

    #endregion

    #region CALLBACKS

    void AuctionItemClicked(PR_Auction auction)
    {
        // Must be set before the details menu is created, because that menu's SetupMenu reads the
        // auction from this global.
        GlobalVariables.auction = auction;

        DestroyMenu();
        MainMenuManager.instance.CreateBox(MenuType.AuctionDetailsMenu);
    }

    void onSellableItemClicked(PR_SellableItem sellableItem)
    {
        Box_CreateNewAuction.instance.Show(sellableItem);
    }

    void onAuctions()
    {
        ShowAllAuctions();
    }

    void onMyAuctions()
    {
        ShowMyAuctions();
    }

    void onCreateAuction()
    {
        ShowCreateAuction();
    }

    protected virtual int callbackItems
    (WWW www)
    {
        // Shared by the all-auctions and my-auctions requests, so whichever response arrives last
        // decides what is shown and what is cached.
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int nStatus = -1;
            JArray dataArray = PR_Resource.LoadJDataArray(www.text, out nStatus);

            if (nStatus == 200)
            {
                LoadFromCache(dataArray);
                // The cache holds whichever of the two auction tabs was loaded last, not only the
                // full list.
                GlobalVariables.dataArrayAuctions = dataArray;
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {
            if (!PR_Config.bReleaseVersion)
            {
                Debug.Log(www.error);
            }

            BusyIndicatorBox.instance.Hide();

            // Showing an message box...
            UI_MessageBox.instance.Show(gameObject, "Error", www.error, MessageBoxType.OK, -1, false);
        }

        return 0;
    }

    protected virtual int callbackSellableItems
   (WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int nStatus = -1;
            JArray dataArray = PR_Resource.LoadJDataArray(www.text, out nStatus);

            // Both row lists are cleared because auction rows and sellable rows live under the
            // same parent.
            if (nStatus == 200)
            {
                // Deleting the items...
                foreach (AuctionItem item in itemsList)
                {
                    item.DeSpawn();
                }

                itemsList.Clear();

                // Deleting the items...
                foreach (SellableItem item in sellableItemsList)
                {
                    item.DeSpawn();
                }

                sellableItemsList.Clear();

                // Each record becomes one sellable row; an empty array leaves the tab with no
                // rows.
                foreach (JObject jSellableItem in dataArray)
                {
                    PR_SellableItem sellableItem = new PR_SellableItem(jSellableItem);

                    SellableItem sellableItemItem = SpawnManager.instance.SpawnSellableItem();
                    sellableItemItem.Initialise(sellableItem);

                    sellableItemItem.transform.SetParent(parentItems, false);
                    sellableItemItem.transform.localPosition = Vector3.zero;
                    sellableItemItem.transform.localScale = new Vector3(1f, 1f, 1f);

                    sellableItemsList.Add(sellableItemItem);
                }
            }
            else
            {
                // A non-200 code shows the raw response body as the message.
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {
            if (!PR_Config.bReleaseVersion)
            {
                Debug.Log(www.error);
            }

            BusyIndicatorBox.instance.Hide();

            // Showing an message box...
            UI_MessageBox.instance.Show(gameObject, "Error", www.error, MessageBoxType.OK, -1, false);
        }

        return 0;
    }

    /// <summary>
    /// Builds rows from whatever array it is given, here the fresh response. It clears the sellable
    /// rows first, then the auction rows, and then spawns one AuctionItem per record.
    /// </summary>
    void LoadFromCache(JArray dataList)
    {
        // Deleting the items...
        foreach (SellableItem item in sellableItemsList)
        {
            item.DeSpawn();
        }

        sellableItemsList.Clear();

        // Deleting the items...
        foreach (AuctionItem item in itemsList)
        {
            item.DeSpawn();
        }

        itemsList.Clear();

        foreach (JObject jAuction in dataList)
        {
            PR_Auction auction = new PR_Auction(jAuction);

            AuctionItem auctionItem = SpawnManager.instance.SpawnAuctionItem();
            auctionItem.Initialise(auction);

            // Passing false keeps local layout values; position and scale are then reset so every
            // row starts from the same defaults.
            auctionItem.transform.SetParent(parentItems, false);
            auctionItem.transform.localPosition = Vector3.zero;
            auctionItem.transform.localScale = new Vector3(1f, 1f, 1f);

            itemsList.Add(auctionItem);
        }
    }
}

    #endregion
