/*
 * Models one public chat message as a scroller data item and sends or pages through room messages
 * on the server. Each static entry point builds a fresh instance and calls its Internal method.
 * That method fills a Hashtable with AddAppDetails and the room fields and hands it to the
 * inherited Get or Post. Incoming JSON goes through SetData, which lets the base parse its part
 * first, then reads each field, then calls CastData. deepCopy moves the text fields between
 * instances that already exist.
 */
using UnityEngine;
using System.Collections;
using System;     
using Newtonsoft.Json;     
using Newtonsoft.Json.Linq;

namespace AldaRex
{
	public class PR_ChatMessage: BaseEnhancedScrollerData
	{
		// Instance variables
		public string user_id = string.Empty;
		public string player_id = string.Empty;
		public string player_id_to = string.Empty;
		public string player_name = string.Empty;
		public string fb_id = string.Empty;
		public string country_code = string.Empty;
		public string game = string.Empty;
		public string type = string.Empty;	
		public string room_name = string.Empty;	
		public string message = string.Empty;
		public string sticker_id = string.Empty;
		public string sticker_url = string.Empty;
		public string badge_url = string.Empty;
		public float value = 0f;
		public int id = 0;

		// Variables used for the Enhanced Scroller
		new public Type CachedType { get; private set; } // We need to cache our CachedType. It must be new because we inherit from another class that already has CachedType.
		public bool HasPendingVisualSizeChange {
			get;
			set;
		}

		/// <summary>
		/// CreateInternal sets this from the caller's callback before the POST starts.
		/// </summary>
		private Func<WWW, int> callbackMiddleware;

		// -----------------------------------------------------
		// Constructors
		// -----------------------------------------------------
		public  PR_ChatMessage(string type, string room_name)
		{
			CachedType = this.GetType();
			this.type = type;
			this.room_name = room_name;
		}

		public PR_ChatMessage()
		{
			CachedType = this.GetType();
		}

		/// <summary>
		/// Only this constructor sets socialType, and it does so before SetData, so instances built
		/// by the other two constructors keep whatever the base gives.
		/// </summary>
		public PR_ChatMessage(JObject data)
		{
			CachedType = this.GetType();

			this.socialType = SocialType.ChatMessage;
			SetData(data);
		}

		// -----------------------------------------------------
		// Methods
		// -----------------------------------------------------
		public bool isMine()
		{
			// A message counts as the local player's when my_id matches either player_id or
			// user_id, so a message carrying only one of the two ids still matches.
			return GlobalVariables.Player.my_id == player_id || GlobalVariables.Player.my_id == user_id; 
		}

		/// <summary>
		/// Copies the string fields and the created_at and updated_at timestamps into a target that
		/// already exists. The target keeps its own value, id, CachedType and
		/// HasPendingVisualSizeChange.
		/// </summary>
		public void deepCopy(ref PR_ChatMessage newChatMessage)
		{
			newChatMessage.user_id = user_id;
			newChatMessage.player_id = player_id;
			newChatMessage.player_id_to = player_id_to;
			newChatMessage.player_name = player_name;
			newChatMessage.fb_id = fb_id;
			newChatMessage.country_code = country_code;
			newChatMessage.game = game;
			newChatMessage.type = type;	
			newChatMessage.room_name = room_name;	
			newChatMessage.message = message;
			newChatMessage.sticker_id = sticker_id;
			newChatMessage.sticker_url = sticker_url;
			newChatMessage.badge_url = badge_url;
			newChatMessage.created_at = created_at;
			newChatMessage.updated_at = updated_at;
		}

		override public void SetData(JObject data)
		{
			// The base fields are parsed first, and CastData runs last, after both the base fields
			// and these fields are set.
			base.SetData(data);

			user_id = PR_Utility.ParseString(data, "user_id", false);
			player_id = PR_Utility.ParseString(data, "player_id", false);
			player_id_to = PR_Utility.ParseString(data, "player_id_to", false);
			player_name = PR_Utility.ParseString(data, "player_name", false);
			fb_id = PR_Utility.ParseString(data, "fb_id", false);
			country_code = PR_Utility.ParseString(data, "country_code", false);
			game = PR_Utility.ParseString(data, "game", false);
			type = PR_Utility.ParseString(data, "type", false);
			room_name = PR_Utility.ParseString(data, "room_name", false);
			message = PR_Utility.ParseString(data,"message", false);
			sticker_id = PR_Utility.ParseString(data,"sticker_id", false);
			sticker_url = PR_Utility.ParseString(data,"sticker_url", false);
			badge_url = PR_Utility.ParseString(data,"badge_url", false);

			CastData();
		}

		// -----------------------------------------------------
		// Static Methods
		// -----------------------------------------------------
		public static void Create(string country_code, string type, string room_name, string message, string sticker_id = "", string sticker_url = "", System.Func<WWW, int> callbackFunction = null)
		{
			// Each send runs on a throwaway instance, so the callbackMiddleware that
			// CreateInternal writes is never shared between sends.
			PR_ChatMessage sendMsg = new PR_ChatMessage();
			sendMsg.CreateInternal(country_code, type, room_name, message, sticker_id, sticker_url, callbackFunction);
		}
		
		/// <summary>
		/// Pages through room history. page_index and count_per_page go to the server as given, and
		/// the reply goes to callbackFunction directly.
		/// </summary>
		public static void GetChatHistroy(string country_code, string type, string room_name, int page_index, int count_per_page, System.Func<WWW, int> callbackFunction = null)
		{
			PR_ChatMessage history = new PR_ChatMessage();
			history.LoadHistoryInternal(country_code, type, room_name, page_index, count_per_page, callbackFunction);
		}

		//--------------------------------------------------
		// Instance Method
		//--------------------------------------------------
		public void CreateInternal(string country_code, string type, string room_name, string message, string sticker_id = "", string sticker_url = "", System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			
			AddAppDetails(ref hashtable);
			hashtable.Add("country_code", country_code);
			// game comes from PR_Config.instance.ChatPublicID, not from an argument, so every send
			// uses the configured chat id.
			hashtable.Add("game", PR_Config.instance.ChatPublicID);
			hashtable.Add("type", type);			
			hashtable.Add("room_name", room_name);			
			hashtable.Add("sticker_id", sticker_id);
			hashtable.Add("sticker_url", sticker_url);
			hashtable.Add("message", message);

			callbackMiddleware = callbackFunction;
		
			Post("/chat/messages", hashtable, callBackDefault);
		}
		
		public void LoadHistoryInternal(string country_code, string type, string room_name, int page_index, int count_per_page, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();

			AddAppDetails(ref hashtable);
			hashtable.Add("country_code", country_code);
			hashtable.Add("game", PR_Config.instance.ChatPublicID);
			hashtable.Add("type", type);			
			hashtable.Add("room_name", room_name);			
			hashtable.Add("page_index", page_index);
			hashtable.Add("count_per_page", count_per_page);

			// Unlike CreateInternal, this passes the caller's callback straight to Get, with no
			// default handler put in its place.
			Get("/chat/messages", hashtable, callbackFunction);
		}
	}
}
