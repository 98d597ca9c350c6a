/*
 * Wraps the clan war server calls and holds one clan war's data read from JSON. Each public static
 * method creates a fresh PR_ClanWar and calls its matching Internal method. That method builds a
 * Hashtable, first through PR_Resource.AddAppDetails, then with its own keys, and sends it to a
 * fixed path with PR_Resource.Get or Post. The caller's callback receives the WWW response, and
 * when none is passed the inherited callBackDefault is used instead. SetData fills the base
 * leaderboard fields and then the clans list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Newtonsoft.Json.Linq;

namespace AldaRex
{
    public class PR_ClanWar : PR_Leaderboard
    {
        /// <summary>
        /// Starts as an empty list, so an instance made with the no-argument constructor never
        /// holds null here until SetData replaces it.
        /// </summary>
        public List<string> clans = new List<string>();
        public PR_ClanWar() { }

        /// <summary>
        /// Fills the object straight from server JSON through the overridable SetData.
        /// </summary>
        public PR_ClanWar(JObject data)
        {
            SetData(data);
        }

        /// <summary>
        /// Base fields are read first, then the "clans" array is converted into a string list that
        /// replaces the old list rather than appending to it.
        /// </summary>
        public override void SetData(JObject data)
        {
            base.SetData(data);
            clans = PR_Utility.ParseArray(data, "clans", 0).ToObject<List<string>>();
        }

        /// <summary>
        /// Copies only my_id, slug, type and secondary_type, so the copy's clans is its own new
        /// empty list, not the source's.
        /// </summary>
        public PR_ClanWar Clone()
        {
            PR_ClanWar ct = new PR_ClanWar();
            ct.my_id = my_id;
            ct.slug = slug;
            ct.type = type;
            ct.secondary_type = secondary_type;
            return ct;
        }

        /// <summary>
        /// The static entry points spare callers an instance; each builds a throwaway PR_ClanWar
        /// only to reach the instance method, and any result comes back through the callback, not a
        /// return value.
        /// </summary>
        public static void Participate( string clan_war_id, System.Func<WWW, int> callbackFunction = null)
		{
			PR_ClanWar ct = new PR_ClanWar();
			ct.ParticipateInternal( clan_war_id, callbackFunction);
		}

		public static void LeaveClanWar(string clan_war_id, System.Func<WWW, int> callbackFunction = null)
		{
			PR_ClanWar ct = new PR_ClanWar();
			ct.LeaveClanWarInternal(clan_war_id, callbackFunction);
		}

		public static void CheckClanWar(string clan_war_id, System.Func<WWW, int> callbackFunction = null)
		{
			PR_ClanWar ct = new PR_ClanWar();
			ct.CheckClanWarsInternal(clan_war_id, callbackFunction);
		}

		public static void GetClanWars( string country_code, int page_index = 0, int count_per_page = 10, System.Func<WWW, int> callbackFunction = null)
		{
			PR_ClanWar ct = new PR_ClanWar();
			ct.GetClanWarsInternal( country_code, page_index, count_per_page, callbackFunction);
		}

		public static void UpdateClanWarMembers(string clan_war_id, System.Func<WWW, int> callbackFunction = null)
		{
			PR_ClanWar ct = new PR_ClanWar();
			ct.UpdateClanWarMembersInternal(clan_war_id, callbackFunction);
		}

		public static void AddScores( string clan_war_id, string country_code, string game_type, int scores_to_add, bool check_participate, System.Func<WWW, int> callbackFunction = null)
		{
			PR_ClanWar ct = new PR_ClanWar();
			ct.AddScoresInternal( clan_war_id, country_code, game_type, scores_to_add, check_participate, callbackFunction);
		}

		public static void UpdateScores( string clan_war_id, string country_code, string game_type, int scores_to_update, bool bForce, bool check_participate, System.Func<WWW, int> callbackFunction = null)
		{
			PR_ClanWar ct = new PR_ClanWar();
			ct.UpdateScoresInternal(clan_war_id, country_code, game_type, scores_to_update, bForce, check_participate, callbackFunction);
		}

		public static void LoadLeaderboard(string clan_war_id, string country_code, int page_index = 0, int count_per_page = 10, System.Func<WWW, int> callbackFunction = null)
		{
			PR_ClanWar ct = new PR_ClanWar();
			ct.LoadLeaderboardInternal(clan_war_id, country_code, page_index, count_per_page, callbackFunction);
		}

		public static void GetPlayerRank(string clan_war_id, System.Func<WWW, int> callbackFunction = null)
		{
			PR_ClanWar ct = new PR_ClanWar();
			ct.GetPlayerRankInternal(clan_war_id, callbackFunction);
		}

		/// <summary>
		/// App details go in before clan_war_id because Hashtable.Add throws on a repeated key, so
		/// AddAppDetails must not already set that key.
		/// </summary>
		public void ParticipateInternal(string clan_war_id, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable requestParams = new Hashtable ();
			PR_Resource.AddAppDetails (ref requestParams);

			requestParams.Add("clan_war_id", clan_war_id);

			if (callbackFunction == null)
			{
				PR_Resource.Post("/clan_war/participate", requestParams, callBackDefault);
			}
			else
			{
				PR_Resource.Post("/clan_war/participate", requestParams, callbackFunction);
			}
		}

		/// <summary>
		/// The parameter is named clan_war but is sent under the same clan_war_id key as the other
		/// calls, to the quit path.
		/// </summary>
		public void LeaveClanWarInternal(string clan_war, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable requestParams = new Hashtable ();
			PR_Resource.AddAppDetails (ref requestParams);

			requestParams.Add("clan_war_id", clan_war);

			if (callbackFunction == null)
			{
				PR_Resource.Post("/clan_war/quit", requestParams, callBackDefault);
			}
			else
			{
				PR_Resource.Post("/clan_war/quit", requestParams, callbackFunction);
			}
		}

		/// <summary>
		/// This read-only check uses Get where the membership changes use Post.
		/// </summary>
		public void CheckClanWarsInternal(string clan_war_id, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable requestParams = new Hashtable ();
			PR_Resource.AddAppDetails (ref requestParams);

			requestParams.Add("clan_war_id", clan_war_id);

			if (callbackFunction == null)
			{
				PR_Resource.Get("/clan_war/check", requestParams, callBackDefault);
			}
			else
			{
				PR_Resource.Get("/clan_war/check", requestParams, callbackFunction);
			}
		}

		/// <summary>
		/// Paging values pass through unchecked: with the defaults the request carries page_index 0
		/// and count_per_page 10, and zero or negative values reach the server as given.
		/// </summary>
		public void GetClanWarsInternal(string country_code, int page_index = 0, int count_per_page = 10, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable requestParams = new Hashtable ();
			PR_Resource.AddAppDetails (ref requestParams);

			requestParams.Add("country_code", country_code);
			requestParams.Add("page_index", page_index);
			requestParams.Add("count_per_page", count_per_page);
			if (callbackFunction == null)
			{
				PR_Resource.Get("/clan_wars", requestParams, callBackDefault);
			}
			else
			{
				PR_Resource.Get("/clan_wars", requestParams, callbackFunction);
			}
		}

		public void UpdateClanWarMembersInternal(string clan_war_id, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable requestParams = new Hashtable ();
			PR_Resource.AddAppDetails (ref requestParams);

			requestParams.Add("clan_war_id", clan_war_id);

			if (callbackFunction == null)
			{
				PR_Resource.Post("/clan_war/members/update", requestParams, callBackDefault);
			}
			else
			{
				PR_Resource.Post("/clan_war/members/update", requestParams, callbackFunction);
			}
		}

		public void AddScoresInternal(string clan_war_id, string country_code, string game_type, int scores_to_add, bool check_participate, System.Func<WWW, int> callbackFunction = null)
		{
			// With no player ID the method only logs and returns, so neither the given callback
			// nor callBackDefault runs and the caller gets no signal beyond the log.
			if (string.IsNullOrEmpty (PR_Player.ID))
			{
				Debug.Log ("Need to login to post the scores.");
				return;
			}
			Hashtable requestParams = new Hashtable ();
			PR_Resource.AddAppDetails (ref requestParams);

			requestParams.Add("clan_war_id", clan_war_id);
			requestParams.Add("country_code", country_code);
			requestParams.Add("game_type", game_type);
			// The score goes in as an int value, while the flag below goes as the string "true" or
			// "false".
			requestParams.Add("scores_to_add", scores_to_add);
			if (check_participate)
			{
				requestParams.Add("check_participate", "true");
			}
			else
			{
				requestParams.Add("check_participate", "false");
			}
			if (callbackFunction == null)
			{
				PR_Resource.Post("/clan_war/scores/add", requestParams, callBackDefault);
			}
			else
			{
				PR_Resource.Post("/clan_war/scores/add", requestParams, callbackFunction);
			}
		}

		/// <summary>
		/// Differs from AddScoresInternal in the scores_to_update key, the extra force flag and the
		/// /clan_war/scores path, and has the same login guard with no callback on failure.
		/// </summary>
		public void UpdateScoresInternal(string clan_war_id, string country_code, string game_type, int scores_to_update, bool bForce, bool check_participate, System.Func<WWW, int> callbackFunction = null)
		{
			if (string.IsNullOrEmpty (PR_Player.ID))
			{
				Debug.Log ("Need to login to post the scores.");
				return;
			}
			Hashtable requestParams = new Hashtable ();
			PR_Resource.AddAppDetails (ref requestParams);

			requestParams.Add("clan_war_id", clan_war_id);
			requestParams.Add("country_code", country_code);
			requestParams.Add("game_type", game_type);
			requestParams.Add("scores_to_update", scores_to_update);
			if (check_participate)
			{
				requestParams.Add("check_participate", "true");
			}
			else
			{
				requestParams.Add("check_participate", "false");
			}

			// force is always sent, as "true" or "false", and is never left out.
			if(bForce)
				requestParams.Add("force", "true");
			else
				requestParams.Add("force", "false");

			if (callbackFunction == null)
			{
				PR_Resource.Post("/clan_war/scores", requestParams, callBackDefault);
			}
			else
			{
				PR_Resource.Post("/clan_war/scores", requestParams, callbackFunction);
			}
		}

		/// <summary>
		/// Uses Get on the same path that UpdateScoresInternal posts to, and unlike the score
		/// writes it makes no login check.
		/// </summary>
		public void LoadLeaderboardInternal(string clan_war_id, string country_code, int page_index = 0, int count_per_page = 10, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable requestParams = new Hashtable ();
			PR_Resource.AddAppDetails (ref requestParams);

			requestParams.Add("clan_war_id", clan_war_id);
			requestParams.Add("country_code", country_code);
			requestParams.Add("page_index", page_index);
			requestParams.Add("count_per_page", count_per_page);

			if (callbackFunction == null)
			{
				PR_Resource.Get("/clan_war/scores", requestParams, callBackDefault);
			}
			else
			{
				PR_Resource.Get("/clan_war/scores", requestParams, callbackFunction);
			}
		}

		/// <summary>
		/// Beyond the app details, only clan_war_id is sent, with Get to the rankings path.
		/// </summary>
		public void GetPlayerRankInternal(string clan_war_id, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable requestParams = new Hashtable ();
			PR_Resource.AddAppDetails (ref requestParams);

			requestParams.Add("clan_war_id", clan_war_id);

			if (callbackFunction == null)
			{
				PR_Resource.Get("/clan_war/rankings", requestParams, callBackDefault);
			}
			else
			{
				PR_Resource.Get("/clan_war/rankings", requestParams, callbackFunction);
			}
		}

	}
}
