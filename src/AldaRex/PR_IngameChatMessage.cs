/*
 * Holds one in-game chat phrase in English and Myanmar and returns the one that matches the
 * player's language setting.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using System;

namespace AldaRex {
  public class PR_IngameChatMessage : PR_Resource {
    public string message_en = string.Empty;
    public string message_mm = string.Empty;
    /// <summary>
    /// Constructor: set json data info on this object
    /// </summary>
    public PR_IngameChatMessage(JObject data) : base() {
      SetData(data);
    }

    /// <summary>
    /// Reads only the two message keys; every other field keeps its constructed default.
    /// </summary>
    public override void SetData(JObject data) {
      message_mm = PR_Utility.ParseString(data, "message_mm");
      message_en = PR_Utility.ParseString(data, "message_en");
    }

    public string LocalisedMessage {
      get {
        // The comparison is exact and ordinal, so any other value, including a different casing or
        // null, falls back to English.
        if (string.Equals(PlayerProfile.Language, "Myanmar", StringComparison.Ordinal))
          return message_mm;
        else
          return message_en;
      }
    }
  }
}
