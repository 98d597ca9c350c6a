/*
 * Parses, posts and queries per-level scores. Each static entry point builds a throwaway
 * PR_LevelScore and calls the matching Internal method. That method puts app details and request
 * parameters into a Hashtable and sends it with the inherited Get or Post. Uploads through
 * UpdateScores are answered via callbackUpdateScores. On a failed request for a logged-in user, it
 * marks the profile for sync and appends the upload to an offline cache file, then forwards the
 * response. The other requests use the caller's callback, or callBackDefault when none is given.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using AldaRex;
using UnityEngine;

namespace AldaRex {
    public class PR_LevelScore : PR_Resource {

        #region VARIABLES
        public string level_type = string.Empty;
        public string fb_id = string.Empty;
        public string player_id = string.Empty;
        public string player_name = string.Empty;
        public string country_code = string.Empty;
        public string profile_picture = string.Empty;
        public double score = 0;
        public int level_index = 0;
        /// <summary>
        /// Left null by the parameterless constructor. UpdateScoreWithCustomData calls ToString on
        /// it, so it must be set before that call.
        /// </summary>
        public JObject custom_data;
        #endregion

        #region CONSTRUCTORS/DESTRUCTOR
        public PR_LevelScore() { }
        
        public PR_LevelScore(JObject data) {
            SetData(data);
        }
        #endregion

        #region OVERRIDDEN
        public override void SetData(JObject data) {
            base.SetData(data);
            level_type = PR_Utility.ParseString(data, "level_type");
            fb_id = PR_Utility.ParseString(data, "fb_id");
            player_id = PR_Utility.ParseString(data, "player_id");
            player_name = PR_Utility.ParseString(data, "player_name");
            country_code = PR_Utility.ParseString(data, "country_code");
            profile_picture = PR_Utility.ParseString(data, "profile_picture");
            score = PR_Utility.ParseDouble(data, "score");
            level_index = PR_Utility.ParseInt(data, "level_index");
            custom_data = PR_Utility.ParseHashtable(data,"custom_data");
        }

        /// <summary>
        /// Serialises only score, level_index and custom_data, leaving out the player and country
        /// fields.
        /// </summary>
        public String toJSON()
        {
            Hashtable data = new Hashtable();
            data.Add("score", score);
            data.Add("level_index", level_index);
            data.Add("custom_data", custom_data);
            return data.toJson();
        }

        #endregion

        #region PUBLIC FUNCTIONS

        // Methods for calls - Callbacks
        private Func<WWW, int> callbackMiddleware;
        /// <summary>
        /// Holds the caller's callback and the payload to cache on failure. UpdateScoreInternal
        /// sets both before posting, and callbackUpdateScores reads them when the response arrives.
        /// </summary>
        private Hashtable offlineQueue;
        /// <summary>
        /// levelIndex defaults to -1 and is sent as is; overwrite defaults to false.
        /// </summary>
        public static void UpdateScores(int score, int levelIndex = -1, bool overwrite = false, Func<WWW, int> callbackFunction = null) {
            PR_LevelScore s = new PR_LevelScore();
            s.UpdateScoreInternal(score, levelIndex, overwrite, callbackFunction);
        }
        public static void GetScores(ScoreType type, string country_code, string strFBIDs, int level_index, int page_index = 1, int count_per_page = 10, Func<WWW, int> callbackFunction = null) {
            PR_LevelScore s = new PR_LevelScore();
            s.GetScoresInternal(type, country_code, strFBIDs, level_index, page_index, count_per_page, callbackFunction);
        }

        public static void GetRanking(ScoreType type, string country_code, string strFBIDs, int level_index, Func<WWW, int> callbackFunction = null)
        {
            PR_LevelScore s = new PR_LevelScore();
            s.GetRankingInternal(type, country_code, strFBIDs, level_index, callbackFunction);
        }

        public static void GetPlayerScores(Func<WWW, int> callbackFunction = null) {
            PR_LevelScore s = new PR_LevelScore();
            s.GetPlayerScoresInternal(callbackFunction);
        }

        // Call Backs
        public void UpdateScoreInternal(int score, int levelIndex = -1, bool overwrite = false, Func<WWW, int> callbackFunction = null) {
            // Without a player, nothing is sent and the callback never runs; the only trace is a
            // log message.
            if (PR_Player.Player == null) {
                Debug.Log("Player needs to login to post scores!");
                return;
            }

            // This is the request payload. The cache copy built below repeats the four score
            // fields but has no app details and no overwrite flag.
            Hashtable data = new Hashtable();
            AddAppDetails(ref data);
            data.Add("score", score);
            data.Add("fb_id", PR_Player.Player.fb_id);
            data.Add("level_index", levelIndex);
            data.Add("country_code", PR_User.Locale);
            // Type and payload also go into shared globals; the failure callback builds the
            // offline cache entry from this instance's own copy, so a second upload cannot
            // overwrite it.
            GlobalVariables.type = "level_scores";

            Hashtable jsonQueue = new Hashtable();
            jsonQueue.Add("score", score);
            jsonQueue.Add("fb_id", PR_Player.Player.fb_id);
            jsonQueue.Add("level_index", levelIndex);
            jsonQueue.Add("country_code", PR_User.Locale);
            GlobalVariables.custom_data = jsonQueue;
            offlineQueue = jsonQueue;

            if (overwrite) {
                data.Add("overwrite", "true");
            } else {
                data.Add("overwrite", "false");
            }

            // Stored on the instance because Post receives callbackUpdateScores instead, which
            // forwards to this after handling any failure.
            callbackMiddleware = callbackFunction;

            Post("/player/level_scores", data, this.callbackUpdateScores);
        }

        /// <summary>
        /// Sends this instance's own score, level_index and custom_data instead of parameters, so
        /// the object must be filled first, for example by SetData. Unlike UpdateScores, it has no
        /// player check and no offline caching on failure. PR_Player.Player and custom_data must
        /// both be non-null.
        /// </summary>
        public void UpdateScoreWithCustomData(bool bOverwrite, Func<WWW, int> callbackFunction = null) {
            Hashtable data = new Hashtable();
            AddAppDetails(ref data);
            data.Add("score", score);
            data.Add("fb_id", PR_Player.Player.fb_id);
            data.Add("level_index", level_index);
            data.Add("country_code", PR_User.Locale);
            // custom_data is sent as its JSON text, not as a nested object.
            data.Add("custom_data", custom_data.ToString());
            if(bOverwrite) {
                data.Add("overwrite", "true");
            } else {
                data.Add("overwrite", "false");
            }

            if(callbackFunction == null) {
                Post("/player/level_scores", data, this.callBackDefault);
            } else {
                Post("/player/level_scores", data, callbackFunction);
            }
        }
        
        /// <summary>
        /// Global and Facebook lookups ignore the country_code argument and send "all"; any other
        /// type sends the given code. Paging defaults to page 1 with ten per page. fb_ids is added
        /// only for a non-empty strFBIDs, so a null or empty value sends no Facebook filter.
        /// </summary>
        public void GetScoresInternal(ScoreType type, string country_code, string strFBIDs, int level_index, int page_index = 1, int count_per_page = 10, Func<WWW, int> callbackFunction = null) {
            Hashtable data = new Hashtable();
            AddAppDetails(ref data);

            data.Add("level_index", level_index);
            data.Add("page_index", page_index);
            data.Add("count_per_page", count_per_page);
            if (type == ScoreType.Global || type == ScoreType.Facebook) {
                data.Add("country_code", "all");
            } else {
                data.Add("country_code", country_code);
            }

            if (!string.IsNullOrEmpty(strFBIDs)) {
                data.Add("fb_ids", strFBIDs);
            }

            if(callbackFunction != null)
                Get("/player/level_scores", data, callbackFunction);
            else
                Get("/player/level_scores", data, this.callBackDefault);
        }

        /// <summary>
        /// Sends only the app details, with no score or level parameters.
        /// </summary>
        public void GetPlayerScoresInternal(Func<WWW, int> callbackFunction = null) {
            Hashtable data = new Hashtable();
            AddAppDetails(ref data);

            if(callbackFunction == null) Get("/player/scores", data, this.callBackDefault);
            else Get("/player/scores", data, callbackFunction);
        }

        /// <summary>
        /// Follows the same country and fb_ids rules as GetScoresInternal, but has no paging and
        /// queries the rank path.
        /// </summary>
        public void GetRankingInternal(ScoreType type, string country_code, string strFBIDs, int level_index, Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            AddAppDetails(ref data);

            data.Add("level_index", level_index);
            if (type == ScoreType.Global || type == ScoreType.Facebook) {
                data.Add("country_code", "all");
            } else {
                data.Add("country_code", country_code);
            }

            if (!string.IsNullOrEmpty(strFBIDs)) {
                data.Add("fb_ids", strFBIDs);
            }

            if(callbackFunction == null) {
                Get("/player/level_rank", data, this.callBackDefault);
            } else {
                Get("/player/level_rank", data, callbackFunction);
            }
        }

        /// <summary>
        /// Runs for every upload response. On a non-null error, it caches only when
        /// PR_User.LoggedIn is true; a failure while logged out is not stored. The cache entry
        /// wraps the queued payload under cache_type "level_scores" and is added to
        /// level-caches.data as JSON. The caller's callback then runs on success and on failure
        /// alike. Its return value is ignored, and this method returns 0.
        /// </summary>
        private int callbackUpdateScores(WWW www)
        {
            if (www.error != null)
            {
                if(PR_User.LoggedIn)
                {
                    PlayerProfile.NeedSync = true;
                    Hashtable data = new Hashtable();
                    data.Add("cache_type", "level_scores");
                    data.Add("data", offlineQueue);
                    PR_OfflineCacheManager.AddToOfflineCache("level-caches.data", data.toJson());
                }  
            }
            if (callbackMiddleware != null)
            {
                callbackMiddleware(www);
            }
            return 0;
        }

        #endregion

    }
}
