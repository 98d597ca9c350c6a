/*
 * Extends the leaderboard resource with boss fight data and requests. SetData adds the dealer
 * rewards and start date to what PR_Leaderboard parses, and Clone copies only the identifying
 * fields. Each static method creates a blank PR_BossFight and runs a virtual Internal method. That
 * method builds a Hashtable through PR_Resource.AddAppDetails and sends it with PR_Resource.Get or
 * Post. When no callback is given, every Internal method except GetFirstBossFightInternal uses
 * callBackDefault instead. Score writes are skipped unless a player ID is set.
 */
using System;
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AldaRex
{
    public class PR_BossFight : PR_Leaderboard
    {
        public int dealer_credits = 0;
        public int dealer_gems = 0;

        public DateTime start_date;

        public PR_BossFight() { }
        public PR_BossFight(JObject data) { SetData(data); }

        /// <summary>
        /// Copies only my_id, slug, type and secondary_type. dealer_credits, dealer_gems,
        /// start_date and the other fields are not copied into the new object.
        /// </summary>
        public PR_BossFight Clone()
        {
            return new PR_BossFight
            {

                my_id = this.my_id,
                slug = this.slug,
                type = this.type,
                secondary_type = this.secondary_type
            };
        }

        //############################################################
        //SetData

        public override void SetData(JObject data)
        {
            // base.SetData runs first, so the leaderboard fields are parsed from the same object
            // before the boss fight fields are added.
            base.SetData(data);
            dealer_credits = PR_Utility.ParseInt(data, "dealer_credits");
            dealer_gems = PR_Utility.ParseInt(data, "dealer_gems");
            start_date = PR_Utility.ParseDate(data, "start_date");
        }

        //############################################################
        //participate

        public static void Participate(string boss_fight_id, Func<WWW, int> callbackFunction = null)
        {
            // The static methods always construct a PR_BossFight. A subclass that overrides the
            // virtual Internal methods is therefore reached only through its own instance, never
            // through these static methods.
            PR_BossFight bossFight = new PR_BossFight();
            bossFight.ParticipateInternal(boss_fight_id, callbackFunction);
        }

        //############################################################
        //LeaveBossFight

        public static void LeaveBossFight(string boss_fight_id, Func<WWW, int> callbackFunction = null)
        {
            PR_BossFight bossFight = new PR_BossFight();
            bossFight.LeaveBossFightInternal(boss_fight_id, callbackFunction);
        }

        //############################################################
        //Check

        public static void CheckBossFight(string boss_fight_id, Func<WWW, int> callbackFunction = null)
        {
            PR_BossFight bossFight = new PR_BossFight();
            bossFight.CheckBossFightsInternal(boss_fight_id, callbackFunction);
        }

        //############################################################
        //GetFirst

        public static void GetFirstBossFight(string country_code, Func<WWW, int> callbackFunction = null)
        {
            PR_BossFight bossFight = new PR_BossFight();
            bossFight.GetFirstBossFightInternal(country_code, callbackFunction);
        }

        //############################################################
        //GetBossFights

        public static void GetBossFights(string country_code, int page_index = 0, int count_per_page = 10, Func<WWW, int> callbackFunction = null)
        {
            PR_BossFight bossFight = new PR_BossFight();
            bossFight.GetBossFightsInternal(country_code, page_index, count_per_page, callbackFunction);
        }

        //############################################################
        //AddScores

        public static void AddScores(string boss_fight_id, string country_code, string game_type, int scores_to_add, Func<WWW, int> callbackFunction = null)
        {
            PR_BossFight bossFight = new PR_BossFight();
            bossFight.AddScoresInternal(boss_fight_id, country_code, game_type, scores_to_add, callbackFunction);
        }

        //############################################################
        //UpdateScores

        public static void UpdateScores(string boss_fight_id, string country_code, string game_type, int scores_to_update, bool bForce, Func<WWW, int> callbackFunction = null)
        {
            PR_BossFight bossFight = new PR_BossFight();
            bossFight.UpdateScoresInternal(boss_fight_id, country_code, game_type, scores_to_update, bForce, callbackFunction);
        }

        //############################################################
        //LoadLeaderboard

        public static void LoadLeaderboard(string boss_fight_id, string country_code, int page_index = 0, int count_per_page = 10, Func<WWW, int> callbackFunction = null)
        {
            PR_BossFight bossFight = new PR_BossFight();
            bossFight.LoadLeaderboardInternal(boss_fight_id, country_code, page_index, count_per_page, callbackFunction);
        }

        //############################################################
        //GetPlayerRank

        public static void GetPlayerRank(string boss_fight_id, Func<WWW, int> callbackFunction = null)
        {
            PR_BossFight bossFight = new PR_BossFight();
            bossFight.GetPlayerRankInternal(boss_fight_id, callbackFunction);
        }

        public virtual void ParticipateInternal(string boss_fight_id, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();

            PR_Resource.AddAppDetails (ref ht);
            ht.Add ("boss_fight_id", boss_fight_id);

            // Falls back to callBackDefault so the response is still handled when the caller
            // passes no callback; the other methods here follow the same pattern.
            if (callbackFunction == null)
            {
                PR_Resource.Post ("/boss_fight/participate", ht, callBackDefault);
            }
            else
            {
                PR_Resource.Post ("/boss_fight/participate", ht, callbackFunction);
            }
        }

        public virtual void LeaveBossFightInternal(string boss_fight_id, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();

            PR_Resource.AddAppDetails(ref ht);
            ht.Add("boss_fight_id", boss_fight_id);

            if (callbackFunction == null)
            {
                PR_Resource.Post("/boss_fight/quit", ht, callBackDefault);
            }
            else
            {
                PR_Resource.Post("/boss_fight/quit", ht, callbackFunction);
            }
        }

        public virtual void CheckBossFightsInternal(string boss_fight_id, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();

            PR_Resource.AddAppDetails(ref ht);
            ht.Add("boss_fight_id", boss_fight_id);

            if (callbackFunction == null)
            {
                PR_Resource.Get("/boss_fight/check", ht, callBackDefault);
            }
            else
            {
                PR_Resource.Get("/boss_fight/check", ht, callbackFunction);
            }
        }

        public virtual void GetFirstBossFightInternal(string country_code, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();

            PR_Resource.AddAppDetails(ref ht);
            ht.Add("country_code", country_code);

            // Unlike the other methods here, a null callback is passed straight to Get, without
            // the callBackDefault fallback.
            PR_Resource.Get("/boss_fight/first", ht, callbackFunction);
        }

        /// <summary>
        /// Paging defaults to page 0 with 10 entries, the same defaults as the static
        /// GetBossFights.
        /// </summary>
        public virtual void GetBossFightsInternal(string country_code, int page_index = 0, int count_per_page = 10, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();

            PR_Resource.AddAppDetails(ref ht);
            ht.Add("country_code", country_code);
            ht.Add("page_index", page_index);
            ht.Add("count_per_page", count_per_page);

            if (callbackFunction == null)
            {
                PR_Resource.Get("/boss_fights", ht, callBackDefault);
            }
            else
            {
                PR_Resource.Get("/boss_fights", ht, callbackFunction);
            }
        }

        public virtual void AddScoresInternal(string boss_fight_id, string country_code, string game_type, int scores_to_add, Func<WWW, int> callbackFunction = null)
        {
            // With no logged-in player ID nothing is sent and the callback is never called; only a
            // debug log records the skip.
            if (String.IsNullOrEmpty(PR_Player.ID))
            {
                Debug.Log("Need to login to post the scores.");
                return;
            }


            Hashtable ht = new Hashtable();

            PR_Resource.AddAppDetails(ref ht);
            ht.Add("boss_fight_id", boss_fight_id);
            ht.Add("country_code", country_code);
            ht.Add("game_type", game_type);
            // The score is sent as given; zero or negative values are not checked here.
            ht.Add("scores_to_add", scores_to_add);

            if (callbackFunction == null)
            {
                PR_Resource.Post("/boss_fight/scores/add", ht, callBackDefault);
            }
            else
            {
                PR_Resource.Post("/boss_fight/scores/add", ht, callbackFunction);
            }
        }

        public virtual void UpdateScoresInternal(string boss_fight_id, string country_code, string game_type, int scores_to_update, bool bForce, Func<WWW, int> callbackFunction = null)
        {
            // The same login guard as in AddScoresInternal: an empty PR_Player.ID returns before
            // any request is sent, and the callback is never called.
            if (String.IsNullOrEmpty(PR_Player.ID))
            {
                Debug.Log("Need to login to post the scores.");
                return;
            }

            Hashtable ht = new Hashtable();

            PR_Resource.AddAppDetails(ref ht);
            ht.Add("boss_fight_id", boss_fight_id);
            ht.Add("country_code", country_code);
            ht.Add("game_type", game_type);
            ht.Add("scores_to_update", scores_to_update);

            // The flag travels as the text "true" or "false", not as a bool.
            if (bForce)
                ht.Add("force", "true");
            else
                ht.Add("force", "false");

            if (callbackFunction == null)
            {
                // Uses the same path as LoadLeaderboardInternal; the two are told apart only by
                // POST here versus GET there.
                PR_Resource.Post("/boss_fight/scores", ht, callBackDefault);
            }
            else
            {
                PR_Resource.Post("/boss_fight/scores", ht, callbackFunction);
            }
        }

        public virtual void LoadLeaderboardInternal(string boss_fight_id, string country_code, int page_index = 0, int count_per_page = 10, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();

            PR_Resource.AddAppDetails(ref ht);
            ht.Add("boss_fight_id", boss_fight_id);
            ht.Add("country_code", country_code);
            ht.Add("page_index", page_index);
            ht.Add("count_per_page", count_per_page);

            if (callbackFunction == null)
            {
                PR_Resource.Get("/boss_fight/scores", ht, callBackDefault);
            }
            else
            {
                PR_Resource.Get("/boss_fight/scores", ht, callbackFunction);
            }
        }

        public virtual void GetPlayerRankInternal(string boss_fight_id, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();

            PR_Resource.AddAppDetails(ref ht);
            ht.Add("boss_fight_id", boss_fight_id);

            if (callbackFunction == null)
            {
                PR_Resource.Get("/boss_fight/player/level_rank", ht, callBackDefault);
            }
            else
            {
                PR_Resource.Get("/boss_fight/player/level_rank", ht, callbackFunction);
            }
        }
    }
}
