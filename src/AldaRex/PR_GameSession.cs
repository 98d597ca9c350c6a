/*
 * Holds one game session as parsed from server JSON, and sends the game-session requests. Each
 * static entry point makes a throwaway PR_GameSession and calls its matching Internal method. That
 * method fills a Hashtable with AddAppDetails plus the request fields and sends it with Post or
 * Get. Most requests hand the caller's callback straight to the transport, or callBackDefault when
 * none is given. Cancel and levels-info instead store the callback in callbackMiddleware and route
 * the reply through a local handler, which forwards the raw response afterwards. Because every
 * call gets a fresh instance, a second request cannot overwrite the callback an earlier request
 * stored.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using System;

namespace AldaRex {
  public class PR_GameSession : PR_Resource {
    public string user_id = string.Empty;
    public string creator_player_id = string.Empty;
    public string type = string.Empty;
    public bool available = false;
    public bool bPrivate = false;
    public bool completed = false;
    public int entry_fees = 0;
    public int num_players = 0;
    public int num_rounds = 0;
    public int num_winners = 0;
    public int level_index = 0;
    public int cur_round = 0;
    public int cur_player_count = 0;
    /// <summary>
    /// Player ids read from the "checked_player_ids" array of the session JSON; SetData replaces it
    /// on every call.
    /// </summary>
    public JArray checked_player_ids;
    public JArray winner_player_ids;
    /// <summary>
    /// Per-player round results keyed by player id; pass it to GetRoundData or
    /// GetOtherPlayerRoundData to turn one entry into a PR_GameRoundData.
    /// </summary>
    public JObject round_data;
    public DateTime expiry_at;
    public string room_name = string.Empty;
    public int random_seed;
    public bool session_finished = false;
    /// <summary>
    /// The caller's callback, kept only for requests whose reply first passes through
    /// callbackAggregatedLevelsInfo or callBackUpdateCredits; those handlers invoke it last.
    /// </summary>
    Func<WWW, int> callbackMiddleware;

    public PR_GameSession() : base() { }

    /// <summary>
    /// Constructor: set json data info on this object
    /// </summary>
    public PR_GameSession(JObject data) : base() {
      SetData(data);
    }

    /// <summary>
    /// Runs the base parse first, then overwrites every session field from the matching JSON key,
    /// so an object can be refreshed in place from a newer server payload.
    /// </summary>
    public override void SetData(JObject data) {
      base.SetData(data);
      user_id = PR_Utility.ParseString(data, "user_id");
      creator_player_id = PR_Utility.ParseString(data, "creator_player_id");
      winner_player_ids = PR_Utility.ParseArray(data, "winner_player_ids");
      type = PR_Utility.ParseString(data, "type");
      available = PR_Utility.ParseBool(data, "available");
      bPrivate = PR_Utility.ParseBool(data, "private");
      completed = PR_Utility.ParseBool(data, "completed");
      level_index = PR_Utility.ParseInt(data, "level_index");
      entry_fees = PR_Utility.ParseInt(data, "entry_fees");
      num_players = PR_Utility.ParseInt(data, "num_players");
      num_rounds = PR_Utility.ParseInt(data, "num_rounds");
      random_seed = PR_Utility.ParseInt(data, "random_seed");
      // Derived rather than read from JSON, so it depends on winner_player_ids being parsed above;
      // two ids in "winner_player_ids" give num_winners = 2.
      num_winners = winner_player_ids.Count;
      cur_round = PR_Utility.ParseInt(data, "cur_round");
      cur_player_count = PR_Utility.ParseInt(data, "cur_player_count");
      round_data = PR_Utility.ParseHashtable(data, "round_data");
      checked_player_ids = PR_Utility.ParseArray(data, "checked_player_ids");
      created_at = PR_Utility.ParseDate(data, "created_at");
      updated_at = PR_Utility.ParseDate(data, "updated_at");
      expiry_at = PR_Utility.ParseDate(data, "expiry_at");
    }

    /// <summary>
    /// The JObject indexer yields null for an absent key, so a player with no entry gets an empty
    /// PR_GameRoundData instead of an exception. For example, with round_data
    /// {"p1":{...},"p2":{...}} and player_id "p2", the result is built from p2's object.
    /// </summary>
    public static PR_GameRoundData GetRoundData(JObject roundData, string player_id) {
      if (roundData[player_id] != null) {
        JObject playerData = PR_Utility.ParseHashtable(roundData, player_id);
        return new PR_GameRoundData(playerData);
      } else return new PR_GameRoundData();
    }

    /// <summary>
    /// Returns the first entry, in the JObject's property order, whose key differs from
    /// your_player_id. With {"me":{...},"p2":{...}} and your id "me" it builds from p2. If only
    /// your own entry exists, or the object is empty, it returns an empty PR_GameRoundData. With
    /// several opponents only the first is returned.
    /// </summary>
    public static PR_GameRoundData GetOtherPlayerRoundData(JObject roundData, string your_player_id) {
      foreach (var pair in roundData) {
        string key = pair.Key;
        JToken value = pair.Value;

        if (key != your_player_id) {
          return new PR_GameRoundData((JObject)pair.Value);
        }
      }

      return new PR_GameRoundData();
    }

    #region "Public Methods"

    public static void CreateOrJoinSession(string session_name, string session_password, string type, string location, int entry_fees, int num_players, int num_rounds, int level_index,
      Func<WWW, int> callbackFunction = null) {
      PR_GameSession session = new PR_GameSession();
      session.CreateOrJoinSessionInternal(session_name, session_password, type, location, entry_fees, num_players, num_rounds,
        level_index, callbackFunction);
    }

    public static void CancelGameSession(string session_id, Func<WWW, int> callbackFunction = null) {
      PR_GameSession session = new PR_GameSession();
      session.CancelGameSessionInternal(session_id, callbackFunction);
    }

    public static void CheckGameSessions(int level_index, Func<WWW, int> callbackFunction = null) {
      PR_GameSession session = new PR_GameSession();
      session.CheckGameSessionsInternal(level_index, callbackFunction);
    }

    public static void GetAggregatedLevelsInfo(int level_index, Func<WWW, int> callbackFunction = null) {
      PR_GameSession session = new PR_GameSession();
      session.GetAggregatedLevelsInfoInternal(level_index, callbackFunction);
    }

    public static void GetGameSessions(bool completed, bool avaliable, string player_ids, int count_per_page = 20, int page_index = 0, Func<WWW, int> callbackFunction = null) {
      PR_GameSession session = new PR_GameSession();
      session.GetGameSessionsInternal(completed, avaliable, player_ids, count_per_page, page_index, callbackFunction);
    }

    public static void GetSessionInfo(string session_id, Func<WWW, int> callbackFunction = null) {
      PR_GameSession session = new PR_GameSession();
      session.GetSessionInfoInternal(session_id, callbackFunction);
    }

    public static void FindSessions(string session_name, Func<WWW, int> callbackFunction = null) {
      PR_GameSession session = new PR_GameSession();
      session.FindSessionsInternal(session_name, callbackFunction);
    }

    public static void JoinSession(string session_id, string session_password, Func<WWW, int> callbackFunction = null) {
      PR_GameSession session = new PR_GameSession();
      session.JoinSessionInternal(session_id, session_password, callbackFunction);
    }

    public static void UpdateRound(string session_id, int score, Func<WWW, int> callbackFunction = null) {
      PR_GameSession session = new PR_GameSession();
      session.UpdateRoundInternal(session_id, score, callbackFunction);
    }

    /// <summary>
    /// Although this is an instance method, it reads nothing from this object; it builds a new
    /// session and sends the request from that.
    /// </summary>
    public void CheckRounds(Func<WWW, int> callbackFunction = null) {
      PR_GameSession session = new PR_GameSession();
      session.CheckRoundsInternal(callbackFunction);
    }
    #endregion

    #region "Private Methods"
    public void CreateOrJoinSessionInternal(string session_name, string session_password, string type, string location, int entry_fees, int num_players, int num_rounds, int level_index,
      Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      AddAppDetails(ref data);
      data.Add("session_name", session_name);
      data.Add("session_password", session_password);
      // Location is optional and is left out of the request entirely when it is null or empty.
      if (!string.IsNullOrEmpty(location))
        data.Add("location", location);
      data.Add("type", type);
      data.Add("entry_fees", entry_fees);
      data.Add("num_players", num_players);
      data.Add("num_rounds", num_rounds);
      data.Add("level_index", level_index);
      // The seed is made on the client for each create-or-join call; the integer overload of
      // Random.Range excludes its upper bound, so the value falls in 1000..99999.
      data.Add("random_seed", UnityEngine.Random.Range(1000, 100000));
      if (callbackFunction == null)
        Post("/game_sessions", data, callBackDefault);
      else
        Post("/game_sessions", data, callbackFunction);
    }

    public void CancelGameSessionInternal(string session_id, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      AddAppDetails(ref data);
      data.Add("session_id", session_id);
      this.callbackMiddleware = callbackFunction;
      // The reply goes through callBackUpdateCredits, so the stored player profile is refreshed,
      // and a ban is handled, before the caller's callback sees the response.
      Post("/game_sessions/cancel", data, callBackUpdateCredits);
    }

    public void CheckGameSessionsInternal(int level_index, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      AddAppDetails(ref data);
      data.Add("level_index", level_index);
      if (callbackFunction == null)
        Post("/game_sessions/check_rounds", data, callBackDefault);
      else
        Post("/game_sessions/check_rounds", data, callbackFunction);
    }

    public void GetAggregatedLevelsInfoInternal(int level_index, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      AddAppDetails(ref data);
      data.Add("level_index", level_index);
      this.callbackMiddleware = callbackFunction;
      Get("/game_sessions/levels_info", data, callbackAggregatedLevelsInfo);
    }

    /// <summary>
    /// After a transport success it hides the busy indicator and parses the body as an array. A
    /// non-200 code shows the raw text in an error box. A transport error shows nothing here and
    /// leaves the indicator visible. The stored callback then runs in every case.
    /// </summary>
    protected int callbackAggregatedLevelsInfo(WWW www) {
      if (string.IsNullOrEmpty(www.error)) {
        BusyIndicatorBox.instance.Hide();
        int code = -1;
        ArrayList data_array = LoadDataArray(www.text, out code);
        if (code != 200) {
          UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK, -1);
        }
      }

      if (this.callbackMiddleware != null)
        this.callbackMiddleware(www);
      return 0;
    }

    public void GetGameSessionsInternal(bool completed, bool available, string player_ids = "", int count_per_page = 20, int page_index = 0, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      AddAppDetails(ref data);
      // Booleans go out as the strings "true" and "false" rather than as bool values.
      if (available)
        data.Add("available", "true");
      else
        data.Add("available", "false");
      if (completed) {
        data.Add("completed", "true");
      } else {
        data.Add("completed", "false");
      }
      // An empty player_ids string sends nothing. A non-empty one is added under the
      // "player_ids" key.
      if (!string.Equals(player_ids, string.Empty))
        data.Add("player_ids", player_ids);
      // Paging defaults to 20 per page starting at page 0 when the public wrapper's defaults are
      // used.
      data.Add("count_per_page", count_per_page);
      data.Add("page_index", page_index);
      if (callbackFunction == null)
        Get("/game_sessions", data, callBackDefault);
      else
        Get("/game_sessions", data, callbackFunction);
    }

    public void GetSessionInfoInternal(string session_id, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      AddAppDetails(ref data);
      data.Add("session_id", session_id);
      if (callbackFunction == null)
        Get("/game_sessions/info", data, callBackDefault);
      else
        Get("/game_sessions/info", data, callbackFunction);
    }

    public void FindSessionsInternal(string session_name, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      AddAppDetails(ref data);
      data.Add("session_name", session_name);
      if (callbackFunction == null)
        Get("/game_session/find", data, callBackDefault);
      else
        Get("/game_session/find", data, callbackFunction);
    }

    public void JoinSessionInternal(string session_id, string session_password, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      AddAppDetails(ref data);
      data.Add("session_id", session_id);
      data.Add("session_password", session_password);
      if (callbackFunction == null)
        Post("/game_sessions/join", data, callBackDefault);
      else
        Post("/game_sessions/join", data, callbackFunction);
    }

    public void UpdateRoundInternal(string session_id, int score, Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      AddAppDetails(ref data);
      data.Add("session_id", session_id);
      data.Add("score", score);
      // The fb_id is attached only when a player is loaded; otherwise the round update is sent
      // with just the session id and score.
      if (PR_Player.Player != null)
        data.Add("fb_id", PR_Player.Player.fb_id);
      if (callbackFunction == null)
        Post("/game_sessions/update_round", data, callBackDefault);
      else
        Post("/game_sessions/update_round", data, callbackFunction);
    }

    public void CheckRoundsInternal(Func<WWW, int> callbackFunction = null) {
      Hashtable data = new Hashtable();
      AddAppDetails(ref data);

      if (callbackFunction == null)
        Get("/game_sessions/check_rounds", data, callBackDefault);
      else
        Get("/game_sessions/check_rounds", data, callbackFunction);
    }

    protected int callBackUpdateCredits(WWW www) {
      if (string.IsNullOrEmpty(www.error)) {
        BusyIndicatorBox.instance.Hide();

        int code = -1;
        Hashtable data = LoadData(www.text, out code);
        if (code == 200) {
          PR_Profile.Player = data.toJson();
          // A banned player gets a message box with no buttons and is logged out. A refresh event
          // fires in both branches, so listeners update either way.
          if (PR_Player.Player.is_banned) {
            UI_MessageBox.instance.Show(null, "ID_Warning", "ID_BannedMessage", MessageBoxType.NO_BUTTONS, -1, true);
            PR_User.Logout();
            PR_Events.FirePlayerRefreshEvent();
          } else {
            PR_Events.FirePlayerRefreshEvent();
          }
        } else {
          UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK, -1, false);
        }
      } else {
        UI_MessageBox.instance.Show(null, "Error", www.error, MessageBoxType.OK, -1, false);
      }

      if (this.callbackMiddleware != null)
        this.callbackMiddleware(www);
      return 0;
    }
    #endregion
  }
}
