using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using System;

namespace AldaRex
{
	/// <summary>
	/// A daily quest: how many times its type must be done, and the credits and gems a claim
	/// gives. Progress and claims are kept on the device by DailyQuestManager.
	/// </summary>
	public class PR_DailyQuest : BaseEnhancedScrollerData
	{
		// Instance variables
		public string slug = string.Empty;
		public string type = string.Empty;
		public JObject images = new JObject();
		public int index = 0;
		public int num_times = 0;
		public int credits = 0;
		public int gems = 0;

		// -----------------------------------------------------
		// Constructors
		// -----------------------------------------------------
		public PR_DailyQuest()
		{
		}

		public PR_DailyQuest(JObject data)
		{
			this.socialType = SocialType.DailyQuest;
			SetData(data);
		}

		// -----------------------------------------------------
		// Methods
		// -----------------------------------------------------
		override public void SetData(JObject data)
		{
			// The base reads title and description and fills localised_description.
			base.SetData(data);

			slug = PR_Utility.ParseString(data, "slug", false);
			type = PR_Utility.ParseString(data, "type", false);
			images = PR_Utility.ParseHashtable(data, "images");
			index = PR_Utility.ParseInt(data, "index");
			num_times = PR_Utility.ParseInt(data, "num_times");
			credits = PR_Utility.ParseInt(data, "credits");
			gems = PR_Utility.ParseInt(data, "gems");

			CastData();
		}

		// -----------------------------------------------------
		// Static Methods
		// -----------------------------------------------------
		public static void GetQuests(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
		{
			PR_DailyQuest quest = new PR_DailyQuest();
			quest.GetQuestsInternal(order_by, order, page_index, count_per_page, callbackFunction);
		}

		public static void Claim(string daily_quest_id, Func<WWW, int> callbackFunction = null)
		{
			PR_DailyQuest quest = new PR_DailyQuest();
			quest.ClaimInternal(daily_quest_id, callbackFunction);
		}

		// -----------------------------------------------------
		// Instance Methods
		// -----------------------------------------------------
		public void GetQuestsInternal(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			hashtable.Add("order_by", order_by);
			hashtable.Add("order", order);
			hashtable.Add("page_index", page_index);
			hashtable.Add("count_per_page", count_per_page);

			Get("/daily_quests", hashtable, callbackFunction);
		}

		/// <summary>
		/// A claim adds the quest's credits and gems, so the reply refreshes the player first, as
		/// PR_ClaimableItem.Claim does.
		/// </summary>
		public void ClaimInternal(string daily_quest_id, Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			hashtable.Add("daily_quest_id", daily_quest_id);

			lm = callbackFunction;
			Post("/daily_quest/claim", hashtable, callBackUpdatePlayerInfo);
		}
	}
}
