/*
 * Turns one in-game gift transaction JSON object into typed fields: the sender and receiver ids,
 * their names and Facebook ids, the gift id, and the nested gift. The nested gift is kept twice,
 * as its raw JObject and as a PR_IngameGift built from that same object. After SetData, both views
 * therefore describe the same data.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace AldaRex {
    public class PR_IngameGiftTransaction : PR_Resource {
        #region VARIABLES
        public string player_id_from = string.Empty;
        public string player_id_to = string.Empty;
        public string sender_name = string.Empty;
        public string receiver_name = string.Empty;
        public string sender_fb_id = string.Empty;
        public string receiver_fb_id = string.Empty;
        public string ingame_gift_id = string.Empty;

        public JObject ingame_gift = new JObject();
        public PR_IngameGift ingameGift = new PR_IngameGift();
        #endregion

        #region CONSTRUCTORS/DESTRUCTOR
        public PR_IngameGiftTransaction() { }
        
        /// <summary>
        /// All filling happens in SetData. The parameterless constructor leaves every string empty
        /// and both gift fields at their empty defaults.
        /// </summary>
        public PR_IngameGiftTransaction(JObject data) {
            SetData(data);
        }
        #endregion

        #region OVERRIDDEN
        public override void SetData(JObject data) {
            base.SetData(data);
            this.player_id_from = PR_Utility.ParseString(data, "player_id_from");
            this.player_id_to = PR_Utility.ParseString(data, "player_id_to");
            this.sender_name = PR_Utility.ParseString(data, "sender_name");
            this.receiver_name = PR_Utility.ParseString(data, "receiver_name");
            this.sender_fb_id = PR_Utility.ParseString(data, "sender_fb_id");
            this.receiver_fb_id = PR_Utility.ParseString(data, "receiver_fb_id");
            this.ingame_gift_id = PR_Utility.ParseString(data, "ingame_gift_id");

            // This must stay before the next line, which builds the typed gift from this same
            // object.
            this.ingame_gift = PR_Utility.ParseHashtable(data, "ingame_gift");

            this.ingameGift = new PR_IngameGift(ingame_gift);
        }
        #endregion

    }
}
