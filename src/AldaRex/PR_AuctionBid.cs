/*
 * Holds one bid row for an EnhancedScroller list, filled from a server JObject by SetData. The
 * bidder's name and fb_id are read from the nested "player" object rather than from the top level
 * of the data.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AldaRex
{
    public class PR_AuctionBid : BaseEnhancedScrollerData
    {
        public string player_id = string.Empty;
        public string player_name = string.Empty;
        public string type = string.Empty;
        public string auction_id = string.Empty;
        public string image_url = string.Empty;
        public string fb_id = string.Empty;
        public JObject owner_player = new JObject();

        public int credits = 0;
        public int gems = 0;
        public int bid_amount = 0;
        private Func<WWW, int> callbackMiddleware;

        //############################################################
        //EnhancedScroller:

        // Empty constructor
        public PR_AuctionBid() { }

        public PR_AuctionBid(JObject data) { SetData(data); }

        public override void SetData(JObject data)
        {
            base.SetData(data);

            player_id = PR_Utility.ParseString (data, "player_id", false);
            type = PR_Utility.ParseString (data, "type", false);
            auction_id = PR_Utility.ParseString (data, "auction_id", false);
            gems = PR_Utility.ParseInt(data, "gems");
            credits = PR_Utility.ParseInt(data, "credits");
            bid_amount = PR_Utility.ParseInt(data, "bid_amount");
            // This line has to come before the next two, because they read name and fb_id out of
            // owner_player instead of out of data.
            owner_player = PR_Utility.ParseHashtable(data, "player");
            player_name = PR_Utility.ParseString (owner_player, "name", false);
            fb_id = PR_Utility.ParseString (owner_player, "fb_id", false);
        }
    }
}
