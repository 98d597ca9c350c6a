/*
 * Models a claimable reward item for a scroller list and wraps two server calls: listing items
 * page by page and claiming one. SetData reads from JSON the item's slug, type and reward counts,
 * plus the title, description and images objects. A claim goes through the inherited
 * callBackUpdatePlayerInfo, while a listing hands the reply straight to the caller.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using System;

namespace AldaRex
{
	public class PR_ClaimableItem : BaseEnhancedScrollerData
	{
		// Instance variables
		public string slug = string.Empty;
		public string type = string.Empty;
		public JObject images = new JObject();
		public int index = 0;
		public int num_times = 0;
		public int gems = 0;
		public int tickets = 0;
		public int points = 0;
		public int keys = 0;
		public int credits = 0;

		// Middleware callback
		private Func<WWW, int> callbackMiddleware;

		// -----------------------------------------------------
		// Constructors
		// -----------------------------------------------------
		public PR_ClaimableItem()
		{
		}

		/// <summary>
		/// This constructor sets no socialType, unlike the chat and clan types.
		/// </summary>
		public PR_ClaimableItem(JObject data)
		{
			SetData(data);
		}

		// -----------------------------------------------------
		// Methods
		// -----------------------------------------------------
		override public void SetData(JObject data)
		{
			// Unlike the chat and clan types, SetData here ends without calling CastData.
			base.SetData(data);

			slug = PR_Utility.ParseString(data, "slug", false);
			type = PR_Utility.ParseString(data, "type", false);
			keys = PR_Utility.ParseInt(data, "keys");
			index = PR_Utility.ParseInt(data, "index");
			gems = PR_Utility.ParseInt(data, "gems");
			tickets = PR_Utility.ParseInt(data, "tickets");
			points = PR_Utility.ParseInt(data, "points");
			num_times = PR_Utility.ParseInt(data, "num_times");
			credits = PR_Utility.ParseInt(data, "credits");

			// title and description are inherited members, and they are filled from nested JSON
			// objects in the same way as images.
			title = PR_Utility.ParseHashtable(data, "title");
			description = PR_Utility.ParseHashtable(data, "description");
			images = PR_Utility.ParseHashtable(data, "images");
		}

		// -----------------------------------------------------
		// Static Methods
		// -----------------------------------------------------
		public static void GetItems(string order_by, int order, int page_index, int count_per_page, System.Func<WWW, int> callbackFunction = null)
		{
			PR_ClaimableItem item = new PR_ClaimableItem();
			item.GetItemsInternal(order_by, order, page_index, count_per_page, callbackFunction);
		}

		/// <summary>
		/// Like GetItems, this builds a throwaway instance, so each claim keeps its own callback
		/// state.
		/// </summary>
		public static void Claim(string claimable_item_id, System.Func<WWW, int> callbackFunction = null)
		{
			PR_ClaimableItem item = new PR_ClaimableItem();
			item.ClaimInternal(claimable_item_id, callbackFunction);
		}

		// -----------------------------------------------------
		// Instance Method
		// -----------------------------------------------------
		public void GetItemsInternal(string order_by, int order, int page_index, int count_per_page, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			
			AddAppDetails(ref hashtable);
			// order_by, order and the paging values are sent as given, with no checks on the
			// client.
			hashtable.Add("order_by", order_by);
			hashtable.Add("order", order);
			hashtable.Add("page_index", page_index);
			hashtable.Add("count_per_page", count_per_page);
			
			Get("/claimable_items", hashtable, callbackFunction);
		}

		public void ClaimInternal(string claimable_item, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			
			AddAppDetails(ref hashtable);
			// Claim receives the id as claimable_item_id, but it is sent under the key
			// claimable_item.
			hashtable.Add("claimable_item", claimable_item);
			
			lm = callbackFunction;

			// callBackUpdatePlayerInfo is inherited, and the caller's callback is not passed to
			// Post directly.
			Post("/claimable_item/claim", hashtable, callBackUpdatePlayerInfo);
		}
	}
}
