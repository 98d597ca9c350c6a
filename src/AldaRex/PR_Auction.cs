/*
 * Represents one auction row for an EnhancedScroller list and also sends the auction requests to
 * the server. SetData copies the row's fields out of a server JObject. Each static entry point
 * builds a blank PR_Auction and runs the matching Internal method. That method fills a Hashtable
 * with the app details from PR_Resource.AddAppDetails plus its own parameters, then sends it
 * through PR_Resource.Get or Post. The read requests hand the caller's callback straight to the
 * request. Creating an auction and placing a bid instead park the callback in lm and route the
 * response through callBackUpdatePlayerInfo first.
 */
using System;
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AldaRex
{
    public class PR_Auction : BaseEnhancedScrollerData
    {
        public string player_id = string.Empty;
        public string type = string.Empty;
        public string title = string.Empty;
        public string image_url = string.Empty;

        public bool ended = false;
        public int gems = 0;
        public int credits = 0;
        public int minimum_gems = 0;
        public int minimum_credits = 0;
        public int highest_bid_gems = 0;
        public int highest_bid_credits = 0;
        public int num_bidders = 0;

        /// <summary>
        /// Filled from the response's "player" key, not from a key named owner_player.
        /// </summary>
        public JObject owner_player = new JObject();

        public DateTime ended_at;

        private Func<WWW, int> callbackMiddleware;

        //############################################################
        //EnhancedScroller:

        // Empty constructor
        public PR_Auction() { }

        /// <summary>
        /// Runs SetData at construction, so a row built from server data is filled as soon as it
        /// exists.
        /// </summary>
        public PR_Auction(JObject data) { SetData(data); }

        /// <summary>
        /// Calls base.SetData first so the inherited scroller fields are set, then overwrites each
        /// field declared here from the same object. Every value comes from a PR_Utility parser
        /// keyed by the server's field name, for example "highest_bid_gems" into highest_bid_gems.
        /// </summary>
        public override void SetData(JObject data)
        {
            base.SetData(data);

            player_id = PR_Utility.ParseString (data, "player_id", false);
            type = PR_Utility.ParseString (data, "type", false);
            title = PR_Utility.ParseString (data, "title", false);
            image_url = PR_Utility.ParseString (data, "image_url", false);

            ended = PR_Utility.ParseBool(data, "ended");
            gems = PR_Utility.ParseInt(data, "gems");
            credits = PR_Utility.ParseInt(data, "credits");
            minimum_gems = PR_Utility.ParseInt(data, "minimum_gems");
            minimum_credits = PR_Utility.ParseInt(data, "minimum_credits");
            highest_bid_gems = PR_Utility.ParseInt(data, "highest_bid_gems");
            highest_bid_credits = PR_Utility.ParseInt(data, "highest_bid_credits");
            num_bidders = PR_Utility.ParseInt(data, "num_bidders");
            owner_player = PR_Utility.ParseHashtable(data, "player");
            ended_at = PR_Utility.ParseDate(data, "ended_at");
        }

        //############################################################
        //GetAuctionInfo

        public static void GetAuctionInfo(string auction_id, Func<WWW, int> callbackFunction = null)
        {
            // The instance only carries the request; none of its data fields are read or filled by
            // this call.
            PR_Auction auction = new PR_Auction();
            auction.GetAuctionInfoInternal(auction_id, callbackFunction);
        }

        //############################################################
        //GetAllAuctions

        public static void GetAllAuctions(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
        {
            PR_Auction auction = new PR_Auction();
            auction.GetAllAuctionsInternal(order_by, order, page_index, count_per_page, callbackFunction);
        }

        //############################################################
        //GetMyAuctions

        public static void GetMyAuctions(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
        {
            PR_Auction auction = new PR_Auction();
            auction.GetMyAuctionsInternal(order_by, order, page_index, count_per_page, callbackFunction);
        }

        //############################################################
        //GetMySellableItems

        public static void GetMySellableItems(string type, string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
        {
            PR_Auction auction = new PR_Auction();
            auction.GetMySellableItemsInternal(type, order_by, order, page_index, count_per_page, callbackFunction);
        }

        //############################################################
        //CreateNewAuction
        
        public static void CreateNewAuction(string title, string image_url, string type, int hours_to_add, int gems, int credits, string sellable_item_id, int minimum_gems, int minimum_credits, Func<WWW, int> callbackFunction = null)
        {
            PR_Auction auction = new PR_Auction();
            auction.CreateNewAuctionInternal(title, image_url, type, hours_to_add, gems, credits, sellable_item_id, minimum_gems, minimum_credits, callbackFunction);
        }

        //############################################################
        //CreateNewBid
        
        public static void CreateNewBid(string auction_id, int gems, int credits, Func<WWW, int> callbackFunction = null)
        {
            PR_Auction auction = new PR_Auction();
            auction.CreateNewBidInternal(auction_id, gems, credits, callbackFunction);
        }

        public void GetAuctionInfoInternal(string auction_id, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();
            PR_Resource.AddAppDetails(ref ht);
            ht.Add("auction_id", auction_id);

            // Unlike the list and write requests below, no notification_message is added here, and
            // the callback is passed to Get exactly as given, including null.
            PR_Resource.Get("/auction/info", ht, callbackFunction);
        }

        public void GetAllAuctionsInternal(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();
            PR_Resource.AddAppDetails(ref ht);
            ht.Add("order_by", order_by);
            // The ordering and paging values are sent as ints exactly as the caller gives them; no
            // range check happens on this side.
            ht.Add("order", order);
            ht.Add("page_index", page_index);
            ht.Add("count_per_page", count_per_page);
            // Every list and write request in this class tags the call with the same
            // "ID_AuctionEnded" message key.
            ht.Add("notification_message", "ID_AuctionEnded");

            PR_Resource.Get("/auctions", ht, callbackFunction);
        }

        public void GetMyAuctionsInternal(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();
            PR_Resource.AddAppDetails(ref ht);
            ht.Add("order_by", order_by);
            ht.Add("order", order);
            ht.Add("page_index", page_index);
            ht.Add("count_per_page", count_per_page);
            // The filter is fixed as the text "false", so this method cannot ask for ended
            // auctions; it otherwise matches GetAllAuctionsInternal except for the endpoint.
            ht.Add("ended", "false");
            ht.Add("notification_message", "ID_AuctionEnded");

            PR_Resource.Get("/player/auctions", ht, callbackFunction);
        }

        public void GetMySellableItemsInternal(string type, string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();
            PR_Resource.AddAppDetails(ref ht);
            // The item type is the only parameter this request adds beyond the ones the auction
            // lists already send.
            ht.Add("type", type);
            ht.Add("order_by", order_by);
            ht.Add("order", order);
            ht.Add("page_index", page_index);
            ht.Add("count_per_page", count_per_page);
            ht.Add("notification_message", "ID_AuctionEnded");

            PR_Resource.Get("/player/sellable_items", ht, callbackFunction);
        }

        public void CreateNewAuctionInternal(string title, string image_url, string type, int hours_to_add, int gems, int credits, string sellable_item_id, int minimum_gems, int minimum_credits, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();

            PR_Resource.AddAppDetails(ref ht);
            ht.Add("title", title);
            ht.Add("image_url", image_url);
            ht.Add("type", type);
            // hours_to_add is sent as a count; no end time is computed on the client.
            ht.Add("hours_to_add", hours_to_add);
            ht.Add("gems", gems);
            ht.Add("credits", credits);
            ht.Add("sellable_item_id", sellable_item_id);
            ht.Add("minimum_gems", minimum_gems);
            ht.Add("minimum_credits", minimum_credits);
            ht.Add("notification_message", "ID_AuctionEnded");

            // The response goes to callBackUpdatePlayerInfo instead of to the caller. The caller's
            // callback therefore has to be stored in lm before the request is sent.
            lm = callbackFunction;
            PR_Resource.Post("/auctions", ht, callBackUpdatePlayerInfo);
        }

        public void CreateNewBidInternal(string auction_id, int gems, int credits, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();

            PR_Resource.AddAppDetails(ref ht);
            ht.Add("auction_id", auction_id);
            ht.Add("gems", gems);
            ht.Add("credits", credits);
            ht.Add("notification_message", "ID_AuctionEnded");

            // The same order as in CreateNewAuctionInternal: lm is set before Post, so the bid
            // response reaches callBackUpdatePlayerInfo with the caller's callback already stored.
            // gems and credits are sent as given, and both may be nonzero in one bid.
            lm = callbackFunction;
            PR_Resource.Post("/auction/bid", ht, callBackUpdatePlayerInfo);
        }
    }
}
