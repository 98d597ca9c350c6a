/*
 * Sends player currency, subscription and custom-data changes to a game server and folds each
 * reply back into the local player profile. Each public static entry point makes a new PR_Player
 * or PR_PlayerBase and calls one Internal method. That method builds a Hashtable body, usually
 * gets JWT app info from PR_Resource, stores the caller's callback in an instance field and posts
 * through PR_Resource. Most replies go to callBackUpdateCredits or callbackUpdateKeyValueField,
 * which update PR_Profile.Player and GlobalVariables.Player on a 200 code, handle banned players,
 * show toasts on failure and then hand the raw WWW to the stored callback. Because that callback
 * lives on the instance, a fresh instance per call keeps overlapping requests from overwriting
 * each other's callback, though GlobalVariables.keyvalue_data is shared by all of them.
 */
using System;
using System.Collections;
using UnityEngine;
using Facebook.Unity;

namespace AldaRex
{
	/// <summary>
	/// Per-request state holder: each instance carries the caller's callback from the Internal
	/// method that posts a request to the response handler that runs later.
	/// </summary>
	public class PR_PlayerBase : BaseEnhancedScrollerData
	{
		/// <summary>
		/// Set by most Internal methods, and only when the caller passes a non-null callback.
		/// callBackUpdateCredits invokes it last, whatever the outcome, so on a fresh instance with
		/// no callback the handler simply skips forwarding.
		/// </summary>
		protected System.Func<WWW, int> callbackCredits;

		protected System.Func<WWW, int> callbackReport;

		/// <summary>
		/// Set only by UpdateKeyValueFieldInternal, and unconditionally, so it may be null. Read at
		/// the end of callbackUpdateKeyValueField.
		/// </summary>
		protected System.Func<WWW, int> callBackMiddleware;

		public PR_PlayerBase()
			:base()
		{
		}

		/// <summary>
		/// Every static entry point below follows the same pattern. It creates a throwaway instance
		/// and calls the matching Internal method on it, so per-call callback fields never leak
		/// between requests.
		/// </summary>
		public static void GetServerTimeStamp(System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.GetServerTimeStampInternal(callbackFunction);
		}

		public static void TestTimeStamp(System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.TestTimeStampInternal(callbackFunction);
		}

		public static void CheckRootExclusions(System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.CheckRootExclusionsInternal(callbackFunction);
		}

		/// <summary>
		/// Moves the given amount to player_id_to. The reply goes through callBackUpdateCredits, so
		/// the local profile is replaced with what the server returns.
		/// </summary>
		public static void TransferCredits(string player_id_to, long amount, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.TransferCreditsInternal(player_id_to, amount, callbackFunction);
		}

		public static void TransferGems(string player_id_to, long amount, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.TransferGemsInternal(player_id_to, amount, callbackFunction);
		}

		/// <summary>
		/// Uses PR_PlayerBase directly rather than PR_Player. AddCreditsInternal is declared in
		/// this class, so either works here.
		/// </summary>
		public static void AddCredits(long credits, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			PR_PlayerBase prplayerbase = new PR_PlayerBase();
			prplayerbase.AddCreditsInternal(credits, iapID, gameType, callbackFunction);
		}

		public static void AddGems(long gems, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			PR_PlayerBase prplayerbase = new PR_PlayerBase();
			prplayerbase.AddGemsInternal(gems, iapID, gameType, callbackFunction);
		}

		public static void AddKeys(long keys, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.AddKeysInternal(keys, iapID, gameType, callbackFunction);
		}

		public static void AddMoneyPoints(long money_points, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.AddMoneyPointsInternal(money_points, iapID, gameType, callbackFunction);
		}

		public static void AddTickets(long tickets_to_add, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.AddTicketsInternal(tickets_to_add, iapID, gameType, callbackFunction);
		}

		/// <summary>
		/// Grants credits to another player. Unlike AddCredits, the reply goes straight to the
		/// caller's callback, so the local profile is not refreshed by this call.
		/// </summary>
		public static void AddCreditsForPlayer(string player_id_to, long credits, string notification_type, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.AddCreditsForPlayerInternal(player_id_to, credits, notification_type, iapID, gameType, callbackFunction);
		}

		public static void AddGemsForPlayer(string player_id_to, long gems, string notification_type, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.AddGemsForPlayerInternal(player_id_to, gems, notification_type, iapID, gameType, callbackFunction);
		}

		public static void AddTemporaryCredits(long credits_to_add, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.AddTemporaryCreditsInternal(credits_to_add, iapID, gameType, callbackFunction);
		}

		public static void AddTemporaryGems(long gems, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.AddTemporaryGemsInternal(gems, iapID, gameType, callbackFunction);
		}

		public static void AddTemporaryCreditsForPlayer(string player_id_to, long credits, string notification_type, string iapID, string gameType, System.Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.AddTemporaryCreditsForPlayerInternal(player_id_to, credits, notification_type, iapID, gameType, callbackFunction);
		}

		public static void AddTemporaryGemsForPlayer(string player_id_to, long gems, string notification_type, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.AddTemporaryGemsForPlayerInternal(player_id_to, gems, notification_type, iapID, gameType, callbackFunction);
		}

		/// <summary>
		/// The caller gives (field, val), but the Internal method takes (val, field), so the
		/// arguments are swapped here on purpose to match that signature.
		/// </summary>
		public static void AddStringCustomDataField(string field, string val, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.AddStringCustomDataFieldInternal(val, field, callbackFunction);
		}

		/// <summary>
		/// Same argument swap as AddStringCustomDataField, because
		/// RemoveStringCustomDataFieldInternal also takes val first.
		/// </summary>
		public static void RemoveStringCustomDataField(string field, string val, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.RemoveStringCustomDataFieldInternal(val, field, callbackFunction);
		}

		public static void AddCustomDataField(string field, int amount, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.AddCustomDataFieldInternal(field, amount, callbackFunction);
		}

		public static void AddCustomDataFieldForPlayer(string player_id, string field, int amount, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.AddCustomDataFieldForPlayerInternal(player_id, field, amount, callbackFunction);
		}

		/// <summary>
		/// data is passed through as an untyped object and placed in the request body unchanged.
		/// </summary>
		public static void UpdateCustomDataField(string field, System.Object data, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.UpdateCustomDataFieldInternal(field, data, callbackFunction);
		}

		public static void AddKeyValueField(string field, int amount, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.AddKeyValueFieldInternal(field, amount, callbackFunction);
		}

		public static void AddKeyValueFieldForPlayer(string player_id, string field, int amount, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.AddKeyValueFieldForPlayerInternal(player_id, field, amount, callbackFunction);
		}

		public static void UpdateKeyValueField(string key_value_data_field, System.Object data, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.UpdateKeyValueFieldInternal(key_value_data_field, data, callbackFunction);
		}

		/// <summary>
		/// The callback here replaces the profile-refresh handler rather than being chained after
		/// it; see ExtendSubscriptionDaysInternal.
		/// </summary>
		public static void ExtendSubscriptionDays(int days, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			PR_Player prplayer = new PR_Player();
			prplayer.ExtendSubscriptionDaysInternal(days, iapID, gameType, callbackFunction);
		}

		/// <summary>
		/// Unlike the v2 methods, this merges app details into the body itself through
		/// AddAppDetails and calls the three-argument Post with no separate JWT table. The reply
		/// still goes through callBackUpdateCredits.
		/// </summary>
		protected void ExchangeToTemporaryCreditsInternal(long credits_to_exchange, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			PR_Resource.AddAppDetails(ref hashtable);
			hashtable.Add("credits_to_exchange", credits_to_exchange);
			hashtable.Add("iap_id", iapID);
			hashtable.Add("game_type", gameType);
			// Only overwrites the stored callback when one is given; a null leaves callbackCredits
			// as it was.
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/player/temporary_credits/exchange_from_credits", hashtable, new Func<WWW, int>(callBackUpdateCredits));
		}

		protected void ExchangeToTemporaryGemsInternal(long gems_to_exchange, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			PR_Resource.AddAppDetails(ref hashtable);
			hashtable.Add("gems_to_exchange", gems_to_exchange);
			hashtable.Add("iap_id", iapID);
			hashtable.Add("game_type", gameType);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/player/temporary_gems/exchange_from_gems", hashtable, new Func<WWW, int>(callBackUpdateCredits));
		}

		/// <summary>
		/// Sends only iap_id, game_type and the app details, with no amount, and refreshes the
		/// profile from the reply like the exchange methods.
		/// </summary>
		protected void RefundTemporaryCreditsInternal(string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			PR_Resource.AddAppDetails(ref hashtable);
			hashtable.Add("iap_id", iapID);
			hashtable.Add("game_type", gameType);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/player/exchange_from_temporary_credits", hashtable, new Func<WWW, int>(callBackUpdateCredits));
		}

		/// <summary>
		/// JWT variant: app info goes into its own table, passed to Post as a separate argument,
		/// while the body holds only the request fields. For example, (300, "pack1", "slots") posts
		/// {credits_to_add: 300, iap_id: "pack1", game_type: "slots"} to
		/// /v2/player/temporary_credits.
		/// </summary>
		protected void AddTemporaryCreditsInternal(long credits_to_add, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("credits_to_add", credits_to_add);
			hashtable.Add("iap_id", iapID);
			hashtable.Add("game_type", gameType);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2/player/temporary_credits", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
		}

		protected void AddTemporaryGemsInternal(long credits_to_add, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			// The value is sent under the key gems_to_add even though the parameter is named
			// credits_to_add.
			hashtable.Add("gems_to_add", credits_to_add);
			hashtable.Add("iap_id", iapID);
			hashtable.Add("game_type", gameType);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2/player/temporary_gems", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
		}

		protected void AddTemporaryCreditsForPlayerInternal(string player_id_to, long temporary_credits_to_add, string notification_type, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("player_id_to", player_id_to);
			hashtable.Add("temporary_credits_to_add", temporary_credits_to_add);
			hashtable.Add("notification_type", notification_type);
			hashtable.Add("iap_id", iapID);
			hashtable.Add("game_type", gameType);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			// The reply is posted straight to the caller's callback, bypassing
			// callBackUpdateCredits, so no profile update, ban check or toast happens for this
			// request.
			PR_Resource.Post("/v2/player_to/temporary_credits", hashtable, jwt_app_info, callbackFunction);
		}

		protected void AddTemporaryGemsForPlayerInternal(string player_id_to, long gems_to_add, string notification_type, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("player_id_to", player_id_to);
			hashtable.Add("temporary_gems_to_add", gems_to_add);
			hashtable.Add("notification_type", notification_type);
			hashtable.Add("iap_id", iapID);
			hashtable.Add("game_type", gameType);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			// As with temporary credits for another player, the caller's callback gets the raw
			// reply directly and the local profile stays untouched.
			PR_Resource.Post("/v2/player_to/temporary_gems", hashtable, jwt_app_info, callbackFunction);
		}

		private void GetServerTimeStampInternal(System.Func<WWW, int> callbackFunction = null)
		{
			long timestamp = new DateTimeOffset(DateTime.UtcNow).ToUnixTimeSeconds();
			Hashtable parameters = new Hashtable();
			parameters.Add("client_time_stamp", 1234);
			// A GET with no JWT info; the reply goes directly to the caller's callback.
			PR_Resource.Get("/test/get_server_time_stamp", parameters, callbackFunction);
		}

		/// <summary>
		/// Sends the device's current UTC time as whole seconds since the Unix epoch, computed from
		/// DateTime.UtcNow, so the value does not depend on the device's time zone.
		/// </summary>
		private void TestTimeStampInternal(System.Func<WWW, int> callbackFunction = null)
		{
			long timestamp = new DateTimeOffset(DateTime.UtcNow).ToUnixTimeSeconds();
			Hashtable parameters = new Hashtable();
			parameters.Add("client_time_stamp", timestamp);
			PR_Resource.Get("/test/get_time_stamp", parameters, callbackFunction);
		}

		/// <summary>
		/// Posts an empty body with only the JWT app info. The caller's callback receives the reply
		/// directly.
		/// </summary>
		private void CheckRootExclusionsInternal(System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			long timestamp = new DateTimeOffset(DateTime.UtcNow).ToUnixTimeSeconds();
			Hashtable hashtable = new Hashtable();
			PR_Resource.Post("/player/rooted_phone/has_excluded", hashtable, jwt_app_info, callbackFunction);
		}

		/// <summary>
		/// amount is a long in the body. The server's reply replaces the local profile through
		/// callBackUpdateCredits, so the sender's balance shown afterwards is whatever the server
		/// returns.
		/// </summary>
		private void TransferCreditsInternal(string player_id_to, long amount, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);
			Hashtable hashtable = new Hashtable();
			hashtable.Add("player_id_to", player_id_to);
			hashtable.Add("amount", amount);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2/player/transfer_credits", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
		}

		private void TransferGemsInternal(string player_id_to, long amount, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);
			Hashtable hashtable = new Hashtable();
			hashtable.Add("player_id_to", player_id_to);
			hashtable.Add("amount", amount);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2/player/transfer_gems", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
		}

		/// <summary>
		/// For example, AddCredits(500, "iap_x", "slots") ends here and posts {credits_to_add: 500,
		/// iap_id: "iap_x", game_type: "slots"} with JWT info to /v2/player/credits. The updated
		/// player comes back through callBackUpdateCredits.
		/// </summary>
		protected void AddCreditsInternal(long credits_to_add, string iap_id, string game_type, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("credits_to_add", credits_to_add);
			hashtable.Add("iap_id", iap_id);
			hashtable.Add("game_type", game_type);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2/player/credits", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
		}

		protected void AddGemsInternal(long gems_to_add, string iap_id, string game_type, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("gems_to_add", gems_to_add);
			hashtable.Add("iap_id", iap_id);
			hashtable.Add("game_type", game_type);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2/player/gems", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
		}

		/// <summary>
		/// Same shape as AddCreditsInternal; only the body key and endpoint differ. The same holds
		/// for money points and tickets below.
		/// </summary>
		protected void AddKeysInternal(long keys_to_add, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("keys_to_add", keys_to_add);
			hashtable.Add("iap_id", iapID);
			hashtable.Add("game_type", gameType);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2/player/keys", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
		}

		protected void AddMoneyPointsInternal(long money_points_to_add, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("money_points_to_add", money_points_to_add);
			hashtable.Add("iap_id", iapID);
			hashtable.Add("game_type", gameType);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2/player/money_points", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
		}

		protected void AddTicketsInternal(long tickets_to_add, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("tickets_to_add", tickets_to_add);
			hashtable.Add("iap_id", iapID);
			hashtable.Add("game_type", gameType);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2/player/tickets", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
		}

		/// <summary>
		/// Builds the same body as AddCreditsInternal plus player_id_to and notification_type. Its
		/// reply bypasses callBackUpdateCredits and goes straight to the caller.
		/// </summary>
		protected void AddCreditsForPlayerInternal(string player_id_to, long credits_to_add, string notification_type, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("player_id_to", player_id_to);
			hashtable.Add("credits_to_add", credits_to_add);
			hashtable.Add("notification_type", notification_type);
			hashtable.Add("iap_id", iapID);
			hashtable.Add("game_type", gameType);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2/player_to/credits", hashtable, jwt_app_info, callbackFunction);
		}

		protected void AddGemsForPlayerInternal(string player_id_to, long gems_to_add, string notification_type, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("player_id_to", player_id_to);
			hashtable.Add("gems_to_add", gems_to_add);
			hashtable.Add("notification_type", notification_type);
			hashtable.Add("iap_id", iapID);
			hashtable.Add("game_type", gameType);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2/player_to/gems", hashtable, jwt_app_info, callbackFunction);
		}

		/// <summary>
		/// Posts to the string increase endpoint; RemoveStringCustomDataFieldInternal sends the
		/// identical body to the remove endpoint, so only the URL decides which operation runs.
		/// </summary>
		protected void AddStringCustomDataFieldInternal(string val, string custom_data_field, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("val", val);
			hashtable.Add("custom_data_field", custom_data_field);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2.1/player/custom_data/string/increase", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
		}

		protected void RemoveStringCustomDataFieldInternal(string val, string custom_data_field, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("val", val);
			hashtable.Add("custom_data_field", custom_data_field);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2.1/player/custom_data/string/remove", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
		}

		/// <summary>
		/// amount is an int here, unlike the long currency amounts elsewhere.
		/// </summary>
		protected void AddCustomDataFieldInternal(string custom_data_field, int amount, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("amount", amount);
			hashtable.Add("custom_data_field", custom_data_field);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2.1/player/custom_data/increase", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
		}

		/// <summary>
		/// Uses the same endpoint as AddCustomDataFieldInternal; the only difference in the request
		/// is the extra player_id key in the body.
		/// </summary>
		protected void AddCustomDataFieldForPlayerInternal(string player_id, string custom_data_field, int amount, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("player_id", player_id);
			hashtable.Add("amount", amount);
			hashtable.Add("custom_data_field", custom_data_field);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2.1/player/custom_data/increase", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
		}

		/// <summary>
		/// Replaces a custom data field with objData as given. How the object is serialized is left
		/// to PR_Resource.Post.
		/// </summary>
		protected void UpdateCustomDataFieldInternal(string field, System.Object objData, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("custom_data_field", field);
			hashtable.Add("data", objData);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2.1/player/custom_data", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
		}

		/// <summary>
		/// Key-value counterpart of AddCustomDataFieldInternal: the same body shape under
		/// key_value_data_field, posted to the key_value_data endpoint.
		/// </summary>
		protected void AddKeyValueFieldInternal(string key_value_data_field, int amount, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("amount", amount);
			hashtable.Add("key_value_data_field", key_value_data_field);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2.1/player/key_value_data/increase", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
		}

		protected void AddKeyValueFieldForPlayerInternal(string player_id, string key_value_data_field, int amount, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("player_id", player_id);
			hashtable.Add("amount", amount);
			hashtable.Add("key_value_data_field", key_value_data_field);
			if (callbackFunction != null)
				this.callbackCredits = callbackFunction;

			PR_Resource.Post("/v2.1/player/key_value_data/increase", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
		}

		/// <summary>
		/// Whole-value update for a key-value field. Unlike the other methods, its reply goes to
		/// callbackUpdateKeyValueField, which can save the data offline if the request fails.
		/// </summary>
		protected void UpdateKeyValueFieldInternal(string key_value_data_field, System.Object data, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("key_value_data_field", key_value_data_field);
			hashtable.Add("data", data);

			{
				// Keeps a separate copy of the field name and data in
				// GlobalVariables.keyvalue_data, so that the failure handler has them to write to
				// the offline cache. Each call overwrites it, so it only ever holds the most
				// recent update's data.
				var valueDataTemp = new Hashtable();
				valueDataTemp.Add("key_value_data_field", key_value_data_field);
				valueDataTemp.Add("data", data);
				GlobalVariables.keyvalue_data = valueDataTemp;

				// Assigned even when callbackFunction is null, unlike the callbackCredits pattern
				// elsewhere.
				callBackMiddleware = callbackFunction;
			}

			PR_Resource.Post("/v2.1/player/key_value_data", hashtable, jwt_app_info, new Func<WWW, int>(callbackUpdateKeyValueField));
		}

		protected void ExtendSubscriptionDaysInternal(int days, string iapID, string gameType, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable jwt_app_info = new Hashtable();
			PR_Resource.AddJWTAppInfo(ref jwt_app_info);

			Hashtable hashtable = new Hashtable();
			hashtable.Add("days_to_add", days);
			hashtable.Add("iap_id", iapID);
			hashtable.Add("game_type", gameType);

			// With no callback, the reply refreshes the profile through callBackUpdateCredits.
			// With a callback, the caller receives the raw reply instead and no profile refresh
			// happens. callbackCredits is never set here, so the two paths are exclusive.
			if (callbackFunction == null)
				PR_Resource.Post("/v2/player/subscriptions", hashtable, jwt_app_info, new Func<WWW, int>(callBackUpdateCredits));
			else
				PR_Resource.Post("/v2/player/subscriptions", hashtable, jwt_app_info, callbackFunction);
		}

		protected int callBackUpdateCredits(WWW www)
		{
			if (string.IsNullOrEmpty(www.error))
			{
				// The busy indicator is hidden only on this branch; after a transport error it is
				// left as it was.
				BusyIndicatorBox.instance.Hide();
				int code = -1;
				// code starts at -1 and is filled by LoadData. Any value other than 200 falls to
				// the message branch below.
				var hashtable = PR_Resource.LoadData(www.text, out code);

				if (code == 200)
				{
					// The parsed reply replaces PR_Profile.Player, then GlobalVariables.Player is
					// reassigned from PR_Player.Player. The ban check reads that reassigned value.
					PR_Profile.Player = hashtable.toJson();
					GlobalVariables.Player = PR_Player.Player;

					// A banned player sees a button-less warning and is logged out. The refresh
					// event fires in both branches, so listeners update whether or not the player
					// was banned.
					if (GlobalVariables.Player.is_banned) {
						UI_MessageBox.instance.Show(null, "ID_Warning", "ID_BannedMessage", MessageBoxType.NO_BUTTONS, -1, true);
						PR_User.Logout(null);
						PR_Events.FirePlayerRefreshEvent(true);
					} else
						PR_Events.FirePlayerRefreshEvent(true);
				}
				else
				{
					// Prefers the message LoadMessage extracts from the body. If it returns an
					// empty string, the whole raw response text is shown instead.
					string text = PR_Resource.LoadMessage(www.text);
					if (text != string.Empty) {
						ToastBox.instance.Show(text, false);
					} else {
						ToastBox.instance.Show(www.text, false);
					}
				}
			}
			else
			{
				ToastBox.instance.Show(www.error, false);
			}
			if (callbackCredits != null)
				callbackCredits.Invoke(www);

			return 0;
		}

		/// <summary>
		/// Same success and server-error handling as callBackUpdateCredits. On a transport error,
		/// though, it also saves the pending key-value update to the offline cache before
		/// forwarding to callBackMiddleware.
		/// </summary>
		protected int callbackUpdateKeyValueField(WWW www)
		{
			// Any exception thrown while handling the reply is swallowed, so the middleware
			// callback below still runs.
			try
			{
				if (string.IsNullOrEmpty(www.error))
				{
					BusyIndicatorBox.instance.Hide();
					int code = -1;
					var hashtable = PR_Resource.LoadData(www.text, out code);

					if (code == 200)
					{
						PR_Profile.Player = hashtable.toJson();
						GlobalVariables.Player = PR_Player.Player;

						if (GlobalVariables.Player.is_banned)
						{
							UI_MessageBox.instance.Show(null, "ID_Warning", "ID_BannedMessage", MessageBoxType.NO_BUTTONS, -1, true);
							PR_User.Logout(null);
							PR_Events.FirePlayerRefreshEvent(true);
						}
						else
							PR_Events.FirePlayerRefreshEvent(true);
					}
					else
					{
						string text = PR_Resource.LoadMessage(www.text);
						if (text != string.Empty)
						{
							ToastBox.instance.Show(text, false);
						}
						else
						{
							ToastBox.instance.Show(www.text, false);
						}
					}
				}
				else
				{
					// Just to be safe, cache key-value data to offline cache
					if (PR_User.LoggedIn) {
						// Only when a user is logged in: the profile is flagged NeedSync, and the
						// last key-value update is wrapped as {cache_type: "player_key_value",
						// data: ...}.
						PlayerProfile.NeedSync = true;
						var kvTemp = new Hashtable();
						kvTemp.Add("cache_type", "player_key_value");
						kvTemp.Add("data", GlobalVariables.keyvalue_data);
						// Appended as JSON to the player-key-value-caches.data cache. The data is
						// whatever GlobalVariables.keyvalue_data holds now, which is the most
						// recent UpdateKeyValueFieldInternal call.
						PR_OfflineCacheManager.AddToOfflineCache("player-key-value-caches.data", PR_Extensions.toJson(kvTemp));
					}

					// The transport error is still shown to the user, whether or not the update
					// was cached.
					ToastBox.instance.Show(www.error, false);
				}
			}
			catch (System.Exception)
			{
				// Suppress error, just get on
			}

			// Invoked after every outcome and after any swallowed exception. It is skipped only
			// when the caller passed no callback.
			if (callBackMiddleware != null)
				callBackMiddleware.Invoke(www);

			return 0;
		}

	}
}
