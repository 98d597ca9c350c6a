/*
 * Holds one sticker's prices, slug and images read from JSON, and requests a page of stickers. The
 * JObject constructor passes data to SetData, which lets base.SetData handle the shared fields
 * before reading its own. The static GetItems makes a throwaway instance and forwards to
 * GetItemsInternal. That method adds AddAppDetails first, then the group id, ordering and paging
 * values, and calls Get on /stickers.
 */
using System;
using System.Collections;

using UnityEngine;
using Newtonsoft.Json.Linq;


namespace AldaRex
{
    // This class is to fetch sticker data.
    public class PR_Sticker : BaseEnhancedScrollerData
    {
        #region public variables
        public int        gems    = 0;
        public int        credits = 0;
        public int        tickets = 0;
        public string     slug    = string.Empty;
        /// <summary>
        /// images starts as an empty object, so a parameterless instance never holds null images.
        /// </summary>
        public JObject    images  = new JObject();
        #endregion

        #region Constructor related functions
        public PR_Sticker(): 
            base()
        {
            
        }

        public PR_Sticker(JObject data): 
            base()
        {
            SetData(data);
        }

        public override void SetData (JObject data)
        {
            // The base fields are parsed first, then the sticker's own fields; a later key lookup
            // overwrites nothing from the base.
            base.SetData(data);
            slug    = PR_Utility.ParseString(data, "slug");
            gems    = PR_Utility.ParseInt(data, "gems");
            credits = PR_Utility.ParseInt(data, "credits");
            tickets = PR_Utility.ParseInt(data, "tickets");
            images  = PR_Utility.ParseHashtable(data, "images");
        }
        #endregion

        #region Public functions
        public static void GetItems (string sticker_group_id, 
		                             string order_by, 
		                             int order, 
		                             int page_index, 
		                             int count_per_page, 
		                             Func<WWW,int> callbackFunction=null)
		{
			// The instance is only a carrier for the request and holds no parsed data.
			PR_Sticker sticker = new PR_Sticker();
			
			sticker.GetItemsInternal(sticker_group_id,
			                                          order_by,
			                                          order,
			                                          page_index, 
			                                          count_per_page,
			                                          callbackFunction);                                    
		}

		public void GetItemsInternal(string sticker_group_id, 
		                             string order_by, 
		                             int order, 
		                             int page_index, 
		                             int count_per_page, 
		                             Func<WWW,int> callbackFunction=null)
		{
			Hashtable param = new Hashtable();

            AddAppDetails (ref param);

            param.Add("sticker_group_id",sticker_group_id);
            param.Add("order_by",        order_by);
            param.Add("order",           order);
            param.Add("page_index",      page_index);
            param.Add("count_per_page",  count_per_page);
            
            // The callback is passed as given; unlike the social-post requests, there is no
            // fallback to callBackDefault when it is null.
            Get("/stickers",param,callbackFunction);
        }
        #endregion
    }

}
