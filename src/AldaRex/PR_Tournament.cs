/*
 * Sends the tournament HTTP requests, on top of the leaderboard data type. Each public static
 * method creates a throwaway PR_Tournament and forwards to a virtual ...Internal method. Because
 * the static helpers always create PR_Tournament, a subclass override takes effect only when it is
 * called on an instance of that subclass. Each ...Internal method starts its Hashtable with
 * AddAppDetails, adds its own keys, and falls back to callBackDefault when the callback is null.
 * The two methods that write scores return early, without calling any callback, when PR_Player.ID
 * is empty.
 */
using System;
using System.Collections;

using UnityEngine;
using Newtonsoft.Json.Linq;

namespace AldaRex
{
	// You can inherit this class too.
	public class PR_Tournament : PR_Leaderboard
	{
        public PR_Tournament() : base()
        {
        }

		/// <summary>
		/// SetData runs after the base constructor, so values from data overwrite the base
		/// defaults.
		/// </summary>
		public PR_Tournament (JObject data) : base()
		{
            SetData(data);
		}

        /// <summary>
        /// Copies only the id, slug, type and secondary_type; every other inherited field keeps its
        /// default on the copy.
        /// </summary>
        public PR_Tournament Clone()
        {
            PR_Tournament tournament = new PR_Tournament();

            tournament.my_id = this.my_id;
            tournament.slug = this.slug;
            tournament.type = this.type;
            tournament.secondary_type = this.secondary_type;

            return tournament;
        }

        #region Public functions

        public static void Participate (string tournament_id,
                                 Func<WWW,int> callbackFunction=null)
        {
            PR_Tournament tournament = new PR_Tournament();

            tournament.ParticipateInternal(tournament_id,callbackFunction);
        }

        public static void LeaveTournament (string tournament_id,
                                            Func<WWW,int> callbackFunction=null)
        {
            PR_Tournament tournament = new PR_Tournament();

            tournament.LeaveTournamentInternal(tournament_id,callbackFunction);
        }

	    public static void CheckTournament(string tournament_id,
	                                       Func<WWW, int> callbackFunction = null)
	    {
	        PR_Tournament tournament = new PR_Tournament();

	        tournament.CheckTournamentsInternal(tournament_id, callbackFunction);
	    }

        public static void GetTournaments(string country_code,
		                                   int    page_index = 0,
		                                   int    count_per_page = 10,
		    								Func<WWW,int> callbackFunction=null)
        {
			PR_Tournament Tournament = new PR_Tournament();

			Tournament.GetTournamentsInternal(country_code,page_index,count_per_page,callbackFunction);
		}

		/// <summary>
		/// check_participate is sent as the string "true" or "false"; the login check lives in
		/// AddScoresInternal.
		/// </summary>
		public static void AddScores(string tournament_id,  
		                             string country_code, 
		                             string game_type,
		                             int    scores_to_add,
		                             bool   check_participate,
                                     Func<WWW,int> callbackFunction = null)
		{
			PR_Tournament Tournament = new PR_Tournament();

			Tournament.AddScoresInternal(tournament_id,country_code,game_type,scores_to_add,check_participate,callbackFunction);
		}

		/// <summary>
		/// bForce is sent under the key "force", and the login check lives in UpdateScoresInternal.
		/// </summary>
		public static void UpdateScores (string tournament_id,
		                                 string country_code, 
		                                 string game_type, 
		                                 int    scores_to_update, 
		                                 bool   bForce, 
		                                 bool check_participate,
										 Func<WWW,int> callbackFunction=null)
		{
			PR_Tournament Tournament = new PR_Tournament();
			
			Tournament.UpdateScoresInternal(tournament_id,country_code,game_type,scores_to_update,bForce,check_participate,callbackFunction);
		}

		/// <summary>
		/// Reads /tournament/scores with Get, the same path that UpdateScoresInternal writes to
		/// with Post.
		/// </summary>
		public static void LoadLeaderboard (string tournament_id,
		                                    string country_code,
		                                    int     page_index      = 0,
		                                    int     count_per_page  = 10,
                                            Func<WWW,int> callbackFunction=null)
		{
			PR_Tournament Tournament = new PR_Tournament();

			Tournament.LoadLeaderboardInternal(tournament_id,country_code,page_index,count_per_page,callbackFunction);
		}

		public static void GetPlayerRank (string   tournament_id,
		                           Func<WWW,int> callbackFunction = null)
		{
			PR_Tournament Tournament = new PR_Tournament();
			
			Tournament.GetPlayerRankInternal(tournament_id,callbackFunction);
		}

        #endregion

        #region internal functions


        /// <summary>
        /// Virtual so that a subclass can change the request; this version posts only the
        /// tournament id.
        /// </summary>
        public virtual void ParticipateInternal (string tournament_id,
										Func<WWW,int> callbackFunction=null)
		{
			Hashtable param = new Hashtable();
			
			AddAppDetails (ref param);
			
			param.Add("tournament_id",tournament_id);
			
			if (callbackFunction == null) 
			{
				Post("/tournament/participate", param, callBackDefault);
			} 
			else 
			{
				Post("/tournament/participate", param, callbackFunction);
			}
		}

        public virtual void LeaveTournamentInternal (string tournament_id,
                                        Func<WWW,int> callbackFunction=null)
        {
            Hashtable param = new Hashtable();
            
            AddAppDetails (ref param);
            
            param.Add("tournament_id",tournament_id);
            
            if (callbackFunction == null) 
            {
                Post("/tournament/quit", param, callBackDefault);
            } 
            else 
            {
                Post("/tournament/quit", param, callbackFunction);
            }
        }

					
		/// <summary>
		/// Sends only the tournament id, as a Get request, to /tournament/check.
		/// </summary>
		public virtual void CheckTournamentsInternal (string tournament_id,
		                                      Func<WWW,int> callbackFunction=null)
		{
			Hashtable param = new Hashtable();
			
			AddAppDetails (ref param);
			
			param.Add("tournament_id",tournament_id);
			
			if (callbackFunction == null) 
			{
				Get("/tournament/check",param, callBackDefault);
			} 
			else 
			{
				Get("/tournament/check",param, callbackFunction);
			}
		}

        /// <summary>
        /// Unlike the other requests here, this one has no tournament id; country_code and the
        /// paging values select the list.
        /// </summary>
        public virtual void GetTournamentsInternal (string   country_code, 
		                                            int    page_index = 0, 
		                                            int    count_per_page = 10,
		                                            Func<WWW,int> callbackFunction=null)
		{
			Hashtable param = new Hashtable();
			
			AddAppDetails (ref param);
			
			param.Add("country_code",country_code);
			param.Add("page_index",page_index);
			param.Add("count_per_page",count_per_page);
			
			if (callbackFunction == null) 
			{
				Get("/tournaments",param, callBackDefault);
			} 
			else 
			{
				Get("/tournaments",param, callbackFunction);
			}
		}
		
		public virtual void AddScoresInternal(string tournament_id,
		                                     string country_code, 
		                                     string game_type,
		                                     int    scores_to_add,
		                                     bool   check_participate,
                                             Func<WWW,int> callbackFunction = null)
		{		

			// A missing login is only logged. No request is sent and no callback is called,
			// callBackDefault included, so a caller waiting on it gets no reply.
			if(string.IsNullOrEmpty(PR_Player.ID))
			{
				Debug.Log("Need to login to post the scores.");
				return;
			}
			
			Hashtable param = new Hashtable();
			
			AddAppDetails (ref param);
			
			param.Add("tournament_id",tournament_id);
			param.Add("country_code",country_code);
			param.Add("game_type",game_type);
			param.Add("scores_to_add",scores_to_add);
			// The flag is sent as the string "true" or "false", not as a bool.
			if(check_participate)
				param.Add("check_participate","true");
			else
				param.Add("check_participate","false");
						
			if (callbackFunction == null) 
			{
				Post("/tournament/scores/add", param, callBackDefault);
			} 
			else 
			{
				Post("/tournament/scores/add", param, callbackFunction);
			}
		}

		/// <summary>
		/// Uses the same login guard as AddScoresInternal, but sends scores_to_update to
		/// /tournament/scores instead of scores_to_add to /tournament/scores/add.
		/// </summary>
		public virtual void UpdateScoresInternal (string tournament_id,
		                                          string country_code, 
		                                          string game_type, 
		                                          int    scores_to_update, 
		                                          bool   bForce, 
		                                          bool   check_participate,
		                                          Func<WWW,int> callbackFunction = null)
		{		
			if(string.IsNullOrEmpty(PR_Player.ID))
			{
				Debug.Log("Need to login to post the scores.");
				return;
			}
			
			Hashtable param = new Hashtable();
			
			AddAppDetails (ref param);
			
			param.Add("tournament_id",tournament_id);
			param.Add("country_code",country_code);
			param.Add("game_type",game_type);
			param.Add("scores_to_update",scores_to_update);

			// Both flags become strings; e.g. bForce true and check_participate false give force
			// "true" and check_participate "false".
			if(bForce)
				param.Add("force","true");
			else
				param.Add("force","false");
			
			if(check_participate)
				param.Add("check_participate","true");
			else
				param.Add("check_participate","false");
			
			
			if (callbackFunction == null) 
			{
				Post("/tournament/scores", param, callBackDefault);
			} 
			else 
			{
				Post("/tournament/scores", param, callbackFunction);
			}
		}

		/// <summary>
		/// The paging defaults ask for page 0 with 10 rows for the given tournament and country.
		/// </summary>
		public virtual void LoadLeaderboardInternal (string tournament_id,
		                                             string country_code, 
		                                             int    page_index = 0, 
		                                             int    count_per_page = 10,
		                                             Func<WWW,int> callbackFunction=null)
		{
			Hashtable param = new Hashtable();
			
			AddAppDetails (ref param);
			
			param.Add("tournament_id",tournament_id);
			param.Add("country_code",country_code);
			param.Add("page_index",page_index);
			param.Add("count_per_page",count_per_page);
			
			if (callbackFunction == null) 
			{
				Get("/tournament/scores",param, callBackDefault);
			} 
			else 
			{
				Get("/tournament/scores",param, callbackFunction);
			}
		}

		/// <summary>
		/// Sends only the tournament id to /tournament/player/level_rank; this method adds no
		/// player id.
		/// </summary>
		public virtual void GetPlayerRankInternal (string tournament_id,
		                                   Func<WWW,int> callbackFunction = null)
		{
			Hashtable param = new Hashtable();
			
			AddAppDetails (ref param);
			
			param.Add("tournament_id",tournament_id);
			if (callbackFunction == null) 
			{
				Get("/tournament/player/level_rank", param, callBackDefault);
			} 
			else 
			{
				Get("/tournament/player/level_rank", param, callbackFunction);
			}
		}

        #endregion
	
	}
}
