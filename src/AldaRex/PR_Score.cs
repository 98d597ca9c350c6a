/*
 * Leaderboard entry plus the requests that post and fetch level scores. SetData fills the public
 * fields from a Hashtable row. UpdateScore sends the logged-in player's score to
 * /player/level_data, and LoadLeaderboard pages through /leaderboard/datas. Both requests carry
 * AddAppDetails credentials and fall back to logging the response when no callback is given.
 */
using System;
using System.Collections;
using UnityEngine;

namespace AldaRex
{
	public class PR_Score : PR_Resource
	{
		public string fb_id = string.Empty;
		public string player_id = string.Empty;
		public string player_name = string.Empty;
		public string country_code = string.Empty;
		public string profile_picture = string.Empty;

		public double score;
		public int level_index;

		public bool is_weekly_score;

		public PR_Score ()
		{
			
		}			

		public PR_Score(Hashtable data)
		{
			SetData (data);
		}			

		/// <summary>
		/// Declared without override, so it hides PR_Resource.SetData(Hashtable), and a call
		/// through a PR_Resource-typed reference runs the base version instead. This version sets
		/// none of the id, date or localised fields.
		/// </summary>
		public void SetData(Hashtable data)
		{
			fb_id = PR_Utility.ParseString (data, "fb_id");
			player_name = PR_Utility.ParseString (data, "player_name");
			player_id = PR_Utility.ParseString (data, "player_id");
			country_code = PR_Utility.ParseString (data, "country_code");
			profile_picture = PR_Utility.ParseString (data, "profile_picture");

			score = PR_Utility.ParseDouble (data, "score");
			level_index = PR_Utility.ParseInt (data, "level_index");

			is_weekly_score = PR_Utility.ParseBool (data, "is_weekly_score");
		}

		/// <summary>
		/// Updates the score.
		/// </summary>
		/// <param name="score">Score.</param>
		/// <param name="levelIndex">Level index.</param>
		/// <param name="bDontUpdateForSmallerScore">If set to <c>true</c> b dont update for smaller score.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public void UpdateScore(int score, int levelIndex = -1, bool bDontUpdateForSmallerScore = true, Func<WWW,int> callbackFunction=null)
		{
			// Without a logged-in player id no request is sent and callbackFunction is never
			// called.
			if (string.IsNullOrEmpty (PR_Player.ID)) {
				UnityEngine.Debug.Log ("Need to login to post the scores.");
				return;
			}

			Hashtable d = new Hashtable ();
			AddAppDetails (ref d);

			d.Add ("player_id", PR_Player.ID);
			d.Add ("fb_id", PR_Player.Player.fb_id);
			d.Add ("player_name", PR_User.User.name);
			d.Add ("profile_picture", PR_User.User.profile_picture);
			d.Add ("score", score);
			d.Add ("level_index", levelIndex);

			d.Add ("country_code", PR_Profile.Locale);
			// Both flags are sent as the literal string "false".
			d.Add ("update_on_smaller_score", "false");
			d.Add ("is_weekly_score", "false");

			if(callbackFunction==null)
				Post ("/player/level_data", d, callBackDefault);
			else
				Post ("/player/level_data", d, callbackFunction);
		}

		/// <summary>
		/// Loads the leaderboard.
		/// </summary>
		/// <param name="strFBIDs">String F bi ds.</param>
		/// <param name="pageNo">Page no.</param>
		/// <param name="numPerPage">Number per page.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public void LoadLeaderboard(ScoreType type, string strFBIDs, int pageNo = 1, int numPerPage = 10, Func<WWW,int> callbackFunction=null)
		{
			Hashtable d = new Hashtable ();
			AddAppDetails (ref d);

			// Global asks for "all" and Local for "en"; any other ScoreType leaves country_code
			// out unless strFBIDs is non-empty.
			if (type == ScoreType.Global) {
				d.Add ("country_code", "all");
			} else if(type == ScoreType.Local) {
				d.Add ("country_code", "en");
			}

			if (!string.IsNullOrEmpty (strFBIDs)) {
				// Indexer assignment is used instead of Add because country_code may already be
				// present. A non-empty id list always widens the query to "all"; for example,
				// Local with "1,2" sends country_code "all" plus fb_ids "1,2".
				d ["country_code"] = "all";
				d.Add ("fb_ids",strFBIDs);
			}
			d.Add ("page_index", pageNo);
			d.Add ("count_per_page", numPerPage);

			if(callbackFunction==null)
				Get ("/leaderboard/datas", d, callBackDefault);
			else
				Get ("/leaderboard/datas", d, callbackFunction);
		}

		#region BASIC WEB REQUESTS
		/// <summary>
		/// Private copy of the base handler; inside this class it is the one passed when
		/// callbackFunction is null.
		/// </summary>
		private int callBackDefault(WWW www)
		{
			if (string.IsNullOrEmpty(www.error)) {
				if (!PR_Config.bReleaseVersion) 
					UnityEngine.Debug.Log (www.text);
			} else {
				if (!PR_Config.bReleaseVersion) 
					UnityEngine.Debug.Log (www.error);
			}
			return 0;
		}
		#endregion
	}
}
