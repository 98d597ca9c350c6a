/*
 * Holds one clan request as a scroller item, read from JSON through SetData. SetData parses the
 * base fields, then the sender, receiver, clan and reply fields, and then calls CastData.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace AldaRex
{
	public class PR_ClanRequest : BaseEnhancedScrollerData
	{
		// Instance variables
		public string receiver_player_id = string.Empty;
		public string sender_name = string.Empty;
		public string sender_player_id = string.Empty;
		public string sender_fb_id = string.Empty;
		public string clan_id = string.Empty;
		/// <summary>
		/// replied and respond_status both start false, and SetData overwrites them with the
		/// results of ParseBool.
		/// </summary>
		public bool replied = false;
		public bool respond_status = false;

		private Func<WWW, int> callbackMiddleware;

		// -----------------------------------------------------
		// Constructors
		// -----------------------------------------------------
		public PR_ClanRequest()
		{
		}

		/// <summary>
		/// Only this constructor tags the item SocialType.ClanRequest; the empty constructor leaves
		/// socialType to the base.
		/// </summary>
		public PR_ClanRequest(JObject data)
		{
			this.socialType = SocialType.ClanRequest;
			SetData(data);
		}

		// -----------------------------------------------------
		// Methods
		// -----------------------------------------------------
		override public void SetData(JObject data)
		{
			base.SetData(data);

			receiver_player_id = PR_Utility.ParseString(data, "receiver_player_id", false);
			sender_name = PR_Utility.ParseString(data, "sender_name", false);
			sender_player_id = PR_Utility.ParseString(data, "sender_player_id", false);
			sender_fb_id = PR_Utility.ParseString(data, "sender_fb_id", false);
			clan_id = PR_Utility.ParseString(data, "clan_id", false);
			replied = PR_Utility.ParseBool(data, "replied");
			respond_status = PR_Utility.ParseBool(data, "respond_status");

			CastData();
		}
	}
}
