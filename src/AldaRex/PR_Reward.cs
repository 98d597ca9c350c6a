using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace AldaRex
{
	/// <summary>
	/// Reward record; static calls create a throwaway instance so each request keeps its own saved
	/// callback.
	/// </summary>
	public class PR_Reward : PR_Resource
	{
		public string slug = string.Empty;
		public string type = string.Empty;
		public string country_code = string.Empty;
		public bool require_approval;
		public int credits;
		public int gems;
		public int tickets;
		public int points;
		public int ph_bill_amount;
		public float chance;

		/// <summary>
		/// These hide the base title and description; the base SetData fills the base fields and
		/// localises from them, and the re-parse below fills these.
		/// </summary>
		public JObject title = new Newtonsoft.Json.Linq.JObject();
		public JObject description = new Newtonsoft.Json.Linq.JObject();

		public JObject images = new Newtonsoft.Json.Linq.JObject();

		public PR_Reward ()
		{

		}

		public PR_Reward(JObject data)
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

			slug = PR_Utility.ParseString (data, "slug",false);
			type = PR_Utility.ParseString (data, "type",false);
			country_code = PR_Utility.ParseString (data, "country_code",false);
			title = PR_Utility.ParseHashtable (data, "title");
			description = PR_Utility.ParseHashtable (data, "description");

			images = PR_Utility.ParseHashtable (data, "images");

			require_approval = PR_Utility.ParseBool (data, "require_approval");
			credits = PR_Utility.ParseInt (data, "credits");
			gems = PR_Utility.ParseInt (data, "gems");
			tickets = PR_Utility.ParseInt (data, "tickets");
			points = PR_Utility.ParseInt (data, "points");
			ph_bill_amount = PR_Utility.ParseInt (data, "ph_bill_amount");
			// Parsed as a float; how it is used is left to callers.
			chance = PR_Utility.ParseFloat (data, "chance");
		}

		#region Static methods

		/// <summary>
		/// Gets the rewards.
		/// </summary>
		/// <param name="order_by">Order by.</param>
		/// <param name="order">Order.</param>
		/// <param name="page_index">Page index.</param>
		/// <param name="count_per_page">Count per page.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void GetRewards(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction=null)
		{
			// A fresh instance per call keeps concurrent requests from overwriting each other's
			// saved callback.
			PR_Reward rew = new PR_Reward ();
			rew.GetRewardsInternal (order_by, order, page_index, count_per_page, callbackFunction);
		}			

		/// <summary>
		/// Gets my rewards.
		/// </summary>
		/// <param name="order_by">Order by.</param>
		/// <param name="order">Order.</param>
		/// <param name="page_index">Page index.</param>
		/// <param name="count_per_page">Count per page.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void GetMyRewards(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction=null)
		{
			PR_Reward rew = new PR_Reward ();
			rew.GetMyRewardsInternal (order_by, order, page_index, count_per_page, callbackFunction);
		}

		/// <summary>
		/// Gets the claimed info.
		/// </summary>
		/// <param name="callbackFunction">Callback function.</param>
		public static void GetClaimedInfo(Func<WWW, int> callbackFunction=null)
		{
			PR_Reward rew = new PR_Reward ();
			rew.GetClaimedInfoInternal (callbackFunction);
		}

		/// <summary>
		/// Claim the specified reward_id, required_keys and callbackFunction.
		/// </summary>
		/// <param name="reward_id">Reward identifier.</param>
		/// <param name="required_keys">Required keys.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void Claim(string reward_id, int required_keys, Func<WWW, int> callbackFunction=null)
		{
			PR_Reward rew = new PR_Reward ();
			rew.ClaimInternal (reward_id,required_keys,callbackFunction);
		}

		/// <summary>
		/// Claims the reward phone bill.
		/// </summary>
		/// <param name="reward_id">Reward identifier.</param>
		/// <param name="ph_no">Ph no.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void ClaimRewardPhoneBill (string reward_id,string ph_no,Func<WWW, int> callbackFunction=null)
		{
			// Phone bill claims go through this static call because the instance method is
			// private.
			PR_Reward rew = new PR_Reward ();
			rew.ClaimRewardPhoneBillInternal (reward_id,ph_no,callbackFunction);
		}
		#endregion

		#region Non Static methods
		/// <summary>
		/// Gets the rewards internal.
		/// </summary>
		/// <param name="order_by">Order by.</param>
		/// <param name="order">Order.</param>
		/// <param name="page_index">Page index.</param>
		/// <param name="count_per_page">Count per page.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public void GetRewardsInternal(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction=null)
		{
			Hashtable data = new Hashtable();
			// App details must go in first; adding the same keys again would throw.
			AddAppDetails (ref data);

			data.Add ("order_by", order_by);
			data.Add ("order", order);
			data.Add ("page_index", page_index);
			data.Add ("count_per_page", count_per_page);

			// A GET request, so the paging values travel with the request data.
			Get ("/rewards", data, callbackFunction);
		}			

		/// <summary>
		/// Gets my rewards internal.
		/// </summary>
		/// <param name="order_by">Order by.</param>
		/// <param name="order">Order.</param>
		/// <param name="page_index">Page index.</param>
		/// <param name="count_per_page">Count per page.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public void GetMyRewardsInternal(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction=null)
		{
			Hashtable data = new Hashtable();
			AddAppDetails (ref data);

			data.Add ("order_by", order_by);
			data.Add ("order", order);
			data.Add ("page_index", page_index);
			data.Add ("count_per_page", count_per_page);

			Get ("/player/claimed_rewards", data, callbackFunction);
		}

		/// <summary>
		/// Gets the claimed info internal.
		/// </summary>
		/// <param name="callbackFunction">Callback function.</param>
		public void GetClaimedInfoInternal(Func<WWW, int> callbackFunction=null)
		{
			Hashtable data = new Hashtable();
			AddAppDetails (ref data);

			Get ("/reward/claim_info", data, callbackFunction);
		}

		/// <summary>
		/// Claims the internal.
		/// </summary>
		/// <param name="reward_id">Reward identifier.</param>
		/// <param name="required_keys">Required keys.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public void ClaimInternal(string reward_id, int required_keys, Func<WWW, int> callbackFunction=null)
		{
			Hashtable data = new Hashtable();
			AddAppDetails (ref data);

			data.Add ("reward_id", reward_id);
			data.Add ("required_keys", required_keys);

			// Stored so callBackUpdatePlayerInfo can pass the response on once the player is
			// refreshed.
			lm = callbackFunction;

			// The caller's callback is not passed directly; the player refresh runs first.
			Post ("/reward/claim", data, callBackUpdatePlayerInfo);
		}

		/// <summary>
		/// Claims the reward phone bill internal.
		/// </summary>
		/// <param name="reward_id">Reward identifier.</param>
		/// <param name="ph_no">Ph no.</param>
		/// <param name="callbackFunction">Callback function.</param>
		private void ClaimRewardPhoneBillInternal (string reward_id, string ph_no,Func<WWW, int> callbackFunction=null)
		{
			Hashtable data = new Hashtable ();
			AddAppDetails (ref data);

			data.Add ("reward_id", reward_id);
			data.Add ("ph_no", ph_no);

			// Stored so callBackUpdatePlayerInfo can pass the response on after the refresh.
			lm = callbackFunction;

			Post ("/reward/ph_bill/claim", data, callBackUpdatePlayerInfo);
		}
		#endregion
	}
}
