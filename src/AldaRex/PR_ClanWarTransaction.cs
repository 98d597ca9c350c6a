/*
 * Holds one clan war score record: score, player ID and name, and game type, all starting at zero
 * or empty.
 */
using UnityEngine;
using System.Collections;

namespace AldaRex
{
    public class PR_ClanWarTransaction : PR_Resource
    {
        public double score = 0;
        public string player_id = string.Empty;
        public string player_name = string.Empty;
        public string game_type = string.Empty;

        public PR_ClanWarTransaction() { }
        /// <summary>
        /// Hands the table to the SetData inherited from PR_Resource, since this class declares no
        /// override of it.
        /// </summary>
        public PR_ClanWarTransaction(Hashtable data)
        {
            SetData(data);
        }
    }
}
