/*
 * Describes a challenge and sends the challenge requests: listing challenges, entering one, adding
 * points, and reading the leaderboard and the player's rank. SetData copies a server Hashtable
 * into the fields. Each static method creates a blank PR_Challenge and runs the matching Internal
 * method. That method builds a Hashtable through PR_Resource.AddAppDetails and calls Get or Post,
 * falling back to this class's private callBackDefault when no callback is passed.
 */
using System;
using System.Collections;
using UnityEngine;
using AldaRex;

namespace AldaRex
{
	public class PR_Challenge : PR_Resource
	{
		public string challenge_id = string.Empty;
		public string title = string.Empty;
		public string prizes = string.Empty;

        public Hashtable icon;
        public int entry_fees;
        public DateTime start_date;
        public DateTime end_date;

        private Func<WWW, int> callbackMiddleware;

        public PR_Challenge () {}
		public PR_Challenge (Hashtable data) {SetData(data);}

		/// <summary>
		/// Overrides PR_Resource's Hashtable SetData, so the Hashtable constructor lands here. icon
		/// stays a nested Hashtable and both dates go through ParseDate.
		/// </summary>
		public override void SetData(Hashtable data)
		{
			challenge_id = PR_Utility.ParseString(data, "challenge_id");
			title = PR_Utility.ParseString(data, "title");
			prizes = PR_Utility.ParseString(data, "prizes");

            icon = PR_Utility.ParseHashtable(data, "icon");
            entry_fees = PR_Utility.ParseInt(data, "entry_fees");
            start_date = PR_Utility.ParseDate(data, "start_date");
            end_date = PR_Utility.ParseDate(data, "end_date");
		}

        ///////////////////////////////////////////////////////////////////
        //getting the list of available challenges

        public static void GetAvailableChallenges(Func<WWW, int> callbackFunction = null)
        {
            PR_Challenge challenge = new PR_Challenge();
            challenge.GetInternal(callbackFunction);
        }

        ///////////////////////////////////////////////////////////////////
        //enter challenge

		public static void EnterChallenge(string challenge_id, Func<WWW, int> callbackFunction = null)
		{
			PR_Challenge challenge = new PR_Challenge ();
			challenge.EnterInternal (challenge_id, callbackFunction);
		}

        ///////////////////////////////////////////////////////////////////
        //adding score

		public static void AddPoints(string challenge_id, int scores_to_add, Func<WWW, int> callbackFunction = null)
		{
            PR_Challenge challenge = new PR_Challenge();
            challenge.AddPointsInternal(challenge_id, scores_to_add, callbackFunction);
		}

        ///////////////////////////////////////////////////////////////////
        //getting the challenge leaderboard information

        public static void GetChallengeLeaderboard(string challenge_id, string country_code, int count_per_page, int page_index, Func<WWW, int> callbackFunction = null)
        {
            // Takes count_per_page before page_index, the reverse of the boss fight methods, so
            // positional callers must keep this order.
            PR_Challenge challenge = new PR_Challenge();
            challenge.GetLeaderboardInternal(challenge_id, country_code, count_per_page, page_index, callbackFunction);
        }

        public static void GetChallengeRanking(string challenge_id, string country_code, Func<WWW, int> callbackFunction = null)
        {
            PR_Challenge challenge = new PR_Challenge();
            challenge.GetRankingInternal(challenge_id, country_code, callbackFunction);
        }

        public void GetInternal(Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();
            PR_Resource.AddAppDetails (ref ht);

            if (callbackFunction == null)
            {
                PR_Resource.Get ("/challenges", ht, callBackDefault);
            }
            else
            {
                PR_Resource.Get ("/challenges", ht, callbackFunction);
            }
        }

        /// <summary>
        /// Logs the response body on success or the error text on failure, and only when
        /// PR_Config.bReleaseVersion is false. Nothing is parsed or shown to the player, and it
        /// always returns 0.
        /// </summary>
        private int callBackDefault(WWW www)
        {
            if (String.IsNullOrEmpty(www.error))
            {
                if (!PR_Config.bReleaseVersion) UnityEngine.Debug.Log(www.text);
            }
            else
            {
                if (!PR_Config.bReleaseVersion) UnityEngine.Debug.Log(www.error);
            }

            return 0;
        }

		public void EnterInternal(string challenge_id, Func<WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable ();
			PR_Resource.AddAppDetails (ref ht);
			ht.Add ("challenge_id", challenge_id);

			if (callbackFunction == null)
			{
				// Entering is a Post to the "/challengers" path, with challenge_id naming the
				// challenge to join.
				PR_Resource.Post ("/challengers", ht, callBackDefault);
			}
			else
			{
				PR_Resource.Post ("/challengers", ht, callbackFunction);
			}
		}

		public void AddPointsInternal(string challenge_id, int scores_to_add, Func<WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable ();
			PR_Resource.AddAppDetails (ref ht);
			ht.Add ("challenge_id", challenge_id);
			// The points are sent as given; zero or negative values are not checked here.
			ht.Add ("scores_to_add", scores_to_add);

			if (callbackFunction == null)
			{
				PR_Resource.Post ("/challenge/scores", ht, callBackDefault);
			}
			else
			{
				// Shares the "/challenge/scores" path with GetLeaderboardInternal: Post adds
				// points here, and Get reads the leaderboard there.
				PR_Resource.Post ("/challenge/scores", ht, callbackFunction);
			}
		}

        /// <summary>
        /// Sends the caller's country_code as given, like GetRankingInternal.
        /// </summary>
        public void GetLeaderboardInternal(string challenge_id, string country_code, int count_per_page, int page_index, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable ();
            PR_Resource.AddAppDetails(ref ht);
            ht.Add ("challenge_id", challenge_id);
            ht.Add ("country_code", country_code);
            ht.Add ("count_per_page", count_per_page);
            ht.Add ("page_index", page_index);

            if (callbackFunction == null)
            {
                PR_Resource.Get ("/challenge/scores", ht, callBackDefault);
            }
            else
            {
                PR_Resource.Get ("/challenge/scores", ht, callbackFunction);
            }
        }

        public void GetRankingInternal(string challenge_id, string country_code, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();
            PR_Resource.AddAppDetails(ref ht);
            ht.Add ("challenge_id", challenge_id);
            // country_code is sent exactly as the caller passes it, with no default filled in on
            // this side.
            ht.Add ("country_code", country_code);

            if (callbackFunction == null)
            {
                PR_Resource.Get ("/challenge/player_rank", ht, callBackDefault);
            }
            else
            {
                PR_Resource.Get ("/challenge/player_rank", ht, callbackFunction);
            }
        }
	}
}
