/*
 * Represents one item in the player's own sell list, as scroller data, and wraps the list, update
 * and delete requests for it. SetData reads the owner id, item id and index. It then takes the
 * nested sellable_item object, reads images from inside it, and builds a PR_SellableItem from it.
 * Each static method creates a throwaway instance only to reach the inherited request helpers, and
 * it passes the caller's callback straight through.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;

namespace AldaRex {
    public class PR_MySellableItem : BaseEnhancedScrollerData{

        #region VARIABLES
        public int index = 0;
        public string player_id = string.Empty;
        public string sellable_item_id = string.Empty;

        
        /// <summary>
        /// Raw nested object from the "sellable_item" key; both images and sellable_item are
        /// derived from it.
        /// </summary>
        public JObject my_sellable_item = new JObject();
        public JObject images = new JObject();

        public PR_SellableItem sellable_item = new PR_SellableItem();
        #endregion

        #region CONSTRUCTORS/DESTRUCTOR
        public PR_MySellableItem() { }
        
        public PR_MySellableItem(JObject data) {
            SetData(data);
        }
        #endregion

        #region OVERRIDDEN
        public override void SetData(JObject data) {
            base.SetData(data);
            this.player_id = PR_Utility.ParseString(data, "player_id");
            this.sellable_item_id = PR_Utility.ParseString(data, "sellable_item_id");
            this.index = PR_Utility.ParseInt(data, "index");

            this.my_sellable_item = PR_Utility.ParseHashtable(data, "sellable_item");
            // images is read from inside the nested item rather than from the top-level data, so
            // this depends on the line above.
            this.images = PR_Utility.ParseHashtable(this.my_sellable_item, "images");

            this.sellable_item = new PR_SellableItem(my_sellable_item);
        }
        #endregion

        #region PUBLIC FUNCTIONS
        public static void GetItems(string type, string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null) {
            PR_MySellableItem item = new PR_MySellableItem();
            item.GetItemsInternal(type, order_by, order, page_index, count_per_page, callbackFunction);
        }

        public static void UpdateItem(int index, string sellable_item_id, Func<WWW, int> callbackFunction = null) {
            PR_MySellableItem item = new PR_MySellableItem();
            item.UpdateItemInternal(index, sellable_item_id, callbackFunction);
        }

        public static void DeleteItem(string sellable_item_id, Func<WWW, int> callbackFunction = null) {
            PR_MySellableItem item = new PR_MySellableItem();
            item.DeleteItemInternal(sellable_item_id, callbackFunction);
        }

        public void GetItemsInternal(string type, string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null) {
            Hashtable data = new Hashtable();
            AddAppDetails(ref data);

            data.Add("type", type);
            data.Add("order_by", order_by);
            data.Add("order", order);
            data.Add("page_index", page_index);
            data.Add("count_per_page", count_per_page);
            // Every listing request carries this fixed message key, whatever the arguments are.
            data.Add("notification_message", "ID_AuctionEnded");

            Get("/my_sellable_items", data, callbackFunction);
        }

        /// <summary>
        /// The index and item id go to the same path that GetItems reads from, but by POST.
        /// </summary>
        public void UpdateItemInternal(int index, string sellable_item_id, Func<WWW, int> callbackFunction = null) {
            Hashtable data = new Hashtable();
            AddAppDetails(ref data);

            data.Add("index", index);
            data.Add("sellable_item_id", sellable_item_id);

            Post("/my_sellable_items", data, callbackFunction);
        }

        /// <summary>
        /// Deletion is a POST to a separate singular path, not an HTTP DELETE.
        /// </summary>
        public void DeleteItemInternal(string sellable_item_id, Func<WWW, int> callbackFunction = null) {
            Hashtable data = new Hashtable();
            AddAppDetails(ref data);

            data.Add("sellable_item_id", sellable_item_id);

            Post("/my_sellable_item/delete", data, callbackFunction);
        }
        #endregion
    }
}
