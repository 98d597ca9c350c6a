/*
 * Gives boss fight scores their own type while reusing PR_TournamentScore's fields and parsing
 * unchanged.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AldaRex
{
    public class PR_BossFightScore: PR_TournamentScore
    {
        // Empty constructor
        public PR_BossFightScore() { }
        public PR_BossFightScore(JObject data) { SetData(data); }
    }
}
