/*
 * Models one private chat message between two players and wraps three private-chat server calls:
 * send a message, fetch a page of a conversation, and list recent chat partners. Each static
 * method creates a fresh instance and calls the matching Internal method. That method builds a
 * Hashtable from AddAppDetails and the arguments and passes it to the inherited Get or Post. JSON
 * input goes through SetData, which parses the base first, then these fields, then calls CastData.
 * Unlike PR_ChatMessage, no constructor here sets CachedType.
 */
using UnityEngine;
using System.Collections;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AldaRex
{
	public class PR_ChatPrivateMessage: BaseEnhancedScrollerData
	{
		// Instance variables
		public string user_id = string.Empty;
		public string player_id = string.Empty;
		public string player_name = string.Empty;
		public string player_id_to = string.Empty;
		public string message = string.Empty;
		public string sticker_id = string.Empty;
		public string sticker_url = string.Empty;

		private Func<WWW, int> callbackMiddleware;

		// -----------------------------------------------------
		// Constructors
		// -----------------------------------------------------
		public PR_ChatPrivateMessage()
		{
		}

		/// <summary>
		/// Only this constructor sets the SocialType.ChatMessage tag, the same tag PR_ChatMessage
		/// uses, and it does so before parsing.
		/// </summary>
		public PR_ChatPrivateMessage(JObject data)
		{
			this.socialType = SocialType.ChatMessage;
			SetData(data);
		}

		// -----------------------------------------------------
		// Methods
		// -----------------------------------------------------
		override public void SetData(JObject data)
		{
			// As in PR_ChatMessage.SetData, the base fields are parsed first and CastData runs
			// last.
			base.SetData(data);

			user_id = PR_Utility.ParseString(data, "user_id", false);
			player_id = PR_Utility.ParseString(data, "player_id", false);
			player_name = PR_Utility.ParseString(data, "player_name", false);
			player_id_to = PR_Utility.ParseString(data, "player_id_to", false);
			message = PR_Utility.ParseString(data, "message", false);
			sticker_id = PR_Utility.ParseString(data, "sticker_id", false);
			sticker_url = PR_Utility.ParseString(data, "sticker_url", false);

			CastData();
		}

		// -----------------------------------------------------
		// Static Methods
		// -----------------------------------------------------

		public static void Create(string player_id_to, string message, string sticker_id = "", string sticker_url = "", System.Func<WWW, int> callbackFunction = null)
		{
			PR_ChatPrivateMessage sendMsg = new PR_ChatPrivateMessage();
			sendMsg.CreateInternal(player_id_to, message, sticker_id, sticker_url, callbackFunction);
		}

		/// <summary>
		/// Fetches one page of the conversation with player_id_to. page_index and count_per_page go
		/// to the server unchanged.
		/// </summary>
		public static void GetMessages(string player_id_to, int page_index, int count_per_page, System.Func<WWW, int> callbackFunction = null)
		{
			PR_ChatPrivateMessage getMsg = new PR_ChatPrivateMessage();
			getMsg.GetMessagesInternal(player_id_to, page_index, count_per_page, callbackFunction);
		}

		/// <summary>
		/// Takes no player id; the request carries only the app details and the paging values.
		/// </summary>
		public static void GetLastPlayers( int page_index, int count_per_page, System.Func<WWW, int> callbackFunction = null)
		{
			PR_ChatPrivateMessage getMsg = new PR_ChatPrivateMessage();
			getMsg.GetLastPlayersInternal( page_index, count_per_page, callbackFunction);
		}

		//--------------------------------------------------
		// Instance Method
		//--------------------------------------------------
		public void CreateInternal(string player_id_to, string message, string sticker_id = "", string sticker_url = "", System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			
			AddAppDetails(ref hashtable);
			hashtable.Add("player_id_to", player_id_to);
			hashtable.Add("message", message);
			hashtable.Add("sticker_id", sticker_id);
			hashtable.Add("sticker_url", sticker_url);

			// The POST runs callBackDefault, then the caller's callback, if any.
			callbackMiddleware = callbackFunction;
		
			Post("/chat/private_messages", hashtable, (WWW www) => {
				int result = callBackDefault(www);
				// callBackDefault runs in both cases. The lambda returns the caller's result when
				// a callback was passed, and callBackDefault's result otherwise.
				return callbackFunction != null ? callbackFunction(www) : result;
			});
		}

		public void GetMessagesInternal(string player_id_to, int page_index, int count_per_page, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			
			AddAppDetails(ref hashtable);
			hashtable.Add("player_id_to", player_id_to);
			hashtable.Add("page_index", page_index);
			hashtable.Add("count_per_page", count_per_page);
			
			// The reply goes straight to the caller's callback, with no default handler put in its
			// place.
			Get("/chat/private_messages", hashtable, callbackFunction);
		}

		public void GetLastPlayersInternal(int page_index, int count_per_page, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			
			AddAppDetails(ref hashtable);
			hashtable.Add("page_index", page_index);
			hashtable.Add("count_per_page", count_per_page);
			
			// Builds the same request as GetMessagesInternal without player_id_to, and sends it to
			// the players endpoint.
			Get("/chat/private_message/players", hashtable, callbackFunction);
		}
	}
}
