/*
 * Holds one challenger's name, fb_id and challenge_id read from a Hashtable, and asks the server
 * for the challengers of a given challenge through the inherited Get. When no callback is given,
 * the reply is only logged.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;


namespace AldaRex
{
	public class PR_Challenger : PR_Resource
	{
		// Instance variables
		public string name = string.Empty;
		public string fb_id = string.Empty;
		public string challenge_id = string.Empty;

		// -----------------------------------------------------
		// Constructors
		// -----------------------------------------------------
		public PR_Challenger()
		{
		}
		
		public PR_Challenger(Hashtable data)
		{
			this.SetData(data);
		}

		// -----------------------------------------------------
		// Methods
		// -----------------------------------------------------
		public void SetData(Hashtable data)
		{
			name = PR_Utility.ParseString(data, "name");
			fb_id = PR_Utility.ParseString(data, "fb_id");
			challenge_id = PR_Utility.ParseString(data, "challenge_id");
		}
	
		/// <summary>
		/// The challenge_id parameter hides the field of the same name, so the field stays
		/// unchanged and only the request carries the value.
		/// </summary>
		public void Get(string challenge_id, System.Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();

			AddAppDetails(ref hashtable);
			hashtable.Add("challenge_id", challenge_id);

			if (callbackFunction == null)
			{
				Get("/challengers", hashtable, callBackDefault);
			}
			else
			{
				Get("/challengers", hashtable, callbackFunction);
			}
		}
		
		/// <summary>
		/// Logs the body on success or the error text otherwise, and only when bReleaseVersion is
		/// false. It returns 0 in both cases.
		/// </summary>
		private int callBackDefault(WWW www)
		{
			if (string.IsNullOrEmpty(www.error))
			{
				if (PR_Config.bReleaseVersion == false)
					Debug.Log(www.text);
			}
			else
			{
				if (PR_Config.bReleaseVersion == false)
					Debug.Log(www.error);
			}

			return 0;
		}

	}
}
