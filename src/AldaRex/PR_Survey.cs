/*
 * Sends player feedback and a profile record to the server through the inherited Post. Unlike the
 * other request classes here, its methods are instance methods, so a caller creates a PR_Survey
 * first. PostSurvey fills in the player's name and id from PR_User.User, or "n/a" when there is no
 * user or the user id is empty.
 */
using System;
using System.Collections;

using UnityEngine;

namespace AldaRex
{
	// This class is to provide an experiance to user give some
	// response to the game developer via aldarex.
	//
	// This class extends PR_Resource class to get access to Post and Get message functions.
    public class PR_Survey : PR_Resource
    {
        // Public variables

        // Actual MEssage of the response.
        public string message;

        // Constructor related functions.
        #region Constructor related functions
        public PR_Survey () :
		base ()
		{

		}

		public PR_Survey (Hashtable data) :
		base ()
		{
			SetData(data);
		}

		/// <summary>
		/// Reads only message; base.SetData is not called here.
		/// </summary>
		public override void SetData (Hashtable data)
		{

			message    	= PR_Utility.ParseString(data,"message");
		}
		#endregion

		#region Public functions
		public void PostSurvey(string message, Func<WWW,int> callbackFunction=null)
		{
			Hashtable param = new Hashtable();
			
			AddAppDetails (ref param);
			
			// The message is sent as it is, with no check for null or empty text.
			param.Add("message", message);

            // Both keys depend on my_id: a user with an empty my_id gets "n/a" as the name too,
            // even if name is set.
            if (PR_User.User != null)
            {
                if (string.IsNullOrEmpty(PR_User.User.my_id))
                    param.Add("player_name", "n/a");
                else
                    param.Add("player_name", PR_User.User.name);

                if (string.IsNullOrEmpty(PR_User.User.my_id))
                    param.Add("player_id", "n/a");
                else
                    param.Add("player_id", PR_User.User.my_id);
            }
            else
            {
                param.Add("player_name", "n/a");
                param.Add("player_id", "n/a");
            }
			
			if (callbackFunction == null) 
			{
				Post("/survey/new", param, callBackDefault);
			} 
			else 
			{
				Post("/survey/new", param, callbackFunction);
			}
		}

		/// <summary>
		/// Sends the seven profile values under their own parameter names to /melrivia/profile. The
		/// callback is passed as given, with no fallback to callBackDefault.
		/// </summary>
		public void AddMelriviaProfileToAldaRex (string user_name,
                                                string hash_password,
                                                string full_name,
                                                string gender,
                                                string phone,
                                                string dob,
                                                string current_city,
                                                Func<WWW, int> callbackFunction = null)
		{
			Hashtable param = new Hashtable();
			
			AddAppDetails (ref param);
			
			param.Add("user_name", user_name);
            param.Add("hash_password", hash_password);
            param.Add("full_name", full_name);
            param.Add("gender", gender);
            param.Add("phone", phone);
            param.Add("dob", dob);
            param.Add("current_city", current_city);

            Post("/melrivia/profile", param, callbackFunction);
		}
		#endregion
    }
    
}
