/*
 * Holds one round's result as parsed from server JSON and fetches the player's rounds page by
 * page. The JSON constructor tags the object as a game event and hands the data to SetData.
 * SetData lets the base parse first, then fills both players and every win amount, and calls
 * CastData last. GetGameEvents sends the paged request from a bare instance whose own fields stay
 * unset.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using System;

namespace AldaRex
{
	/// <summary>
	/// One finished round of the player against a dealer: both players and what each side won in
	/// credits and gems.
	/// </summary>
	public class PR_GameEvent : BaseEnhancedScrollerData
	{
		// Instance variables
		/// <summary>
		/// The player of the round; named myPlayer because the base's player field is cleared by
		/// CastData.
		/// </summary>
		public PR_Player myPlayer = new PR_Player();
		public PR_Player dealer = new PR_Player();
		public string type = string.Empty;
		public int amount_won = 0;
		public int gems_amount_won = 0;
		public int player_credits_won = 0;
		public int player_gems_won = 0;
		public int dealer_credits_won = 0;
		public int dealer_gems_won = 0;

		// -----------------------------------------------------
		// Constructors
		// -----------------------------------------------------
		public PR_GameEvent()
		{
		}

		public PR_GameEvent(JObject data)
		{
			// The tag is set before SetData, so it is already in place while the data is parsed.
			this.socialType = SocialType.GameEvent;
			SetData(data);
		}

		// -----------------------------------------------------
		// Methods
		// -----------------------------------------------------
		override public void SetData(JObject data)
		{
			base.SetData(data);

			// Both players are built anew from their nested objects, so calling SetData a second
			// time replaces them rather than merging into the old ones.
			myPlayer = new PR_Player(PR_Utility.ParseHashtable(data, "player"));
			dealer = new PR_Player(PR_Utility.ParseHashtable(data, "dealer"));
			type = PR_Utility.ParseString(data, "type", false);
			// The round totals and the per-side amounts come from separate keys; none of them is
			// worked out from another here.
			amount_won = PR_Utility.ParseInt(data, "amount_won");
			gems_amount_won = PR_Utility.ParseInt(data, "gems_amount_won");
			player_credits_won = PR_Utility.ParseInt(data, "player_credits_won");
			player_gems_won = PR_Utility.ParseInt(data, "player_gems_won");
			dealer_credits_won = PR_Utility.ParseInt(data, "dealer_credits_won");
			dealer_gems_won = PR_Utility.ParseInt(data, "dealer_gems_won");

			// CastData runs only after every field of this class has been filled.
			CastData();
		}

		// -----------------------------------------------------
		// Static Methods
		// -----------------------------------------------------
		public static void GetGameEvents(int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
		{
			PR_GameEvent gameEvent = new PR_GameEvent();
			gameEvent.GetGameEventsInternal(page_index, count_per_page, callbackFunction);
		}

		// -----------------------------------------------------
		// Instance Methods
		// -----------------------------------------------------
		public void GetGameEventsInternal(int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			// App details go in first; page_index and count_per_page are sent exactly as given,
			// with no range check.
			AddAppDetails(ref hashtable);
			hashtable.Add("page_index", page_index);
			hashtable.Add("count_per_page", count_per_page);

			Get("/player/game_events", hashtable, callbackFunction);
		}
	}
}
