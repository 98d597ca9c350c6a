/*
 * Describes an in-game gift item and sends requests to list, send and claim such gifts. Static
 * entry points create a blank PR_IngameGift and call the matching Internal method, which adds
 * AddAppDetails and the request fields to a Hashtable before Get or Post. Listing hands the
 * caller's callback to Get directly. Send and claim store the callback in callBackMiddleware and
 * route the reply through callBackUpdateCredits, which reloads the player profile before
 * forwarding the raw response.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using System;

namespace AldaRex {
  public class PR_IngameGift : PR_Resource {
    public string slug = string.Empty;
    public string type = string.Empty;
    public string secondary_type = string.Empty;
    /// <summary>
    /// Starts as an empty object so that toJson can read it before SetData has run; SetData
    /// replaces it with the "images" object from the server.
    /// </summary>
    public JObject images = new JObject();
    public int credits = 0;
    public int gems = 0;
    Func<WWW, int> callBackMiddleware;

    public PR_IngameGift() : base() { }

    public PR_IngameGift(JObject data) : base() {
      SetData(data);
    }

    public override void SetData(JObject data) {
      base.SetData(data);
      slug = PR_Utility.ParseString(data, "slug");
      type = PR_Utility.ParseString(data, "type");
      secondary_type = PR_Utility.ParseString(data, "secondary_type");
      credits = PR_Utility.ParseInt(data, "credits");
      gems = PR_Utility.ParseInt(data, "gems");
      images = PR_Utility.ParseHashtable(data, "images");
    }
    /// <summary>
    /// Convert gift object to json format before sending to server.
    /// </summary>
    /// <returns>The json.</returns>
    public string toJson() {
      // my_id and title are inherited fields. image_url is taken from the "icon_url_100" entry of
      // images, so the payload always carries exactly these three keys.
      JObject jsonObject = new JObject {
        ["my_id"] = my_id,
        ["title"] = title,
        ["image_url"] = PR_Utility.ParseString(images, "icon_url_100")
      };
      return jsonObject.ToString();
    }

    #region "Public Methods"

    public static void GetIngameGifts(string type, string secondary_type, string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null) {
      PR_IngameGift gift = new PR_IngameGift();
      gift.GetIngameGiftsInternal(type, secondary_type, order_by, order, page_index, count_per_page, callbackFunction);
    }

    public static void GetPlayerIngameGifts(string type, string secondary_type, bool is_sent, string order_by, int order, int page_index, int count_per_page,
      Func<WWW, int> callbackFunction = null) {
      PR_IngameGift gift = new PR_IngameGift();
      gift.GetPlayerIngameGiftsInternal(type, secondary_type, is_sent, order_by, order, page_index, count_per_page, callbackFunction);
    }

    public static void SendGiftToPlayers(string ingame_gift_id, string receiver_player_ids, Func<WWW, int> callbackFunction = null) {
      PR_IngameGift gift = new PR_IngameGift();
      gift.SendGiftToPlayersInternal(ingame_gift_id, receiver_player_ids, callbackFunction);
    }

    public static void ClaimIngameGift(string ingame_gift_id, string ingame_gift_transaction_id, Func<WWW, int> callbackFunction = null) {
      PR_IngameGift gift = new PR_IngameGift();
      gift.ClaimIngameGiftInternal(ingame_gift_id, ingame_gift_transaction_id, callbackFunction);
    }
    #endregion
    #region "Private Methods"
    public void GetIngameGiftsInternal(string type, string secondary_type, string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      AddAppDetails(ref data);
      data.Add("type", type);
      data.Add("secondary_type", secondary_type);
      data.Add("order_by", order_by);
      // order is sent as a number next to order_by; the two together choose the sort the server
      // applies.
      data.Add("order", order);
      data.Add("page_index", page_index);
      data.Add("count_per_page", count_per_page);
      Get("/ingame_gifts", data, callbackFunction);
    }

    public void GetPlayerIngameGiftsInternal(string type, string secondary_type, bool is_sent, string order_by, int order, int page_index, int count_per_page,
      Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      AddAppDetails(ref data);
      data.Add("type", type);
      data.Add("secondary_type", secondary_type);
      // The sent or received direction goes out as the string "true" or "false".
      if (is_sent)
        data.Add("is_sent", "true");
      else
        data.Add("is_sent", "false");
      data.Add("order_by", order_by);
      data.Add("order", order);
      data.Add("page_index", page_index);
      data.Add("count_per_page", count_per_page);
      Get("/player/ingame_gifts", data, callbackFunction);
    }

    public void SendGiftToPlayersInternal(string ingame_gift_id, string receiver_player_ids, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      AddAppDetails(ref data);
      data.Add("ingame_gift_id", ingame_gift_id);
      // Receiver ids are passed as one string; it is sent unchanged, and the string is never split
      // into separate ids here.
      data.Add("receiver_player_ids", receiver_player_ids);
      this.callBackMiddleware = callbackFunction;
      Post("/player/send_gift", data, callBackUpdateCredits);
    }

    public void ClaimIngameGiftInternal(string ingame_gift_id, string ingame_gift_transaction_id, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      AddAppDetails(ref data);
      data.Add("ingame_gift_id", ingame_gift_id);
      data.Add("ingame_gift_transaction_id", ingame_gift_transaction_id);
      this.callBackMiddleware = callbackFunction;
      Post("/player/claim_gift", data, callBackUpdateCredits);
    }

    /// <summary>
    /// On a transport success it hides the busy indicator and loads the body. A 200 code replaces
    /// PR_Profile.Player, copies PR_Player.Player into GlobalVariables, and checks that copy for a
    /// ban. A non-200 code shows the raw text. A transport error shows nothing here. The stored
    /// callback runs afterwards in every path.
    /// </summary>
    protected int callBackUpdateCredits(WWW www) {
      if (string.IsNullOrEmpty(www.error)) {
        BusyIndicatorBox.instance.Hide();

        int code = -1;
        Hashtable data = LoadData(www.text, out code);
        if (code == 200) {
          PR_Profile.Player = data.toJson();
          GlobalVariables.Player = PR_Player.Player;
          if (GlobalVariables.Player.is_banned) {
            UI_MessageBox.instance.Show(null, "ID_Warning", "ID_BannedMessage", MessageBoxType.NO_BUTTONS, -1, true);
            PR_User.Logout();
          }
          // Fires whether or not the player was banned, and in the banned case only after logout,
          // so listeners see the logged-out state.
          PR_Events.FirePlayerRefreshEvent();
        } else {
          UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK, -1, false);
        }
      }

      if (this.callBackMiddleware != null)
        this.callBackMiddleware(www);
      return 0;
    }
    #endregion
  }
}
