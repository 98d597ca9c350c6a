/*
 * Named server setting record and its fetch request. GetSettings requests /settings for a slug,
 * defaulting to "global-settings". Without a caller callback, callBackInfo unwraps the response
 * and stores its data object as JSON in PR_Profile.Configuration.
 */
using System;
using System.Collections;
using UnityEngine;

namespace AldaRex
{
	public class PR_Setting : PR_Resource
	{
		public string type;
		public string slug;

		public Hashtable data;

		public PR_Setting ()
		{

		}

		public PR_Setting(Hashtable data)
		{
			SetData (data);
		}

		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public void SetData(Hashtable data)
		{
			// Hides rather than overrides the base SetData, and fills only type, slug, data and
			// the two dates.
			type = PR_Utility.ParseString (data, "type");
			slug = PR_Utility.ParseString (data, "slug");

			this.data = PR_Utility.ParseHashtable (data, "data");
			updated_at = PR_Utility.ParseDate (data, "updated_at");
			created_at = PR_Utility.ParseDate (data, "created_at");
		}



		#region Static methods

		/// <summary>
		/// Gets the settings.
		/// </summary>
		/// <param name="slug">Slug.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void GetSettings(string slug = "global-settings", Func<WWW, int> callbackFunction=null)
		{
			PR_Setting ps = new PR_Setting ();
			ps.Get (slug, callbackFunction);
		}
		#endregion

		#region Non Static methods

		/// <summary>
		/// Get the specified type and callbackFunction.
		/// </summary>
		/// <param name="type">Type.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public void Get(string type, Func<WWW, int> callbackFunction=null)
		{
			Hashtable data = new Hashtable ();
			AddAppDetails (ref data);

			// The parameter named type is sent as the slug; the three-argument Get call below
			// resolves to the static PR_Resource.Get.
			data.Add ("slug", type);

			if(callbackFunction==null)
				Get ("/settings", data, callBackInfo);
			else
				Get ("/settings", data, callbackFunction);
		}

		/// <summary>
		/// Calls the back information.
		/// </summary>
		/// <param name="www">Www.</param>
		protected int callBackInfo(WWW www)
		{
			if (string.IsNullOrEmpty(www.error)) {
				int statusCode = -1;
				Hashtable h = LoadData (www.text, out statusCode);
				// Non-200 codes are dropped silently, leaving PR_Profile.Configuration unchanged;
				// transport errors are only logged outside release builds.
				if (statusCode == 200) {
					Hashtable setting = PR_Utility.ParseHashtable (h, "data");
					PR_Profile.Configuration = setting.toJson();
				}
			} else {
				if (!PR_Config.bReleaseVersion) 
					UnityEngine.Debug.Log (www.error);
			}
			return 0;
		}
		#endregion
	}
}
