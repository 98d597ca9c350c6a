/*
 * Models a clan for scroller lists and wraps the clan server calls: create, update, destroy, join,
 * respond, leave, kick, donate, distribute, messages and several listings. Each static method
 * creates a fresh PR_Clan, so the two middleware fields belong to that one request. Calls that
 * change the player post to callBackPlayerInfoUpdated, which reloads the profile and fires a
 * refresh event. Clan-only changes post to callBackClanInfoUpdated, which logs the reply, and both
 * handlers then forward the reply to the stored middleware. Join, respond and clan-message posts
 * give the caller's callback to Post as is.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace AldaRex
{
	public class PR_Clan : BaseEnhancedScrollerData
	{
		// Instance variables
		public string name;
		public string description;
		public string logo_type;
		public string owner_player_id;
		public string owner_name;
		public string owner_email;
		public int fees = 0;
		public int credits = 0;
		public int gems = 0;
		/// <summary>
		/// members and donators stay null until SetData runs, so code that reads them on a fresh
		/// PR_Clan must allow for that.
		/// </summary>
		public JArray members;
		public JArray donators;
		public bool active = false;

		// Middleware callback
		private Func<WWW, int> callbackMiddlewareClan;
		/// <summary>
		/// Only callBackPlayerInfoUpdated forwards the reply to this field, and it does so after
		/// any profile reload.
		/// </summary>
		private Func<WWW, int> callbackMiddlewarePlayer;

		// -----------------------------------------------------
		// Constructors
		// -----------------------------------------------------
		public PR_Clan()
		{
		}

		/// <summary>
		/// Only this constructor tags the item SocialType.Clan, and it does so before parsing.
		/// </summary>
		public PR_Clan(JObject data)
		{
			this.socialType = SocialType.Clan;
			SetData(data);
		}

		// -----------------------------------------------------
		// Methods
		// -----------------------------------------------------
		override public void SetData(JObject data)
		{
			base.SetData(data);

			name = PR_Utility.ParseString(data, "name", false);
			description = PR_Utility.ParseString(data, "description", false);
			logo_type = PR_Utility.ParseString(data, "logo_type", false);
			owner_player_id = PR_Utility.ParseString(data, "owner_player_id", false);
			owner_name = PR_Utility.ParseString(data, "owner_name", false);
			owner_email = PR_Utility.ParseString(data, "owner_email", false);
			fees = PR_Utility.ParseInt(data, "fees");
			credits = PR_Utility.ParseInt(data, "credits");
			gems = PR_Utility.ParseInt(data, "gems");
			members = PR_Utility.ParseArray(data, "members", 0);
			donators = PR_Utility.ParseArray(data, "donators", 0);
			active = PR_Utility.ParseBool(data, "active");
			
			// CastData runs once every clan field has been read.
			CastData();
		}

		/// <summary>
		/// Builds a new PR_Clan from the profile's stored clan JSON on every read, so edits to the
		/// returned object are not kept. Returns null when that string is null or empty.
		/// </summary>
		public static PR_Clan Clan
		{
			get
			{
				if (!string.IsNullOrEmpty(PR_Profile.Clan))
				{
					return new PR_Clan(PR_Profile.Clan.toJObject());
				}
				
				return null;
			}
		}

		/// <summary>
		/// Returns false when the player has no clan; otherwise it compares the clan's
		/// owner_player_id with PR_Player.Player.my_id. It reads Clan twice, and each read builds a
		/// new PR_Clan.
		/// </summary>
		public static bool IsPlayerTheOwner
		{
			get
			{
				if (PR_Clan.Clan != null)
				{
					return PR_Clan.Clan.owner_player_id == PR_Player.Player.my_id;
				}
				else
				{
					return false;
				}
			}
		}

		// -----------------------------------------------------
		// Static Methods
		// -----------------------------------------------------
		public static void CreateNewClan(string name, string description, string logo_type, int fees, bool is_credits, System.Func<WWW, int> callbackFunction = null)
		{
			// Every static entry point follows this pattern. Each call gets a fresh instance, so
			// another request cannot overwrite the callbacks that the Internal method stores.
			PR_Clan clan = new PR_Clan();
			clan.CreateNewClanInternal(name, description, logo_type, fees, is_credits, callbackFunction);
		}

		public static void UpdateClan(string new_name, string new_logo_type, int fees, bool is_credits, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Clan clan = new PR_Clan();
			clan.UpdateClanInternal(new_name, new_logo_type, fees, is_credits, callbackFunction);
		}

		public static void DestroyClan(System.Func<WWW, int> callbackFunction = null)
		{
			PR_Clan clan = new PR_Clan();
			clan.DestroyClanInternal(callbackFunction);
		}

		public static void JoinClan(string clan_id, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Clan clan = new PR_Clan();
			clan.JoinClanInternal(clan_id, callbackFunction);
		}

		public static void RespondClanRequest(string sender_player_id, bool respond_status, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Clan clan = new PR_Clan();
			clan.RespondClanRequestInternal(sender_player_id, respond_status, callbackFunction);
		}

		public static void LeaveClan(System.Func<WWW, int> callbackFunction = null)
		{
			PR_Clan clan = new PR_Clan();
			clan.LeaveClanInternal(callbackFunction);
		}

		public static void KickoutFromClan(string player_id_to_kick, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Clan clan = new PR_Clan();
			clan.KickoutFromClanInternal(player_id_to_kick, callbackFunction);
		}

		public static void DonateToClan(int credits, int gems, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Clan clan = new PR_Clan();
			clan.DonateToClanInternal(credits, gems, callbackFunction);
		}

		public static void DistributeToClanMembers(System.Func<WWW, int> callbackFunction = null)
		{
			PR_Clan clan = new PR_Clan();
			clan.DistributeToClanMembersInternal(callbackFunction);
		}

		public static void CreateNewClanMessage(string message, string sticker_id = "", string sticker_url = "", System.Func<WWW, int> callbackFunction = null)
		{
			PR_Clan clan = new PR_Clan();
			clan.CreateNewClanMessageInternal(message, sticker_id, sticker_url, callbackFunction);
		}

		public static void GetClanRequests(System.Func<WWW, int> callbackFunction = null)
		{
			PR_Clan clan = new PR_Clan();
			clan.GetClanRequestsInternal(callbackFunction);
		}

		public static void GetAllClans(int page_index, int count_per_page, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Clan clan = new PR_Clan();
			clan.GetAllClansInternal(page_index, count_per_page, callbackFunction);
		}

		public static void FindClans(string name, int page_index, int count_per_page, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Clan clan = new PR_Clan();
			clan.FindClansInternal(name, page_index, count_per_page, callbackFunction);
		}

		public static void GetClanMembers(System.Func<WWW, int> callbackFunction = null)
		{
			PR_Clan clan = new PR_Clan();
			clan.GetClanMembersInternal(callbackFunction);
		}

		public static void GetClanInfo(System.Func<WWW, int> callbackFunction = null)
		{
			PR_Clan clan = new PR_Clan();
			clan.GetClanInfoInternal(callbackFunction);
		}

		public static void GetClanMessages(System.Func<WWW, int> callbackFunction = null)
		{
			PR_Clan clan = new PR_Clan();
			clan.GetClanMessagesInternal(callbackFunction);
		}

		// -----------------------------------------------------
		// Instance Method
		// -----------------------------------------------------
		public void CreateNewClanInternal(string name, string description, string logo_type, int fees, bool is_credits, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			hashtable.Add("name", name);
			hashtable.Add("description", description);
			hashtable.Add("logo_type", logo_type);
			hashtable.Add("fees", fees);
			// The flag is sent as the literal string true or false rather than a boxed bool.
			// UpdateClanInternal and RespondClanRequestInternal do the same.
			if (is_credits)
				hashtable.Add("is_credits", "true");
			else
				hashtable.Add("is_credits", "false");

			// The reply goes through callBackPlayerInfoUpdated, which reloads the profile before
			// it calls this stored callback.
			this.callbackMiddlewarePlayer = callbackFunction;
			
			// This POST uses the same path as the GetAllClansInternal listing, which uses GET.
			Post("/player/clans", hashtable, callBackPlayerInfoUpdated);
		}
		
		public void UpdateClanInternal(string new_name, string new_logo_type, int fees, bool is_credits, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			hashtable.Add("new_name", new_name);
			hashtable.Add("new_logo_type", new_logo_type);
			hashtable.Add("fees", fees);
			if (is_credits)
				hashtable.Add("is_credits", "true");
			else
				hashtable.Add("is_credits", "false");
			
			// callBackClanInfoUpdated logs the reply and then hands it to this callback.
			this.callbackMiddlewareClan = callbackFunction;
			
			Post("/player/clan/update", hashtable, callBackClanInfoUpdated);
		}

		public void DestroyClanInternal(System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);

			// callBackPlayerInfoUpdated calls both middleware slots, so a callback kept in the
			// clan slot still runs after the profile reload.
			this.callbackMiddlewareClan = callbackFunction;
			
			Post("/player/clan/destroy", hashtable, callBackPlayerInfoUpdated);
		}

		public void JoinClanInternal(string clan_id, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			hashtable.Add("clan_id", clan_id);
			
			// The caller's callback goes straight to Post, so this method triggers no profile
			// reload and no refresh event.
			Post("/player/clan/join", hashtable, callbackFunction);
		}

		public void RespondClanRequestInternal(string sender_player_id, bool respond_status, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			hashtable.Add("sender_player_id", sender_player_id);
			if (respond_status)
				hashtable.Add("respond_status", "true");
			else
				hashtable.Add("respond_status", "false");

			// As with joining, the reply reaches the caller unprocessed.
			Post("/player/clan/respond_request", hashtable, callbackFunction);
		}

		public void LeaveClanInternal(System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);

			// The reply reloads the profile before this callback runs.
			this.callbackMiddlewarePlayer = callbackFunction;
			
			Post("/player/clan/leave", hashtable, callBackPlayerInfoUpdated);
		}

		public void KickoutFromClanInternal(string player_id_to_kick, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			hashtable.Add("player_id_to_kick", player_id_to_kick);

			// The reply is routed to the clan handler, which logs it before it calls this
			// callback.
			this.callbackMiddlewareClan = callbackFunction;
			
			Post("/player/clan/kickout", hashtable, callBackClanInfoUpdated);
		}

		public void DonateToClanInternal(int credits, int gems, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			hashtable.Add("credits", credits);
			hashtable.Add("gems", gems);

			// The reply is routed through callBackPlayerInfoUpdated, so the player's profile is
			// reloaded from it.
			this.callbackMiddlewarePlayer = callbackFunction;
			
			Post("/player/clan/donate", hashtable, callBackPlayerInfoUpdated);
		}

		public void DistributeToClanMembersInternal(System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			
			// As in DestroyClanInternal, callBackPlayerInfoUpdated reads the clan slot as well.
			this.callbackMiddlewareClan = callbackFunction;
			
			Post("/player/clan/distribute", hashtable, callBackPlayerInfoUpdated);
		}

		public void CreateNewClanMessageInternal(string message, string sticker_id = "", string sticker_url = "", System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			
			AddAppDetails(ref hashtable);
			hashtable.Add("message", message);
			hashtable.Add("sticker_id", sticker_id);
			hashtable.Add("sticker_url", sticker_url);

			Post("/player/clan/messages", hashtable, callbackFunction);
		}

		public void GetClanRequestsInternal(System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			
			// A null callback falls back to the inherited callBackDefault. The listing methods
			// below follow the same rule, with the test written the other way round.
			if (callbackFunction != null)
			{
				Get("/player/clan/requests", hashtable, callbackFunction);
			}
			else
			{
				Get("/player/clan/requests", hashtable, callBackDefault);
			}
		}

		public void GetAllClansInternal(int page_index, int count_per_page, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			hashtable.Add("page_index", page_index);
			hashtable.Add("count_per_page", count_per_page);
			
			if (callbackFunction == null)
			{
				Get("/player/clans", hashtable, callBackDefault);
			}
			else
			{
				Get("/player/clans", hashtable, callbackFunction);
			}
		}

		/// <summary>
		/// name is the search text, and the rest mirrors GetAllClansInternal.
		/// </summary>
		public void FindClansInternal(string name, int page_index, int count_per_page, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			hashtable.Add("name", name);
			hashtable.Add("page_index", page_index);
			hashtable.Add("count_per_page", count_per_page);
			
			if (callbackFunction == null)
			{
				Get("/player/clan/find", hashtable, callBackDefault);
			}
			else
			{
				Get("/player/clan/find", hashtable, callbackFunction);
			}
		}

		public void GetClanMembersInternal(System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			
			if (callbackFunction == null)
			{
				Get("/player/clan/members", hashtable, callBackDefault);
			}
			else
			{
				Get("/player/clan/members", hashtable, callbackFunction);
			}
		}

		public void GetClanInfoInternal(System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			
			if (callbackFunction == null)
			{
				Get("/player/clan/info", hashtable, callBackDefault);
			}
			else
			{
				Get("/player/clan/info", hashtable, callbackFunction);
			}
		}

		public void GetClanMessagesInternal(System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			
			if (callbackFunction == null)
			{
				Get("/player/clan/messages", hashtable, callBackDefault);
			}
			else
			{
				Get("/player/clan/messages", hashtable, callbackFunction);
			}
		}

		// -----------------------------------------------------
		// Protected Methods
		// -----------------------------------------------------
		protected int callBackClanInfoUpdated(WWW www)
		{
			if (string.IsNullOrEmpty(www.error))
			{
				if (PR_Config.bReleaseVersion == false)
					Debug.Log(www.text);
			}
			else
			{
				if (PR_Config.bReleaseVersion == false)
					Debug.Log(www.error);
			}
			
			if (callbackMiddlewareClan != null)
			{
				callbackMiddlewareClan(www);
			}
			
			// Always returns 0, and the middleware's return value is discarded.
			return 0;
		}

		protected int callBackPlayerInfoUpdated(WWW www)
		{
			if (string.IsNullOrEmpty(www.error))
			{
				BusyIndicatorBox.instance.Hide();

				int status;
				// LoadData returns the parsed body and sets status, and only 200 counts as
				// success.
				Hashtable hashtable = LoadData(www.text, out status);
				
				if (status == 200)
				{
					// The whole parsed body replaces the stored player JSON, and then
					// GlobalVariables.Player is reassigned from PR_Player.Player.
					PR_Profile.Player = hashtable.toJson();
					GlobalVariables.Player = PR_Player.Player;
					
					// A banned player sees a message box with no buttons and is logged out. The
					// refresh event fires with true in both branches.
					if (GlobalVariables.Player.is_banned)
					{
						UI_MessageBox.instance.Show(null,
						                            "ID_Warning", 
						                            "ID_BannedMessage", 
						                            MessageBoxType.NO_BUTTONS, -1, true);
						// Logout gets a null callback, and the refresh event fires right after it.
						PR_User.Logout(null);
						
						PR_Events.FirePlayerRefreshEvent(true);
					}
					else
					{
						PR_Events.FirePlayerRefreshEvent(true);
					}
				}
				else
				{
					// Any status other than 200 shows the raw response text in an OK message box.
					UI_MessageBox.instance.Show(null,
					                            "Error",
					                            www.text,
					                            MessageBoxType.OK, -1, false);
				}
			}
			
			// The player slot is called first and the clan slot second. Each Internal method here
			// fills only one of the two slots.
			if (callbackMiddlewarePlayer != null)
			{
				callbackMiddlewarePlayer(www);
			}
			
			if (callbackMiddlewareClan != null)
			{
				callbackMiddlewareClan(www);
			}
			
			// Returns 0 whatever the middlewares return.
			return 0;
		}
	}
}
