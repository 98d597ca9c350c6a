/*
 * Holds one clan war leaderboard entry: the base score fields plus the war and clan IDs and the
 * clan's JSON object, all read in SetData after the base fields.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

namespace AldaRex
{
    public class PR_ClanWarScore : PR_LeaderboardScore
    {
        public string clan_war_id = string.Empty;
        public string clan_id = string.Empty;
        /// <summary>
        /// Starts as an empty JObject and is replaced by SetData.
        /// </summary>
        public JObject clan = new JObject();
        public PR_ClanWarScore() { }

        public PR_ClanWarScore(JObject data)
        {
            SetData(data);
        }

        public override void SetData(JObject data)
        {
            base.SetData(data);
            clan_war_id = PR_Utility.ParseString(data, "clan_war_id", false);
            clan_id = PR_Utility.ParseString(data, "clan_id", false);
            clan = PR_Utility.ParseHashtable(data, "clan");
        }
    }
}
