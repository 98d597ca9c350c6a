/*
 * Holds one boss fight score transaction. The Hashtable constructor passes its data to the
 * inherited SetData, because this class declares no SetData of its own.
 */
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AldaRex
{
    public class PR_BossFightTransaction : PR_Resource
    {
        public string player_id = string.Empty;
        public string player_name = string.Empty;
        public string game_type = string.Empty;
        public double score = 0.0f;

        public PR_BossFightTransaction() { }
        public PR_BossFightTransaction(Hashtable data) { SetData(data); }
    }
}
