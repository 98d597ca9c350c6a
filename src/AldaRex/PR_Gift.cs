/*
 * Represents a gift record shown in a scroller list and sends the gift requests. Static entry
 * points create a blank PR_Gift and call the matching Internal method. That method builds a
 * Hashtable with PR_Resource.AddAppDetails and sends it through PR_Resource.Post or Get. The four
 * request and exchange calls that spend credits or points store the caller's callback in
 * callbackMiddleware. Their replies pass through callbackUpdateGifts, which refreshes the stored
 * player before forwarding the response. The listing and info calls hand the callback straight to
 * Get.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using System;

namespace AldaRex {
  public class PR_Gift : BaseEnhancedScrollerData {
    public string app_id = string.Empty;
    public string user_id = string.Empty;
    public string player_id = string.Empty;
    public string name = string.Empty;
    public string type = string.Empty;
    public string gift_code = string.Empty;
    public JObject application;
    public int amount = 0;
    public int usd = 0;
    public int required_credits = 0;
    public string icon = string.Empty;
    /// <summary>
    /// Filled by parsing the icon string as an IconType name in SetData; it keeps its previous
    /// value when that parse fails.
    /// </summary>
    public IconType icon_type;
    Func<WWW, int> callbackMiddleware;
    /// <summary>
    /// Constructor:
    /// </summary>
    public PR_Gift() : base() { }

    /// <summary>
    /// Constructor: set json data info on this object
    /// </summary>
    public PR_Gift(JObject data) : base() {
      SetData(data);
    }

    /// <summary>
    /// Only this constructor marks the item with SocialType.Gift; the other constructors leave
    /// socialType as the base sets it.
    /// </summary>
    public PR_Gift(Hashtable data) : base() {
      this.socialType = SocialType.Gift;
      SetData(data);
    }

    /// <summary>
    /// Calls the base parse first, then the gift fields. The icon enum is derived from the icon
    /// string once that string is set, and CastData runs last, after all fields are assigned.
    /// </summary>
    public override void SetData(JObject data) {
      base.SetData(data);
      app_id = PR_Utility.ParseString(data, "app_id");
      user_id = PR_Utility.ParseString(data, "user_id");
      player_id = PR_Utility.ParseString(data, "player_id");
      name = PR_Utility.ParseString(data, "name");
      type = PR_Utility.ParseString(data, "type");
      gift_code = PR_Utility.ParseString(data, "gift_code");
      icon = PR_Utility.ParseString(data, "icon");
      application = PR_Utility.ParseHashtable(data, "application");
      amount = PR_Utility.ParseInt(data, "amount");
      usd = PR_Utility.ParseInt(data, "usd");
      required_credits = PR_Utility.ParseInt(data, "required_credits");
      // Enum.Parse throws on an empty or unknown name, so a gift whose icon is missing or not an
      // IconType member only logs a message and keeps going.
      try {
        this.icon_type = (IconType)Enum.Parse(typeof(IconType), icon);
      } catch (System.Exception) {
        UnityEngine.Debug.Log("Icon type field doesn't exist");
      }
      CastData();
    }
    #region "Public Methods"
    /// <summary>
    /// is_bill_point selects between bill points and credits as the payment source; it is sent to
    /// the server as a string flag.
    /// </summary>
    public static void RequestManualGift(string type, int amount, string ph_no, int required_credits, bool is_bill_point, Func<WWW, int> callbackFunction = null) {
      PR_Gift gift = new PR_Gift();
      gift.RequestManualGiftInternal(type, amount, ph_no, required_credits, is_bill_point, callbackFunction);
    }

    public static void RequestGiftFromMoneyPoints(string type, int amount, string ph_no, int required_credits, Func<WWW, int> callbackFunction = null) {
      PR_Gift gift = new PR_Gift();
      gift.RequestGiftFromMoneyPointsInternal(type, amount, ph_no, required_credits, callbackFunction);
    }

    public static void RequestGift(string type, int amount, int required_credits, Func<WWW, int> callbackFunction = null) {
      PR_Gift gift = new PR_Gift();
      gift.RequestGiftInternal(type, amount, required_credits, callbackFunction);
    }

    public static void ExchangeWithBillPoints(string type, int amount, int required_points, Func<WWW, int> callbackFunction = null) {
      PR_Gift gift = new PR_Gift();
      gift.ExchangeWithBillPointsInternal(type, amount, required_points, callbackFunction);
    }
    public static void GetUserGifts(int page_index, int count_per_page, Func<WWW, int> callbackFunction = null) {
      PR_Gift gift = new PR_Gift();
      gift.GetUserGiftsInternal(page_index, count_per_page, callbackFunction);
    }
    public static void GetPlayerGifts(int page_index, int count_per_page, Func<WWW, int> callbackFunction = null) {
      PR_Gift gift = new PR_Gift();
      gift.GetPlayerGiftsInternal(page_index, count_per_page, callbackFunction);
    }

    public static void GetGiftBrief(Func<WWW, int> callbackFunction = null) {
      PR_Gift gift = new PR_Gift();
      gift.GetGiftBriefInternal(callbackFunction);
    }
    #endregion
    #region "Private Methods"
    void RequestGiftInternal(string type, int amount, int required_credits, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      PR_Resource.AddAppDetails(ref data);
      data.Add("type", type);
      data.Add("amount", amount);
      data.Add("required_credits", required_credits);
      this.callbackMiddleware = callbackFunction;
      // The reply is handled by callbackUpdateGifts, which updates the stored player's balances
      // before calling the caller's callback.
      PR_Resource.Post("/gift/request", data, callbackUpdateGifts);
    }

    void RequestGiftFromMoneyPointsInternal(string type, int amount, string ph_no, int required_credits, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      PR_Resource.AddAppDetails(ref data);
      data.Add("type", type);
      data.Add("amount", amount);
      data.Add("ph_no", ph_no);
      data.Add("required_credits", required_credits);
      this.callbackMiddleware = callbackFunction;
      PR_Resource.Post("/gift/request/money_points", data, callbackUpdateGifts);
    }

    void RequestManualGiftInternal(string type, int amount, string ph_no, int required_credits, bool is_bill_point, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      PR_Resource.AddAppDetails(ref data);
      data.Add("type", type);
      data.Add("amount", amount);
      data.Add("ph_no", ph_no);
      data.Add("required_credits", required_credits);
      // Sent as the strings "true" or "false", matching how the other request flags in these
      // resources are encoded.
      if (is_bill_point)
        data.Add("is_bill_point", "true");
      else
        data.Add("is_bill_point", "false");

      this.callbackMiddleware = callbackFunction;
      PR_Resource.Post("/gift/request_manual", data, callbackUpdateGifts);
    }

    void ExchangeWithBillPointsInternal(string type, int amount, int required_points, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      PR_Resource.AddAppDetails(ref data);
      data.Add("type", type);
      data.Add("amount", amount);
      data.Add("required_points", required_points);
      this.callbackMiddleware = callbackFunction;
      PR_Resource.Post("/gift/bill_points", data, callbackUpdateGifts);
    }

    void GetUserGiftsInternal(int page_index, int count_per_page, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      PR_Resource.AddAppDetails(ref data);
      data.Add("page_index", page_index);
      data.Add("count_per_page", count_per_page);
      // The result goes straight to the caller; no player refresh happens for list or info
      // requests.
      PR_Resource.Get("/user/gifts", data, callbackFunction);
    }
    void GetPlayerGiftsInternal(int page_index, int count_per_page, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      PR_Resource.AddAppDetails(ref data);
      data.Add("page_index", page_index);
      data.Add("count_per_page", count_per_page);
      PR_Resource.Get("/player/gifts", data, callbackFunction);
    }

    void GetGiftBriefInternal(Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      PR_Resource.AddAppDetails(ref data);
      PR_Resource.Get("/gift/info", data, callbackFunction);
    }

    /// <summary>
    /// Refreshes the player only when the body decodes to an object holding all three keys "gift",
    /// "player" and "code", and code equals 200. In that case the "player" object replaces
    /// PR_Profile.Player, GlobalVariables.Player is synced, and a refresh event fires. Unlike the
    /// session and in-game gift handlers, it hides no busy indicator and shows no error box. The
    /// stored callback runs in every path.
    /// </summary>
    int callbackUpdateGifts(WWW www) {
      if (string.IsNullOrEmpty(www.error)) {
        // A body that does not decode to an object skips the refresh; the callback still runs.
        Hashtable allData = MiniJSONL.jsonDecode(www.text) as Hashtable;
        int code = -1;
        if (allData != null && allData.ContainsKey("gift") && allData.ContainsKey("player") && allData.ContainsKey("code")) {
          code = PR_Utility.ParseInt(allData, "code");
          if (code == 200) { // update credits
            Hashtable data = PR_Utility.ParseHashtable(allData, "player");
            PR_Profile.Player = data.toJson();
            // Copies the reloaded player into GlobalVariables so code that reads that copy sees
            // the new credits.
            GlobalVariables.Player = PR_Player.Player;
            PR_Events.FirePlayerRefreshEvent();
          }
        }
      }

      if (this.callbackMiddleware != null)
        this.callbackMiddleware(www);
      return 0;
    }
    #endregion
  }
}
