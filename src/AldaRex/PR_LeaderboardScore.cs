/*
 * Holds one leaderboard score entry parsed from server JSON: player and user ids, display name,
 * Facebook id, country, platform, bundle code and score. The class only reads data and makes no
 * requests.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using AldaRex;

namespace AldaRex
{
    public class PR_LeaderboardScore : PR_Resource {

        #region VARIABLES
        public string player_id = string.Empty;
        public string user_id = string.Empty;
        public string player_name = string.Empty;
        public string fb_id = string.Empty;
        public string country_code = string.Empty;
        public string platform = string.Empty;
        /// <summary>
        /// Parsed as a double here, whereas PR_Leaderboard parses its bundle_code as an int.
        /// </summary>
        public double bundle_code = 0;
        public double score = 0;
        #endregion

        #region CONSTRUCTORS/DESTRUCTOR
        public PR_LeaderboardScore() { }
        
        public PR_LeaderboardScore(JObject data) {
            SetData(data);
        }
        #endregion

        #region OVERRIDDEN
        /// <summary>
        /// PR_Resource.SetData runs first to fill the base fields. Each entry field is then read by
        /// its key from the same object.
        /// </summary>
        public override void SetData(JObject data) {
            base.SetData(data);
            this.player_id = PR_Utility.ParseString(data, "player_id");
            this.user_id = PR_Utility.ParseString(data, "user_id");
            this.player_name = PR_Utility.ParseString(data, "player_name");
            this.fb_id = PR_Utility.ParseString(data, "fb_id");
            this.country_code = PR_Utility.ParseString(data, "country_code");
            this.platform = PR_Utility.ParseString(data, "platform");
            this.bundle_code = PR_Utility.ParseDouble(data, "bundle_code");
            this.score = PR_Utility.ParseDouble(data, "score");

        }
        #endregion

    }
}
