using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using UnityEngine;

namespace AldaRex
{
	/// <summary>
	/// Shop item shown in a scroller list; static calls use throwaway instances so each request
	/// keeps its own saved callback.
	/// </summary>
	public class PR_SellableItem : BaseEnhancedScrollerData
	{
		public string slug = string.Empty;
		public string type = string.Empty;
		public string secondary_type = string.Empty;
		public int gems;
		public int credits;
		public int tickets;
		public int bonus_credits;
		public int bonus_gems;

		public JObject images = new Newtonsoft.Json.Linq.JObject();
		public PR_SellableItem()
		{

		}

		/// <summary>
		/// Sets only the id and type; all other fields keep their defaults.
		/// </summary>
		public PR_SellableItem(string sellable_item_id,string type)
		{
			my_id = sellable_item_id;
			this.type = type;
		}

		public PR_SellableItem(JObject data)
		{
			SetData (data);
		}

		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(JObject data)
		{
			base.SetData (data);

			type = PR_Utility.ParseString (data, "type",false);
			secondary_type = PR_Utility.ParseString (data, "secondary_type",false);
			slug = PR_Utility.ParseString (data, "slug",false);
			gems = PR_Utility.ParseInt (data, "gems");
			credits = PR_Utility.ParseInt (data, "credits");
			tickets = PR_Utility.ParseInt (data, "tickets");
			bonus_gems = PR_Utility.ParseInt (data, "bonus_gems");
			bonus_credits = PR_Utility.ParseInt (data, "bonus_credits");
			images = PR_Utility.ParseHashtable (data, "images");
		}

		public IAPItem toIAPItem()
		{
			// Carries only title, description, credits, gems and the 300 icon URL; tickets and
			// bonuses are not copied.
			return new IAPItem{ localised_title = localised_title, localised_description = localised_description, 
				credits = credits, gems = gems, image_url = PR_Utility.ParseString (images, "icon_url_300",false) };
		}
		#region Static methods

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="published">If set to <c>true</c> published.</param>
		/// <param name="order_by">Order by.</param>
		/// <param name="order">Order.</param>
		/// <param name="page_index">Page index.</param>
		/// <param name="count_per_page">Count per page.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void GetItems(string type,bool published, string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction=null)
		{
			PR_SellableItem sc = new PR_SellableItem ();
			sc.GetItemsInternal (type,published, order_by, order, page_index, count_per_page, callbackFunction);
		}

		/// <summary>
		/// Gets my items.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="order_by">Order by.</param>
		/// <param name="order">Order.</param>
		/// <param name="page_index">Page index.</param>
		/// <param name="count_per_page">Count per page.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void GetMyItems(string type, string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction=null)
		{
			PR_SellableItem sc = new PR_SellableItem ();
			sc.GetMyItemsInternal (type, order_by, order, page_index, count_per_page, callbackFunction);
		}			

		/// <summary>
		/// Gets the selected items.
		/// </summary>
		/// <param name="order_by">Order by.</param>
		/// <param name="order">Order.</param>
		/// <param name="page_index">Page index.</param>
		/// <param name="count_per_page">Count per page.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void GetSelectedItems(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction=null)
		{
			PR_SellableItem sc = new PR_SellableItem ();
			sc.GetSelectedItemsInternal (order_by, order, page_index, count_per_page, callbackFunction);
		}

		/// <summary>
		/// Buies the item.
		/// </summary>
		/// <param name="sellable_item_id">Sellable item identifier.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void BuyItem(string sellable_item_id, Func<WWW,int> callbackFunction=null)
		{
			PR_SellableItem sc = new PR_SellableItem ();
			sc.BuyItemInternal (sellable_item_id, callbackFunction);
		}

		/// <summary>
		/// Sends as gift.
		/// </summary>
		/// <param name="sellable_item_id">Sellable item identifier.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void SendAsGift(string sellable_item_id, Func<WWW,int> callbackFunction=null)
		{
			PR_SellableItem sc = new PR_SellableItem ();
			sc.SendAsGiftInternal (sellable_item_id, callbackFunction);
		}
		#endregion

		#region Non Static methods

		/// <summary>
		/// Gets the items internal.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="published">If set to <c>true</c> published.</param>
		/// <param name="order_by">Order by.</param>
		/// <param name="order">Order.</param>
		/// <param name="page_index">Page index.</param>
		/// <param name="count_per_page">Count per page.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public void GetItemsInternal(string type,bool published, string order_by, int order, int page_index, int count_per_page,Func<WWW,int> callbackFunction=null)
		{
			Hashtable data = new Hashtable();
			AddAppDetails (ref data);

			data.Add ("type", type);
			// Sent as the strings "true" or "false", not a boolean.
			if (published) {
				data.Add ("published", "true");
			} else {
				data.Add ("published", "false");
			}
			data.Add ("order_by", order_by);
			data.Add ("order", order);
			data.Add ("page_index", page_index);
			data.Add ("count_per_page", count_per_page);
			// Sent with every list request as a fixed message key.
			data.Add ("notification_message", "ID_AuctionEnded");

			Get ("/sellable_items", data, callbackFunction);
		}

		/// <summary>
		/// Gets my items internal.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="order_by">Order by.</param>
		/// <param name="order">Order.</param>
		/// <param name="page_index">Page index.</param>
		/// <param name="count_per_page">Count per page.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public void GetMyItemsInternal(string type, string order_by, int order, int page_index, int count_per_page,Func<WWW,int> callbackFunction=null)
		{
			Hashtable data = new Hashtable();
			AddAppDetails (ref data);

			data.Add ("type", type);
			data.Add ("order_by", order_by);
			data.Add ("order", order);
			data.Add ("page_index", page_index);
			data.Add ("count_per_page", count_per_page);
			data.Add ("notification_message", "ID_AuctionEnded");

			Get ("/player/sellable_items", data, callbackFunction);
		}

		/// <summary>
		/// Gets the selected items internal.
		/// </summary>
		/// <param name="order_by">Order by.</param>
		/// <param name="order">Order.</param>
		/// <param name="page_index">Page index.</param>
		/// <param name="count_per_page">Count per page.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public void GetSelectedItemsInternal(string order_by, int order, int page_index, int count_per_page,Func<WWW,int> callbackFunction=null)
		{
			Hashtable data = new Hashtable();
			AddAppDetails (ref data);

			data.Add ("order_by", order_by);
			data.Add ("order", order);
			data.Add ("page_index", page_index);
			data.Add ("count_per_page", count_per_page);

			Get ("/player/selected_sellable_items", data, callbackFunction);
		}

		/// <summary>
		/// Buies the item internal.
		/// </summary>
		/// <param name="sellable_item_id">Sellable item identifier.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public void BuyItemInternal(string sellable_item_id, Func<WWW,int> callbackFunction=null)
		{
			Hashtable data = new Hashtable();
			AddAppDetails (ref data);

			data.Add ("sellable_item_id", sellable_item_id);

			// Saved so callBackUpdatePlayerInfo can call it after refreshing the player.
			lm = callbackFunction;

			// The player refresh runs before the caller's callback.
			Post ("/sellable_item/buy", data, callBackUpdatePlayerInfo);
		}

		/// <summary>
		/// Sends as gift internal.
		/// </summary>
		/// <param name="sellable_item_id">Sellable item identifier.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public void SendAsGiftInternal(string sellable_item_id, Func<WWW,int> callbackFunction=null)
		{
			Hashtable data = new Hashtable();
			AddAppDetails (ref data);

			data.Add ("sellable_item_id", sellable_item_id);

			lm = callbackFunction;

			// Gifting refreshes the player the same way buying does.
			Post ("/sellable_item/gift", data, callBackUpdatePlayerInfo);
		}
		#endregion
	}
}
