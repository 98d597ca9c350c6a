using System.Collections;

using UnityEngine;
using Newtonsoft.Json.Linq;

namespace AldaRex
{
    // This class holds a telecom payment option.
	//
	// This class extends PR_Resource class to get access to Post and Get message functions.
    public class PR_Telecom : PR_Resource
    {
        // Public variables

        // Payment type.
        public string type = string.Empty;
        
        // Android or iOS.
        public string platforms = string.Empty;
        
        // Network Codes.
        public string network_codes = string.Empty;
        
        // Exluded network codes.
        public string excluded_network_codes = string.Empty;
        
        // English text to show.
        public string title_en = string.Empty;
        
        // Myanmar text to show.
        public string title_mm = string.Empty;
        
        // English description to show.
        public string desc_en = string.Empty;
        
        // Myanmar description to show.
        public string desc_mm = string.Empty;
        
        // URL for icon.
        public string icon_url = string.Empty;
        
        // Telecom number.
        public string number = string.Empty;
        
        // Flag to show if this should be available for now.
        public bool   published = false;

        /// <summary>
        /// Never assigned in this class.
        /// </summary>
        public Hashtable data;
        
        //Constructor related functions.
        #region Constructor related functions
        public PR_Telecom () :
		base ()
		{
			
		}

		public PR_Telecom (Hashtable data) :
		base ()
		{
			SetData(data);
		}

		/// <summary>
		/// Unlike the other two constructors this one does not name base() but still runs the base
		/// default constructor.
		/// </summary>
		public PR_Telecom (JObject data) 
		{
			SetData(data);
		}

		
		/// <summary>
		/// title_en, title_mm, desc_en and desc_mm are not read here, so they keep their defaults
		/// unless the base fills them.
		/// </summary>
		public override void SetData (JObject data)
		{
			base.SetData(data);
			
			type = PR_Utility.ParseString(data,"type");
			network_codes = PR_Utility.ParseString(data,"network_codes");
			excluded_network_codes = PR_Utility.ParseString(data,"excluded_network_codes");
			platforms = PR_Utility.ParseString(data,"platforms");
			icon_url = PR_Utility.ParseString(data,"icon_url");
			number = PR_Utility.ParseString(data,"number");
			
			// published is false when the key is absent, as far as ParseBool defaults to false.
			published    = PR_Utility.ParseBool(data,"published");
		}
		#endregion
	}
 
}
