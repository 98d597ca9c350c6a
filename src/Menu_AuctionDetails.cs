/*
 * Shows one auction's details and its bid list, and lets the player bid unless they own the
 * auction. SetupMenu first draws the auction cached in GlobalVariables.auction and then asks the
 * server for fresh info. callbackAuctionInfo replaces both the field and the global with the
 * parsed auction, redraws the header through Initialise and rebuilds the bidder rows. An
 * auctionBid event raised while the script is enabled runs the same refresh path, so a bid made in
 * the bid box updates this screen.
 */
using Newtonsoft.Json.Linq;
using AldaRex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Menu_AuctionDetails : Menu
{
    #region PUBLIC_VARIABLES

    public RectTransform parentItems;
    public UI_Image imgIcon;
    public GameObject objCoins;
    public GameObject objGems;
    public FontSelector txtTitle;
    public FontSelector txtCoins;
    public FontSelector txtGems;
    public FontSelector txtEndedIn;
    public FontSelector txtHighestBid;
    public UI_Button btnBid;

    #endregion PUBLIC_VARIABLES

    #region PRIVATE_VARIABLES

    /// <summary>
    /// Current auction. It starts as the global copy and is overwritten by each successful info
    /// response.
    /// </summary>
    PR_Auction auction = null;
    /// <summary>
    /// True when the coin panel is shown. It only changes when a minimum price is positive, so when
    /// both minimums are zero it keeps its previous value, which is false on a fresh menu.
    /// </summary>
    bool bIsCoins = false;
    /// <summary>
    /// Bidder rows currently spawned under parentItems. Each rebuild despawns all of them before
    /// spawning new ones.
    /// </summary>
    List<BidderItem> itemsList = new List<BidderItem>();
    List<SellableItem> sellableItemsList = new List<SellableItem>();

    #endregion PRIVATE_VARIABLES

    #region UNITY_CALLBACKS

    /// <summary>
    /// The bid handler is given to the button by name as a string, so that string has to stay in
    /// step with the onBid method name.
    /// </summary>
    protected override void Started()
    {
        base.Started();

        // Listeners...
        btnBid.AddEventListener(gameObject, "onBid", "onSelectionChanged");
    }

    #endregion UNITY_CALLBACKS

    #region BUTTON_CALLBACKS

    protected override void onBack()
    {
        // Cancels any Invoke calls still pending on this component before the menu is destroyed
        // and the auctions list is recreated.
        CancelInvoke();

        DestroyMenu();
        MainMenuManager.instance.CreateBox(MenuType.AuctionsMenu);
    }

    #endregion BUTTON_CALLBACKS

    #region PUBLIC_METHODS

    public override void SetupMenu()
    {
        base.SetupMenu();

        auction = GlobalVariables.auction;
        Initialise();

        // Draws the cached data at once and then fetches the current state; onAuctionBid ignores
        // its argument.
        onAuctionBid(true);
    }

    #endregion PUBLIC_METHODS

    #region PRIVATE_METHODS

    void Initialise()
    {
        objCoins.SetActive(false);
        objGems.SetActive(false);

        // Coins take precedence: with minimum_credits 10 and minimum_gems 5, the coin panel is
        // shown.
        if (auction.minimum_credits > 0)
        {
            bIsCoins = true;
        }
        else if (auction.minimum_gems > 0)
        {
            bIsCoins = false;
        }

        if (bIsCoins)
        {
            objCoins.SetActive(true);
        }
        else
        {
            objGems.SetActive(true);
        }

        string strHighestBid = string.Empty;

        // Both values at or below zero give dashes. Otherwise a positive credit bid wins over
        // gems; for example, credits 0 and gems 40 give "40".
        if (auction.highest_bid_credits <= 0 && auction.highest_bid_gems <= 0)
        {
            strHighestBid = "------";
        }
        else if (auction.highest_bid_credits > 0)
        {
            strHighestBid = auction.highest_bid_credits.ToString();
        }
        else
        {
            strHighestBid = auction.highest_bid_gems.ToString();
        }

        txtHighestBid.SetText(strHighestBid);
        txtCoins.SetText(GlobalVariables.Player.credits.ToString());
        txtGems.SetText(GlobalVariables.Player.gems.ToString());
        txtTitle.SetText(auction.title);
        imgIcon.LoadImage(auction.image_url);
        txtEndedIn.SetText("Ended in : " + auction.ended_at.toHumanReadableTimeLeft());

        // The auction's owner cannot bid on it, so the button is disabled and relabelled.
        if (auction.player_id == GlobalVariables.Player.my_id)
        {
            btnBid.SetInteractable(false);
            btnBid.SetText("ID_YouOwnedTheAuction", true);
        }
        else
        {
            btnBid.SetInteractable(true);
            btnBid.SetText("ID_Bid", true);
        }
    }

    void InitialiseAuctionBids(JArray dataList)
    {
        // Deleting the items...
        foreach (BidderItem item in itemsList)
        {
            item.DeSpawn();
        }

        itemsList.Clear();

        foreach (JObject jRecord in dataList)
        {
            PR_AuctionBid record = new PR_AuctionBid(jRecord);

            BidderItem bidderItem = SpawnManager.instance.SpawnBidderItem();
            bidderItem.Initialise(record);

            // Passing false keeps the row's local layout values rather than its world position;
            // position and scale are then reset to defaults.
            bidderItem.transform.SetParent(parentItems, false);
            bidderItem.transform.localPosition = Vector3.zero;
            bidderItem.transform.localScale = new Vector3(1f, 1f, 1f);

            itemsList.Add(bidderItem);
        }

        // Makes the layout under parentItems recompute now, so the new rows are arranged in this
        // frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(parentItems);
    }

    #endregion

    #region EVENT_CALLBACKS

    protected override void OnScriptEnable()
    {
        PR_Events.auctionBid += onAuctionBid;
    }

    protected override void OnScriptDisable()
    {
        PR_Events.auctionBid -= onAuctionBid;
    }

    void onAuctionBid(bool val)
    {
        BusyIndicatorBox.instance.ShowWithoutBackground();
        // The busy indicator stays up until callbackAuctionInfo hides it.
        PR_Auction.GetAuctionInfo(auction.my_id, callbackAuctionInfo);
    }

    #endregion EVENT_CALLBACKS

    #region BUTTON_CALLBACKS

    void onBid()
    {
        Box_CreateNewBid.instance.Show(auction);
    }

    #endregion

    #region CALLBACKS

    void BidderItemClicked(PR_Auction auction)
    {
    }
    protected virtual int callbackAuctionInfo(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int nStatus = -1;
            JObject data = new JObject();

            // Parsing response...
            nStatus = -1;

            try
            {
                // A parse exception or a missing code field leaves nStatus at -1. That falls
                // through to the error box, which shows the raw response text.
                data = JObject.Parse(www.text);

                if (data != null && data["code"] != null)
                {
                    nStatus = data.ParseInt("code");
                }
            }
            catch (Exception)
            {
            }

            if (nStatus == 200)
            {
                // The local name shadows the field, so the field is updated explicitly through
                // this.
                PR_Auction auction = new PR_Auction(data.ParseHashtable("auction"));
                this.auction = auction;

                // Also updates the global copy, so reopening this menu starts from the latest
                // data.
                GlobalVariables.auction = auction;
                Initialise();

                // The bid rows are rebuilt from the auction_bids array of the same response.
                JArray dataArray = data.ParseArray("auction_bids");
                InitialiseAuctionBids(dataArray);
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

    #endregion
}
