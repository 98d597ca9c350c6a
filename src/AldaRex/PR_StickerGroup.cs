/*
 * Holds one sticker group's prices, slug and images read from JSON, can turn itself into an
 * IAPItem, and sends the requests for the group list, the player's own groups and a purchase. Each
 * static helper builds a throwaway instance and forwards to its ...Internal method, which starts
 * the Hashtable with AddAppDetails. The two list requests pass the caller's callback straight to
 * Get, null included. The purchase stores the caller's callback in lm and sends the request with
 * callBackUpdatePlayerInfo as its handler.
 */
using System;
using System.Collections;

using UnityEngine;
using Newtonsoft.Json.Linq;




namespace AldaRex
{
    // This class is to fetch sticker group data.
    public class PR_StickerGroup : BaseEnhancedScrollerData
    {
        #region public variables
        public int        gems    = 0;
        public int        credits = 0;
        public int        tickets = 0;
        public string     slug    = string.Empty;
        public JObject    images  = new JObject();
        #endregion

        #region Constructor related functions
        public PR_StickerGroup(): 
            base()
        {
            
        }

        public PR_StickerGroup(JObject data): 
            base()
        {
            SetData(data);
        }

        /// <summary>
        /// Copies the localised texts, credits and gems, and takes image_url from the
        /// "icon_url_300" key of images; slug and tickets are not carried over.
        /// </summary>
        public IAPItem toIAPItem()
        {
            IAPItem item = new IAPItem();
            
            item.localised_title     = localised_title;
            item.localised_description = localised_description;
            item.credits         = credits;
            item.gems            = gems;
            item.image_url       = PR_Utility.ParseString(images,"icon_url_300");
            
            return item;
        }

        public override void SetData (JObject data)
        {
            // The base fields are parsed first, then the group's own price, slug and image fields.
            base.SetData(data);
            slug    = PR_Utility.ParseString(data, "slug");
            gems    = PR_Utility.ParseInt(data, "gems");
            credits = PR_Utility.ParseInt(data, "credits");
            tickets = PR_Utility.ParseInt(data, "tickets");
            images  = PR_Utility.ParseHashtable(data, "images");
        }
        #endregion

        #region Public functions
        public static void GetItems (string order_by, int order, int page_index, int count_per_page, Func<WWW,int> callbackFunction=null)
		{
			PR_StickerGroup sticker_group = new PR_StickerGroup();
			
			sticker_group.GetItemsInternal(order_by,
			                                          order,
			                                          page_index, 
			                                          count_per_page,
			                                          callbackFunction);                                    
		}

        /// <summary>
        /// Takes the same paging parameters as GetItems, but GetMyItemsInternal sends them to
        /// /player/sticker_groups.
        /// </summary>
        public static void GetMyItems (string order_by, int order, int page_index, int count_per_page, Func<WWW,int> callbackFunction=null) 
        {
            PR_StickerGroup sticker_group = new PR_StickerGroup();
            
            sticker_group.GetMyItemsInternal (order_by, 
                                              order, 
                                              page_index, 
                                              count_per_page,
                                              callbackFunction);
        }

        /// <summary>
        /// The value passed as sellable_item_id reaches BuyItemInternal as sticker_group_id and is
        /// sent under that key.
        /// </summary>
        public static void BuyItem(string sellable_item_id,
		                         Func<WWW,int> callbackFunction=null)
		{
			PR_StickerGroup sticker_group = new PR_StickerGroup();
			
			sticker_group.BuyItemInternal(sellable_item_id,callbackFunction);   
		}

		public void GetItemsInternal(string order_by, int order, int page_index, int count_per_page, Func<WWW,int> callbackFunction=null)
		{
			Hashtable param = new Hashtable();

            AddAppDetails (ref param);

            param.Add("order_by",        order_by);
            param.Add("order",           order);
            param.Add("page_index",      page_index);
            param.Add("count_per_page",  count_per_page);
            
            // The callback is passed as given, with no callBackDefault fallback when it is null.
            Get("/sticker_groups", param, callbackFunction);
        }

        public void GetMyItemsInternal (string order_by, int order, int page_index, int count_per_page, Func<WWW,int> callbackFunction=null) 
        {
            Hashtable param = new Hashtable();
            
            AddAppDetails (ref param);
            
            param.Add("order_by",        order_by);
            param.Add("order",           order);
            param.Add("page_index",      page_index);
            param.Add("count_per_page",  count_per_page);
            
            Get("/player/sticker_groups", param, callbackFunction);
        }



		public void BuyItemInternal(string sticker_group_id, Func<WWW,int> callbackFunction=null)
		{
			Hashtable param = new Hashtable();
			AddAppDetails (ref param);
			param.Add("sticker_group_id",sticker_group_id);

			// The caller's callback is kept in lm before the request, and the post is handled by
			// callBackUpdatePlayerInfo instead. lm is set on this fresh instance, so each purchase
			// keeps its own value.
			lm = callbackFunction;

			Post("/sticker_group/buy",param, callBackUpdatePlayerInfo);
		}
        #endregion
    }
}
