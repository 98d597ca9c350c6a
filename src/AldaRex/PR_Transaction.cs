using System;
using System.Collections;

using UnityEngine;
using Newtonsoft.Json.Linq;

namespace AldaRex
{
    // Transaction will be created if the player has bought the item.
	// Player Tournament participation from gems/credits will also be
	// recorded under this class.
    public class PR_Transaction : BaseEnhancedScrollerData
    {
        //Public  and protected variables.

        // Gems of Credit
        public int amount;

        //Balance of gems / credit at the time of transaction.
        public int balance;

		// Item id of the purchased item. Valid only if it is item purchase type
		// of transaction.
        public string iap_id   = string.Empty;

		//Valid only is it was used for participate a tournament.
		public string game_type     = string.Empty;
        //Constructor related functions.
        #region Constructor related functions
        public PR_Transaction () :
		base ()
		{

		}

		/// <summary>
		/// Sets socialType before SetData so parsing sees the Transaction type; the parameterless
		/// constructor leaves it unset.
		/// </summary>
		public PR_Transaction (Hashtable data) :
		base ()
		{
            socialType = SocialType.Transaction;
            
            SetData(data);
		}

		/// <summary>
		/// Overrides the JObject form while the constructor passes a Hashtable, so that call goes
		/// to whichever SetData overload the base provides for Hashtable.
		/// </summary>
		public override void SetData (JObject data)
		{
       		base.SetData(data);
			
			// game_type is set only for tournament participation.
			game_type    = PR_Utility.ParseString(data, "game_type");
			iap_id       = PR_Utility.ParseString(data, "iap_id");
			amount       = PR_Utility.ParseInt(data, "amount");
			balance      = PR_Utility.ParseInt(data, "balance");
		}
		#endregion

		#region Public functions
		/// <summary>
		/// Sends only the app details; which player's history comes back is left to the server
		/// side.
		/// </summary>
		public void GetTransactions (Func<WWW,int> callbackFunction = null) 
		{
			Hashtable param = new Hashtable();

			AddAppDetails (ref param);

			if (callbackFunction == null) 
			{
				Get("/transactions", param, callBackDefault);
			} 
			else 
			{
				Get("/transactions", param, callbackFunction);
			}
		}
		#endregion
	
	}

}
