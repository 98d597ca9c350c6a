/*
 * Holds one player's profile, parsed from a JObject by SetData, and sends player requests to the
 * server through PR_Resource. The static ID and Player properties rebuild a PR_Player from the
 * JSON string kept in PR_Profile.Player each time they are read. Each static wrapper creates a
 * fresh instance and calls a private method that fills a Hashtable with app details and request
 * fields, then issues a Get or Post. Replies go either to the caller's callback or to a handler in
 * this class or its base, such as callBackRefresh. callBackRefresh writes the returned player into
 * PR_Profile.Player, replaces GlobalVariables.Player, fires the refresh event and then calls the
 * stored callback.
 */
namespace AldaRex
{
    using Facebook.MiniJSON;
    using global::System;
    using Newtonsoft.Json.Linq;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using UnityEngine;

    public partial class PR_Player : PR_PlayerBase
    {
        //obfuscated data
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong bank_credits;

        /// <summary>
        /// Static, so a single value is shared by every PR_Player instance rather than held per
        /// player.
        /// </summary>
        public static long transfer_amount;

        /// <summary>
        /// String fields start as empty strings rather than null, and SetData replaces each one
        /// with the ParseString result for its key.
        /// </summary>
        public string user_id = string.Empty;
        public string fb_id = string.Empty;
        public string player_id_from = string.Empty;
        public string player_name_from = string.Empty;
        public string name = string.Empty;
        public string email = string.Empty;
        public string country_code = string.Empty;
        public string role = string.Empty;
        public string clan_id = string.Empty;

        public string referral_code = string.Empty;
        public string referee_code = string.Empty;
        public string tournament_id = string.Empty;
        public string clan_war_id = string.Empty;

        public string status_message = string.Empty;
        public string banned_reason = string.Empty;

        public string avater_id = string.Empty;
        public string avater_content_url = string.Empty;
        public string bank_password = string.Empty;

        /// <summary>
        /// Counter and currency fields are ObscuredLong values; SetData assigns them from ParseInt
        /// results through the type's implicit conversion.
        /// </summary>
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong credits = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong temporary_credits = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong keys = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong gems = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong temporary_gems = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong bank_gems = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong points = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong money_points = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong tickets = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong win = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong lost = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong rewards = 0;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredLong energy = 0;
        /// <summary>
        /// The initial value of 1 lasts only until SetData replaces it with the "version" entry
        /// read from the avater object.
        /// </summary>
        public int avater_version = 1;

        public int level_index;

        public bool vip;
        /// <summary>
        /// isVIP compares this value against the current UTC time.
        /// </summary>
        public DateTime vip_expiry_date;

        /// <summary>
        /// When the incoming data has no last_bonus_date, SetData sets this to two days before the
        /// current UTC time.
        /// </summary>
        public DateTime last_bonus_date;
        public bool is_banned;

        /// <summary>
        /// The lists start empty, and SetData replaces each one with a new list converted from the
        /// matching array in the data.
        /// </summary>
        public List<string> items = new List<string>();
        public List<string> avater_ids = new List<string>();
        public List<string> sellable_item_ids = new List<string>();
        public List<string> sticker_group_ids = new List<string>();

        /// <summary>
        /// The JObject fields are replaced by SetData; cover is read from inside fb_profile rather
        /// than from the top level, and avater also supplies avater_content_url and avater_version.
        /// </summary>
        public JObject images = new JObject();
        public JObject fb_profile = new JObject();
        public JObject cover = new JObject();
        public JObject custom_data = new JObject();
        public JObject key_value_data = new JObject();
        public JObject clan_info = new JObject();
        public JObject referee_player = new JObject();
        public JObject referee_shop = new JObject();
        public JObject avater = new JObject();

        /// <summary>
        /// Leaves every field at its initializer, sets no socialType and parses nothing; the static
        /// wrappers below use this form only to reach the instance request methods.
        /// </summary>
        public PR_Player()
        {
        }

        /// <summary>
        /// data must not be null, because SetData indexes it directly when it reads
        /// last_bonus_date.
        /// </summary>
        public PR_Player(JObject data)
        {
            socialType = SocialType.Player;
            SetData(data);
        }

        /// <summary>
        /// Parses the whole stored profile only to read my_id from it, and returns an empty string
        /// when no profile JSON is stored.
        /// </summary>
        public static string ID
        {
            get
            {
                if (!string.IsNullOrEmpty(PR_Profile.Player))
                {
                    PR_Player player = new PR_Player(PR_Extensions.toJObject(PR_Profile.Player));
                    return player.my_id;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Each read returns a new object parsed from PR_Profile.Player, or null when nothing is
        /// stored. Changes made to the returned object are not written back; the callbacks below
        /// save data by assigning PR_Profile.Player instead.
        /// </summary>
        public static PR_Player Player
        {
            get
            {
                if (!string.IsNullOrEmpty(PR_Profile.Player))
                {
                    return new PR_Player(PR_Extensions.toJObject(PR_Profile.Player));
                }

                return null;
            }
        }

        /// <summary>
        /// Counts a player as VIP only while at least two hours remain before expiry. With expiry 3
        /// hours away, TotalHours is 3 and the result is true; with 90 minutes left it is 1.5 and
        /// false; a past expiry gives a negative value and false.
        /// </summary>
        public bool isVIP()
        {
            if ((this.vip_expiry_date - System.DateTime.UtcNow).TotalHours < 2)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks GlobalVariables.Player, not this instance, so the answer is the same whichever
        /// PR_Player it is called on, and GlobalVariables.Player must be set.
        /// </summary>
        public bool isClanIconPackBought(string packName)
        {
            return GlobalVariables.Player.items.Contains(packName);
        }

        /// <summary>
        /// Serializes only identity, currency and counter fields plus country_code. Lists, dates,
        /// flags and nested objects are left out, so the output carries less than SetData reads.
        /// </summary>
        public string toJson()
        {
            Hashtable data = new Hashtable();
            data.Add("_id", this.my_id);
            data.Add("user_id", this.user_id);
            data.Add("fb_id", this.fb_id);
            data.Add("name", this.name);
            data.Add("credits", credits);
            data.Add("temporary_credits", temporary_credits);
            data.Add("bank_credits", bank_credits);
            data.Add("keys", keys);
            data.Add("gems", gems);
            data.Add("temporary_gems", temporary_gems);
            data.Add("bank_gems", bank_gems);
            data.Add("rewards", rewards);
            data.Add("energy", energy);
            data.Add("points", points);
            data.Add("money_points", money_points);
            data.Add("tickets", tickets);
            data.Add("country_code", country_code);

            var postData = Json.Serialize(data);

            return postData;
        }

        /// <summary>
        /// A smaller form holding identity, the avatar id, and the avater and key_value_data
        /// objects, which are turned into Hashtables so MiniJSON can serialize them.
        /// </summary>
        public string toJsonMinify()
        {
            Hashtable data = new Hashtable();
            data.Add("_id", this.my_id);
            data.Add("user_id", this.user_id);
            data.Add("fb_id", this.fb_id);
            data.Add("name", this.name);
            data.Add("avater_id", this.avater_id);
            data.Add("avater", this.avater.toHashtable());
            data.Add("key_value_data", this.key_value_data.toHashtable());

            var postData = Json.Serialize(data);

            return postData;
        }

        /// <summary>
        /// Joins item ids with a trailing separator, so ["a", "b"] gives "a, b, ". A null list
        /// gives an empty string, as does an empty list.
        /// </summary>
        public string itemListString()
        {
            if (items == null)
            {
                return string.Empty;
            }

            string result = string.Empty;

            foreach (string item in items)
            {
                result += item + ", ";
            }

            return result;
        }

        /// <summary>
        /// The base class parses its own fields first, and then every field of this class is
        /// replaced from data. A key that is missing gets whatever the PR_Utility parse helper
        /// returns for it, not the field's previous value.
        /// </summary>
        public override void SetData(JObject data)
        {
            base.SetData(data);

            this.user_id = PR_Utility.ParseString(data, "user_id", false);
            this.avater_id = PR_Utility.ParseString(data, "avater_id", false);
            this.fb_id = PR_Utility.ParseString(data, "fb_id", false);
            this.player_id_from = PR_Utility.ParseString(data, "player_id_from", false);
            this.player_name_from = PR_Utility.ParseString(data, "player_name_from", false);
            this.name = PR_Utility.ParseString(data, "name", false);
            this.email = PR_Utility.ParseString(data, "email", false);
            this.role = PR_Utility.ParseString(data, "role", false);
            this.clan_id = PR_Utility.ParseString(data, "clan_id", false);

            this.credits = PR_Utility.ParseInt(data, "credits");
            this.temporary_credits = PR_Utility.ParseInt(data, "temporary_credits");
            this.bank_credits = PR_Utility.ParseInt(data, "bank_credits");

            this.rewards = PR_Utility.ParseInt(data, "rewards");
            this.energy = PR_Utility.ParseInt(data, "energy");
            this.tickets = PR_Utility.ParseInt(data, "tickets");

            this.points = PR_Utility.ParseInt(data, "points");
            this.money_points = PR_Utility.ParseInt(data, "money_points");
            this.gems = PR_Utility.ParseInt(data, "gems");
            this.temporary_gems = PR_Utility.ParseInt(data, "temporary_gems");
            this.bank_gems = PR_Utility.ParseInt(data, "bank_gems");
            this.keys = PR_Utility.ParseInt(data, "keys");
            this.items = PR_Utility.ParseArray(data, "items").ToObject<List<string>>();
            this.avater_ids = PR_Utility.ParseArray(data, "avater_ids").ToObject<List<string>>();
            this.sellable_item_ids = PR_Utility.ParseArray(data, "sellable_item_ids").ToObject<List<string>>();
            this.sticker_group_ids = PR_Utility.ParseArray(data, "sticker_group_ids").ToObject<List<string>>();
            this.images = PR_Utility.ParseHashtable(data, "images");
            this.fb_profile = PR_Utility.ParseHashtable(data, "fb_profile");
            // cover is looked up inside the fb_profile object parsed on the line above, so
            // fb_profile must be assigned first.
            this.cover = PR_Utility.ParseHashtable(this.fb_profile, "cover");
            this.custom_data = PR_Utility.ParseHashtable(data, "custom_data");
            this.key_value_data = PR_Utility.ParseHashtable(data, "key_value_data");
            this.clan_info = PR_Utility.ParseHashtable(data, "clan");
            this.referee_player = PR_Utility.ParseHashtable(data, "referee_player");
            this.referee_shop = PR_Utility.ParseHashtable(data, "referee_shop");
            this.avater = PR_Utility.ParseHashtable(data, "avater");
            // Picks the content URL for the current PR_Config.Platform from the avatar's
            // content_urls map, so each platform reads its own entry.
            this.avater_content_url = PR_Utility.ParseString(PR_Utility.ParseHashtable(avater, "content_urls"), PR_Config.Platform, false);
            this.avater_version = PR_Utility.ParseInt(avater, "version");
            this.is_banned = PR_Utility.ParseBool(data, "is_banned");
            this.bank_password = PR_Utility.ParseString(data, "bank_password", false);

            this.referral_code = PR_Utility.ParseString(data, "referral_code", false);
            this.referee_code = PR_Utility.ParseString(data, "referee_code", false);
            this.tournament_id = PR_Utility.ParseString(data, "tournament_id", false);
            this.clan_war_id = PR_Utility.ParseString(data, "clan_war_id", false);

            this.status_message = PR_Utility.ParseString(data, "status_message", false);
            this.banned_reason = PR_Utility.ParseString(data, "banned_reason", false);

            this.win = PR_Utility.ParseInt(data, "win");
            this.lost = PR_Utility.ParseInt(data, "lost");

            this.vip_expiry_date = PR_Utility.ParseDate(data, "vip_expiry_date");

            // A missing last_bonus_date becomes two days ago instead of the parse helper's result
            // for an absent key.
            if (data["last_bonus_date"] == null)
            {
                this.last_bonus_date = DateTime.UtcNow.AddDays(-2);
            }
            else
            {
                this.last_bonus_date = PR_Utility.ParseDate(data, "last_bonus_date");
            }

            // Runs after every field is assigned, so it sees the newly parsed values.
            CastData();
        }

        /// <summary>
        /// Returns false only when the spend would take credits below zero. With credits 100, a
        /// spend of 150 gives -50 and false, while 100 gives 0 and true.
        /// </summary>
        public bool HasEnoughCredits(int credits_to_add)
        {
            if (this.credits - credits_to_add < 0)
            {
                return false;
            }

            return true;
        }

        #region Static Methods

        /// <summary>
        /// When no callback is given, the reply goes to the base class's callBackDefault instead.
        /// </summary>
        public void GetRankings(string country_code, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("country_code", country_code);
            if (callbackFunction == null)
            {
                PR_Resource.Get("/player/rankings", data, callBackDefault);
            }
            else
            {
                PR_Resource.Get("/player/rankings", data, callbackFunction);
            }
        }

        #region CallBack Methods

        /// <summary>
        /// Like every wrapper below, this builds a throwaway PR_Player with the parameterless
        /// constructor and forwards the arguments to the matching private method, so no profile
        /// data is loaded into the instance first.
        /// </summary>
        public static void UpdateStatusMessage(string status_message, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.UpdateStatusMessageInternal(status_message, callbackFunction);
        }

        public static void UpdateDailyLoginSyncedTime(Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.UpdateDailyLoginSyncedTimeInternal(callbackFunction);
        }

        /// <summary>
        /// Both the daily check and the daily claim send an hours_difference of 23, so the server
        /// receives the same window for each.
        /// </summary>
        public static void CheckDailyBonus(Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.CheckDailyBonusInternal(23, callbackFunction);
        }

        public static void ClaimDailyBonus(Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.ClaimDailyBonusInternal(23, callbackFunction);
        }

        public static void UpdateHourlyLoginSyncedTime(Func<WWW, int> callbackFunction = null)
        {
            Debug.Log("UpdateHourlyLoginSyncedTime");
            PR_Player prPlayer = new PR_Player();
            prPlayer.UpdateHourlyLoginSyncedTimeInternal(callbackFunction);
        }

        /// <summary>
        /// The hourly check and claim both send an hours_difference of 1.
        /// </summary>
        public static void CheckHourlyBonus(Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.CheckHourlyBonusInternal(1, callbackFunction);
        }

        public static void ClaimHourlyBonus(Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.ClaimHourlyBonusInternal(1, callbackFunction);
        }
        #endregion

        #region Profile Methods

        /// <summary>
        /// The item, points, exchange and bank wrappers that follow all route their reply through
        /// callBackUpdateCredits, and a caller's callback is kept in callbackCredits.
        /// </summary>
        public static void AddDealerTickets(long tickets_to_add, string iapID, string gameType, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.UpdateDealerTickets(tickets_to_add, iapID, gameType, callbackFunction);
        }

        public static void AddItem(string item_id, string iapID, string gameType, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.UpdateItems(item_id, iapID, gameType, callbackFunction);
        }

        public static void AddPoints(long points, string iapID, string gameType, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.UpdatePoints(points, iapID, gameType, callbackFunction);
        }

        /// <summary>
        /// amount and exchange_rate are sent as given; no rate is applied here and there is no
        /// local balance check.
        /// </summary>
        public static void ExchangeCreditsToGems(long amount, float exchange_rate, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.ExchangeCreditsToGemsInternal(amount, exchange_rate, callbackFunction);
        }

        public static void ExchangeGemsToCredits(long amount, float exchange_rate, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.ExchangeGemsToCreditsInternal(amount, exchange_rate, callbackFunction);
        }

        public static void ExchangeToTemporaryCredits(long credits_to_exchange, string iapID, string gameType, Func<WWW, int> callbackFunction = null)
        {
            Debug.Log("ExchangeToTemporaryCredits");
            PR_Player prPlayer = new PR_Player();
            prPlayer.ExchangeToTemporaryCreditsInternal(credits_to_exchange, iapID, gameType, callbackFunction);
        }

        public static void ExchangeToTemporaryGems(long gems_to_exchange, string iapID, string gameType, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.ExchangeToTemporaryGemsInternal(gems_to_exchange, iapID, gameType, callbackFunction);
        }

        public static void RefundTemporaryCredits(string iapID, string gameType, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.RefundTemporaryCreditsInternal(iapID, gameType, callbackFunction);
        }

        public static void BanPlayer(string banned_reason, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.BanPlayerInternal(banned_reason, callbackFunction);
        }

        public static void ReportPlayer(string player_id_to, string message, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.ReportPlayerInternal(player_id_to, message, callbackFunction);
        }

        /// <summary>
        /// The reply goes through callBackRefresh, so PR_Profile.Player and GlobalVariables.Player
        /// are already updated when the caller's callback runs.
        /// </summary>
        public static void RefreshPlayerData(Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.RefreshPlayerInfo(callbackFunction);
        }

        public static void AddPurchaseData(string source, string item, string type, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.AddPurchaseDataInternal(source, item, type, callbackFunction);
        }

        public static void GetPurchases(int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.GetPurchasesInternal(page_index, count_per_page, callbackFunction);
        }

        public static void RestorePurchases(string item, string type, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.RestorePurchasesInternal(item, type, callbackFunction);
        }

        public static void GetPlayerInfo(string player_id, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.GetPlayerInfoInternal(player_id, callbackFunction);
        }

        public static void SetBankPassword(string new_password, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.SetBankPasswordInternal(new_password, callbackFunction);
        }

        /// <summary>
        /// The bank methods take int amounts, a narrower range than the long counters they move.
        /// </summary>
        public static void StoreCreditsInBank(int amount, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.StoreCreditsInBankInternal(amount, callbackFunction);
        }

        public static void WithdrawlCreditsFromBank(int amount, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.WithdrawlCreditsFromBankInternal(amount, callbackFunction);
        }

        public static void StoreGemsInBank(int amount, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.StoreGemsInBankInternal(amount, callbackFunction);
        }

        public static void WithdrawlGemsFromBank(int amount, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.WithdrawlGemsFromBankInternal(amount, callbackFunction);
        }

        /// <summary>
        /// user_ids must not be null, because the private method loops over it with foreach.
        /// </summary>
        public static void GetPlayersFromUserIDs(List<string> user_ids, int limit, string roles, int roles_limit, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.GetPlayersFromUserIDsInternal(user_ids, limit, roles, roles_limit, callbackFunction);
        }

        public static void GetPlayers(int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
        {
            PR_Player prPlayer = new PR_Player();
            prPlayer.GetPlayersInternal(page_index, count_per_page, callbackFunction);
        }
        #endregion

        #endregion

        #region Normal Methods
        /// <summary>
        /// callBackMiddleware is assigned even when callbackFunction is null; callBackRefresh then
        /// skips the caller step but still refreshes the profile.
        /// </summary>
        private void AddPurchaseDataInternal(string source, string item, string type, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("source", source);
            data.Add("item", item);
            data.Add("type", type);
            data.Add("device_id", PR_NativeWrapper.DeviceID);
            callBackMiddleware = callbackFunction;
            PR_Resource.Post("/player/purchases", data, callBackRefresh);
        }

        /// <summary>
        /// Sends paging fields to the same endpoint as AddPurchaseDataInternal, and its reply is
        /// handled as a player refresh by callBackRefresh.
        /// </summary>
        private void GetPurchasesInternal(int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("page_index", page_index);
            data.Add("count_per_page", count_per_page);
            callBackMiddleware = callbackFunction;
            PR_Resource.Post("/player/purchases", data, callBackRefresh);
        }

        private void RestorePurchasesInternal(string item, string type, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("item", item);
            data.Add("type", type);
            data.Add("device_id", PR_NativeWrapper.DeviceID);
            callBackMiddleware = callbackFunction;
            PR_Resource.Post("/player/restore_purchases", data, callBackRefresh);
        }

        /// <summary>
        /// Unlike RefreshPlayerInfo, the reply goes straight to callbackFunction, so it does not
        /// touch PR_Profile.Player or GlobalVariables.Player.
        /// </summary>
        public void GetPlayerInfoInternal(string player_id, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("player_id", player_id);
            PR_Resource.Get("/player/info", data, callbackFunction);
        }

        /// <summary>
        /// Sends this instance's my_id and lets callBackRefresh store the returned player before
        /// calling callbackFunction.
        /// </summary>
        private void RefreshPlayerInfo(Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("_id", this.my_id);
            callBackMiddleware = callbackFunction;
            PR_Resource.Get("/player", data, callBackRefresh);
        }

        /// <summary>
        /// With no callback, the reply falls back to callBackUpdateCredits; the referral listing
        /// and transaction methods below use the same fallback.
        /// </summary>
        private void UpdateReferralCodeInternal(string referral_code, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("referral_code", referral_code);
            if (callbackFunction == null)
            {
                PR_Resource.Post("/player/referral_code", data, callBackUpdateCredits);
            }
            else
            {
                PR_Resource.Post("/player/referral_code", data, callbackFunction);
            }
        }

        /// <summary>
        /// No fallback here: callbackFunction is passed through even when it is null.
        /// </summary>
        private void UpdateRefereeCodeInternal(string referee_code, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("referee_code", referee_code);
            PR_Resource.Post("/player/referee_code", data, callbackFunction);
        }

        private void GetReferralPlayersInternal(int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            if (callbackFunction == null)
            {
                PR_Resource.Post("/player/referrals", data, callBackUpdateCredits);
            }
            else
            {
                PR_Resource.Post("/player/referrals", data, callbackFunction);
            }
        }

        private void GetReferralTransactionsInternal(Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            if (callbackFunction == null)
            {
                PR_Resource.Post("/player/referral/transactions", data, callBackUpdateCredits);
            }
            else
            {
                PR_Resource.Post("/player/referral/transactions", data, callbackFunction);
            }
        }

        private void GetReferralBriefInternal(Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            PR_Resource.Post("/player/referral/info", data, callbackFunction);
        }

        /// <summary>
        /// Passes callbackFunction straight through and changes no local field; the new message is
        /// not copied into status_message.
        /// </summary>
        private void UpdateStatusMessageInternal(string status_message, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("status_message", status_message);
            PR_Resource.Post("/player/status", data, callbackFunction);
        }

        /// <summary>
        /// Only the server copy is changed; this instance's last_bonus_date stays as it was.
        /// </summary>
        private void UpdateDailyLoginSyncedTimeInternal(Func<WWW, int> callbackFunction = null)
        {
            Debug.Log("UpdateDailyLoginSyncedTimeInternal");
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            // The date is formatted with the invariant culture, so the text sent does not vary
            // with locale settings.
            data.Add("last_bonus_date", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
            PR_Resource.Post("/player/last_bonus_date", data, callbackFunction);
        }

        private void UpdateHourlyLoginSyncedTimeInternal(Func<WWW, int> callbackFunction = null)
        {
            Debug.Log("UpdateHourlyLoginSyncedTimeInternal");
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            // Formatted with the invariant culture, as for the daily date.
            data.Add("last_hourly_bonus_date", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
            PR_Resource.Post("/player/last_hourly_bonus_date", data, callbackFunction);
        }

        /// <summary>
        /// The check is sent as a Get, while the matching claim method below sends a Post with the
        /// same hours_difference.
        /// </summary>
        private void CheckDailyBonusInternal(int hours_difference, Func<WWW, int> callbackFunction = null)
        {
            Debug.Log("CheckDailyBonusInternal");
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("hours_difference", hours_difference);
            PR_Resource.Get("/player/check_daily_bonus", data, callbackFunction);
        }

        private void ClaimDailyBonusInternal(int hours_difference, Func<WWW, int> callbackFunction = null)
        {
            Debug.Log("ClaimDailyBonusInternal");
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("hours_difference", hours_difference);
            PR_Resource.Post("/player/claim_daily_bonus", data, callbackFunction);
        }

        private void CheckHourlyBonusInternal(int hours_difference, Func<WWW, int> callbackFunction = null)
        {
            Debug.Log("CheckHourlyBonusInternal");
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("hours_difference", hours_difference);
            PR_Resource.Get("/player/check_hourly_bonus", data, callbackFunction);
        }

        private void ClaimHourlyBonusInternal(int hours_difference, Func<WWW, int> callbackFunction = null)
        {
            Debug.Log("ClaimHourlyBonusInternal");
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("hours_difference", hours_difference);
            PR_Resource.Post("/player/claim_hourly_bonus", data, callbackFunction);
        }
        #region Profile Methods

        /// <summary>
        /// The ticket, item and points updates send this instance's identifiers with the amount and
        /// the purchase details.
        /// </summary>
        private void UpdateDealerTickets(long tickets_to_add, string iapID, string gameType, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("_id", this.my_id);
            data.Add("user_id", this.user_id);
            data.Add("tickets_to_add", tickets_to_add);
            data.Add("iap_id", iapID);
            data.Add("game_type", gameType);
            tickets = PR_Utility.ParseInt(data, "tickets");

            // A null callbackFunction leaves callbackCredits as it was rather than clearing it.
            if (callbackFunction != null)
            {
                callbackCredits = callbackFunction;
            }

            // The reply is handled by callBackUpdateCredits, which receives the stored
            // callbackCredits.
            PR_Resource.Post("/player/dealer_tickets", data, callBackUpdateCredits);
        }

        private void UpdateItems(string item_id, string iapID, string gameType, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("_id", this.my_id);
            data.Add("user_id", this.user_id);
            data.Add("item_to_add", item_id);
            data.Add("iap_id", iapID);
            data.Add("game_type", gameType);

            if (callbackFunction != null)
            {
                callbackCredits = callbackFunction;
            }

            PR_Resource.Post("/player/items", data, callBackUpdateCredits);
        }

        private void UpdatePoints(long points_to_add, string iapID, string gameType, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("_id", this._id);
            data.Add("user_id", this.user_id);
            data.Add("points_to_add", points_to_add);
            data.Add("iap_id", iapID);
            data.Add("game_type", gameType);
            points = PR_Utility.ParseInt(data, "points");

            if (callbackFunction != null)
            {
                callbackCredits = callbackFunction;
            }

            PR_Resource.Post("/player/points", data, callBackUpdateCredits);
        }

        /// <summary>
        /// The two exchange methods differ only in endpoint, sending the same amount and
        /// exchange_rate fields.
        /// </summary>
        private void ExchangeCreditsToGemsInternal(long amount, float exchange_rate, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("amount", amount);
            data.Add("exchange_rate", exchange_rate);
            if (callbackFunction != null)
            {
                callbackCredits = callbackFunction;
            }

            PR_Resource.Post("/player/exchange_credits_to_gems", data, callBackUpdateCredits);
        }

        private void ExchangeGemsToCreditsInternal(long amount, float exchange_rate, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("amount", amount);
            data.Add("exchange_rate", exchange_rate);

            if (callbackFunction != null)
            {
                callbackCredits = callbackFunction;
            }

            PR_Resource.Post("/player/exchange_gems_to_credits", data, callBackUpdateCredits);
        }

        private void ReportPlayerInternal(string player_id_to, string message, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("player_id_to", player_id_to);
            data.Add("message", message);

            PR_Resource.Post("/player/reports", data, callbackFunction);
        }

        /// <summary>
        /// Sends the new password as a request field, and routes the reply through
        /// callBackUpdateCredits in the same way as the bank transfers.
        /// </summary>
        private void SetBankPasswordInternal(string new_password, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("new_password", new_password);

            if (callbackFunction != null)
            {
                callbackCredits = callbackFunction;
            }

            PR_Resource.Post("/player/bank/password", data, callBackUpdateCredits);
        }

        /// <summary>
        /// The reply goes to callBackPlayerInfo, which calls callbackCredits at its end; that is
        /// why the caller's callback is stored there.
        /// </summary>
        private void BanPlayerInternal(string banned_reason, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("banned_reason", banned_reason);

            if (callbackFunction != null)
            {
                callbackCredits = callbackFunction;
            }

            PR_Resource.Post("/player/ban", data, callBackPlayerInfo);
        }

        /// <summary>
        /// The four bank methods share one shape: an amount, an optional callbackCredits and a Post
        /// to the store or withdraw endpoint for credits or gems.
        /// </summary>
        private void StoreCreditsInBankInternal(int amount, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("amount", amount);

            if (callbackFunction != null)
            {
                callbackCredits = callbackFunction;
            }

            PR_Resource.Post("/player/credits/store_in_bank", data, callBackUpdateCredits);
        }

        private void WithdrawlCreditsFromBankInternal(int amount, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("amount", amount);

            if (callbackFunction != null)
            {
                callbackCredits = callbackFunction;
            }

            PR_Resource.Post("/player/credits/withdrawl_from_bank", data, callBackUpdateCredits);
        }

        private void StoreGemsInBankInternal(int amount, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("amount", amount);

            if (callbackFunction != null)
            {
                callbackCredits = callbackFunction;
            }

            PR_Resource.Post("/player/gems/store_in_bank", data, callBackUpdateCredits);
        }

        private void WithdrawlGemsFromBankInternal(int amount, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("amount", amount);

            if (callbackFunction != null)
            {
                callbackCredits = callbackFunction;
            }

            PR_Resource.Post("/player/gems/withdrawl_from_bank", data, callBackUpdateCredits);
        }

        /// <summary>
        /// Passes the paging values through and hands the reply directly to callbackFunction.
        /// </summary>
        private void GetPlayersInternal(int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);
            data.Add("page_index", page_index);
            data.Add("count_per_page", count_per_page);
            PR_Resource.Get("/players", data, callbackFunction);
        }

        private void GetPlayersFromUserIDsInternal(List<string> user_ids, int limit, string roles, int roles_limit, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            PR_Resource.AddAppDetails(ref data);

            data.Add("limit", limit);
            data.Add("roles", roles);
            data.Add("roles_limit", roles_limit);

            // Builds a comma-separated list with a trailing comma, so ["u1", "u2"] becomes
            // "u1,u2,", and an empty list sends an empty string.
            string userIDs = string.Empty;
            foreach (string s in user_ids)
            {
                userIDs += s + ",";
            }

            data.Add("user_ids", userIDs);

            PR_Resource.Get("/player/user_ids", data, callbackFunction);
        }
        #endregion

        #endregion

        #region CallBacks

        /// <summary>
        /// On a 200 reply this stores the returned player as the current profile and fires the
        /// refresh event, while any other status shows the raw reply text in an error box.
        /// </summary>
        protected int callBackPlayerInfo(WWW www)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                // The busy indicator is hidden only when the request itself had no error.
                global::BusyIndicatorBox.instance.Hide();
                int statusCode = -1;
                Hashtable player = PR_Resource.LoadData(www.text, out statusCode);
                if (statusCode == 200)
                {
                    // The profile is stored as JSON first, and GlobalVariables.Player is then
                    // rebuilt from that string, so both hold the same data.
                    PR_Profile.Player = player.toJson();
                    GlobalVariables.Player = PR_Player.Player;

                    PR_Events.FirePlayerRefreshEvent(true);
                }
                else
                {
                    global::UI_MessageBox.instance.Show(null, "Error", www.text, global::MessageBoxType.OK, -1, false);
                }
            }

            if (callbackCredits != null)
            {
                callbackCredits(www);
            }
            return 0;
        }

        /// <summary>
        /// The busy indicator is hidden before anything else, and the parsed reply is discarded;
        /// only callbackReport sees the result.
        /// </summary>
        protected int callBackPlayerReported(WWW www)
        {
            global::BusyIndicatorBox.instance.Hide();

            if (string.IsNullOrEmpty(www.error))
            {
                int statusCode = -1;
                PR_Resource.LoadData(www.text, out statusCode);
            }

            if (callbackReport != null)
            {
                callbackReport(www);
            }
            return 0;
        }

        /// <summary>
        /// Handles replies that return the full player: it stores them as the current profile, logs
        /// the player out when the new data is banned, and shows an out-of-sync warning on a
        /// non-200 status.
        /// </summary>
        protected int callBackRefresh(WWW www)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                int statusCode = -1;
                Hashtable player = PR_Resource.LoadData(www.text, out statusCode);
                if (statusCode == 200)
                {
                    // Storing before GlobalVariables.Player is rebuilt keeps the global in step
                    // with the saved JSON, and the ban check below reads that rebuilt object.
                    PR_Profile.Player = player.toJson();
                    GlobalVariables.Player = PR_Player.Player;
                    if (GlobalVariables.Player.is_banned)
                    {
                        global::UI_MessageBox.instance.Show(null, "ID_Warning", "ID_BannedMessage", global::MessageBoxType.NO_BUTTONS, -1, true);
                        // The banned message is shown with NO_BUTTONS before logout; the refresh
                        // event still fires afterwards.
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
                    // A non-200 reply leaves PR_Profile.Player and GlobalVariables.Player
                    // unchanged.
                    global::UI_MessageBox.instance.Show(null, "ID_Warning", "ID_OutOfSync", global::MessageBoxType.OK, 1, true);
                }
            }

            // callBackMiddleware runs even after a network error, and runs after the profile
            // update, so on success it sees the refreshed GlobalVariables.Player.
            if (callBackMiddleware != null)
            {
                callBackMiddleware(www);
            }

            // The busy indicator is hidden last, after the middleware callback has returned, on
            // both the success and error paths.
            global::BusyIndicatorBox.instance.Hide();
            return 0;
        }
        #endregion
    }
}
