/*
 * Base type for server-backed records and the shared plumbing for talking to the game server.
 * Instances fill their id, dates and per-language title and description from a JObject or
 * Hashtable in SetData, taking the language code from PlayerProfile.Language. The static helpers
 * stamp outgoing requests with app credentials: AddAppDetails adds them as form fields and
 * AddJWTAppInfo adds them as signed header tokens. The helpers send requests through PR_Connector
 * to PR_Config's host, and the Load* methods unwrap the server's {code, message} envelope.
 * Callbacks receive the WWW object; callBackUpdatePlayerInfo refreshes the stored player and then
 * forwards to the per-instance lm callback.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using JWT;
using JWT.Algorithms;
using JWT.Builder;
using System.Security.Cryptography;
using Lordatec.MMText;

namespace AldaRex
{
	public class PR_Resource
	{
		/// <summary>
		/// Raw id object whose "$oid" entry the ID property reads; within this class only the
		/// JObject overload of SetData assigns it.
		/// </summary>
		public JObject _id;
		public string my_id;
		public DateTime created_at;
		public DateTime updated_at;

		/// <summary>
		/// Maps language codes such as "en" or "th" to text; localised_title and
		/// localised_description hold the entry picked for languageCode.
		/// </summary>
		public JObject title = new Newtonsoft.Json.Linq.JObject();
		public JObject description = new Newtonsoft.Json.Linq.JObject();

		public string localised_title = string.Empty;
		public string localised_description = string.Empty;

		public string languageCode = "en";
		/// <summary>
		/// Copied from PR_Config.SecretCode when the instance is constructed.
		/// </summary>
		public string secret_code = PR_Config.SecretCode;

		/// <summary>
		/// Caller's callback held for callBackUpdatePlayerInfo, which invokes it after its own
		/// handling, so it must be assigned before the request is sent. The static wrappers in
		/// PR_Reward and PR_SellableItem each create a fresh instance, so separate requests do not
		/// share this field.
		/// </summary>
		protected Func<WWW,int> lm;

		public string ID
		{
			get
			{
				return PR_Utility.ParseString (_id, "$oid",false);
			}
		}

		/// <summary>
		/// Gets the App Identifier.
		/// </summary>
		/// <value>The App ID.</value>
		public static string AppID
		{
			get
			{
				// bLocalHost selects the local server configuration; AppKey below uses the same
				// switch, so the ID and key always come from the same config.
				if (PR_Config.instance.bLocalHost) {
					return PR_Config.instance.serverConfigLocal.AppID;
				} else {
					return PR_Config.instance.serverConfig.AppID;
				}
			}
		}

		/// <summary>
		/// Gets the App Key.
		/// </summary>
		/// <value>The App Key.</value>
		public static string AppKey
		{
			get
			{
				if (PR_Config.instance.bLocalHost) {
					return PR_Config.instance.serverConfigLocal.AppKey;
				} else {
					return PR_Config.instance.serverConfig.AppKey;
				}
			}
		}

		/// <summary>
		/// Gets the host.
		/// </summary>
		/// <value>The host.</value>
		protected virtual string Host()
		{
			// Get, Post and CheckInternetConnection read PR_Config.instance.Host directly rather
			// than calling this method, so overriding it does not redirect them.
			return PR_Config.instance.Host;
		}

		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public virtual void SetData(Hashtable data)
		{
			// my_id, title, description, the localised texts and the dates are set here.
			my_id = PR_Utility.ParseString(PR_Utility.ParseHashtable(data,"_id"),"$oid");
			// Every switch branch assigns languageCode, so the result depends only on
			// PlayerProfile.Language. For example, "Thailand" gives "th", and any name other than
			// the four listed gives "my".
			languageCode = "mm";
			switch (PlayerProfile.Language) {
			case "English":
				languageCode = "en";
				break;
			case "Myanmar":
				languageCode = "mm";
				break;
			case "Thailand":
				languageCode = "th";
				break;
			case "Malaysia":
				languageCode = "my";
				break;
			default:
				languageCode = "my";
				break;
			}
			// If ParseHashtable yields null, an empty Hashtable is converted instead, so title and
			// description are never null after these two lines.
			title = JObject.FromObject (PR_Utility.ParseHashtable (data, "title") ?? new Hashtable ());
			description = JObject.FromObject (PR_Utility.ParseHashtable (data, "description") ?? new Hashtable ());
			localised_title = PR_Utility.ParseString (title, languageCode,false);
			localised_description = PR_Utility.ParseString (description, languageCode,false);
			// Only Myanmar text is passed through MMText.processText; other languages keep the
			// string exactly as read.
			if (languageCode == "mm") {
				localised_title = MMText.processText(localised_title, 1, true, true);
				localised_description = MMText.processText(localised_description, 1, true, true);
			}
			created_at = PR_Utility.ParseDate (data, "created_at");
			updated_at = PR_Utility.ParseDate (data, "updated_at");
		}

		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public virtual void SetData(JObject data)
		{
			_id = PR_Utility.ParseHashtable (data, "_id");

			my_id = PR_Utility.ParseString (PR_Utility.ParseHashtable (data, "_id"), "$oid",false);
			// When the nested "$oid" lookup gives an empty string, the record's _id is read as a
			// plain string instead, so both id shapes fill my_id.
			if (my_id==string.Empty) {
				my_id = PR_Utility.ParseString (data, "_id",false);
			}
			created_at = PR_Utility.ParseDate (data, "created_at");
			languageCode = "mm";
			switch (PlayerProfile.Language) {
			case "English":
				languageCode = "en";
				break;
			case "Myanmar":
				languageCode = "mm";
				break;
			case "Thailand":
				languageCode = "th";
				break;
			case "Malaysia":
				languageCode = "my";
				break;
			default:
				languageCode = "my";
				break;
			}
			title = PR_Utility.ParseHashtable (data, "title");
			description = PR_Utility.ParseHashtable (data, "description");

			localised_title = PR_Utility.ParseString (title, languageCode,false);
			localised_description = PR_Utility.ParseString (description, languageCode,false);
			if (languageCode == "mm") {
				localised_title = MMText.processText(localised_title, 1, true, true);
				localised_description = MMText.processText(localised_description, 1, true, true);
			}
			updated_at = PR_Utility.ParseDate (data, "updated_at");
		}

		/// <summary>
		/// Loads the data.
		/// </summary>
		/// <param name="strContent">String content.</param>
		/// <param name="statusCode">Status code.</param>
		public static Hashtable LoadData(string strContent, out int statusCode)
		{
			Hashtable h = new Hashtable ();
			statusCode = -1;
			try {
				// The cast throws if the decoded top level is not a Hashtable; the catch below
				// then turns that into an empty result.
				h = (Hashtable)MiniJSONL.jsonDecode (strContent);
				// Both envelope keys must be present, but any code is accepted, not just 200. For
				// example, {"code":200,"message":{"name":"x"}} sets statusCode to 200 and returns
				// {"name":"x"}, so callers must check statusCode themselves.
				if (h != null && h.ContainsKey ("message") && h.ContainsKey ("code")) {
					statusCode = PR_Utility.ParseInt (h, "code");
					Hashtable h2 = PR_Utility.ParseHashtable (h, "message");
					return h2;
				}
			} catch (Exception e) {
			}
			// Reached when the envelope keys are missing or decoding fails; callers get an empty
			// table rather than null.
			return new Hashtable ();
		}

		/// <summary>
		/// Loads the data.
		/// </summary>
		/// <param name="strContent">String content.</param>
		/// <param name="statusCode">Status code.</param>
		public static JObject LoadJData(string strContent, out int statusCode)
		{
			JObject h = new Newtonsoft.Json.Linq.JObject ();
			statusCode = -1;
			try {
				// JObject.Parse throws on invalid JSON and on a top-level array; both cases are
				// caught below, giving an empty JObject with statusCode still -1.
				h = Newtonsoft.Json.Linq.JObject.Parse(strContent);
				if (h != null && h["message"] != null && h["code"] != null) {
					statusCode = PR_Utility.ParseInt (h, "code");
					// As in LoadData, a non-200 code still returns the message object; only
					// statusCode tells the two apart.
					return PR_Utility.ParseHashtable (h, "message");
				}
			} catch (Exception e) {
			}
			return new Newtonsoft.Json.Linq.JObject ();
		}

		/// <summary>
		/// Loads the message.
		/// </summary>
		/// <returns>The message.</returns>
		/// <param name="strContent">String content.</param>
		public static string LoadMessage(string strContent)
		{
			JObject h = new Newtonsoft.Json.Linq.JObject ();
			try {
				h = Newtonsoft.Json.Linq.JObject.Parse(strContent);
				// Returns the envelope's "message" as text whatever the code is; content that
				// fails to parse gives an empty string.
				return PR_Utility.ParseString (h, "message", false);
			} catch (Exception e) {
			}
			return string.Empty;
		}


		/// <summary>
		/// Adds the app details.
		/// </summary>
		/// <param name="data">Data.</param>
		public static void AddAppDetails(ref Hashtable data)
		{
			// Hashtable.Add throws ArgumentException on a key that already exists. Run this on a
			// fresh table before adding request-specific fields, as the request builders in these
			// classes do.
			data.Add ("app_id", AppID);
			data.Add ("app_key", AppKey);	
			data.Add ("secret_code", PR_Config.SecretCode);
			data.Add ("access_token", PR_Profile.AccessToken);			
			// Ticks count 100-nanosecond intervals and are halved with integer division into a
			// long. AddJWTAppInfo halves Unix seconds instead, so the two random_seed values
			// differ in scale.
			data.Add ("random_seed", DateTime.UtcNow.Ticks / 2);
			data.Add ("application_code", "mm");
			data.Add ("platform", PR_Config.Platform);
			// The native bundle version is cast to int; AddJWTAppInfo sends the same value as a
			// token claim.
			data.Add ("bundle_code", (int)PR_NativeWrapper.GetCurAppBundleVersion());
		}

		/// <summary>
		/// Adds the JWT app info.
		/// </summary>
		/// <param name="headers">Headers.</param>
		public static void AddJWTAppInfo(ref Hashtable headers)
		{
			//app_info
			var token_app_info = new JwtBuilder()
				.WithAlgorithm (new HMACSHA256Algorithm ())
				.WithSecret (PR_Config.SecretCode)
				.AddClaim ("app_id", AppID)
				.AddClaim ("app_key", AppKey)
				.AddClaim ("secret_code", PR_Config.SecretCode)
				.Build ();

			// Unix seconds feed the random_seed claim after integer halving; for example, 1001
			// seconds gives 500.
			var d2 = new System.DateTimeOffset (System.DateTime.UtcNow);
			var timeStamp2 = d2.ToUnixTimeSeconds ();

			//app_auth
			var token_app_secret = new JwtBuilder()
				.WithAlgorithm (new HMACSHA256Algorithm ())
				.WithSecret (PR_Profile.AppSecret)
				.AddClaim("access_token", PR_Profile.AccessToken)
				.AddClaim ("platform", PR_Config.Platform)
				.AddClaim ("bundle_code", (int)PR_NativeWrapper.GetCurAppBundleVersion())
				.AddClaim ("random_seed", timeStamp2 / 2)
				.AddClaim("application_code", "mm")
				.Build ();

			// app_info is signed with PR_Config.SecretCode and carries the app credentials;
			// app_auth is signed with PR_Profile.AppSecret and carries the player token and client
			// details. Indexer assignment replaces existing values, so unlike AddAppDetails this
			// can run on a table that already holds these keys.
			headers ["app_info"] = token_app_info.ToString ();
			headers ["app_auth"] = token_app_secret.ToString();
		}

		/// <summary>
		/// Loads the data array.
		/// </summary>
		/// <param name="strContent">String content.</param>
		/// <param name="statusCode">Status code.</param>
		public static ArrayList LoadDataArray(string strContent, out int statusCode)
		{
			Hashtable h = new Hashtable ();
			statusCode = -1;
			try {
				h = (Hashtable)MiniJSONL.jsonDecode (strContent);
				if (h != null && h.ContainsKey ("message") && h.ContainsKey ("code")) {
					statusCode = PR_Utility.ParseInt (h, "code");
					// Unlike LoadData, the message is returned only for code 200; any other code
					// is reported through statusCode alongside an empty list.
					if (statusCode == 200) {
						return PR_Utility.ParseArrayList (h, "message");
					}
				}
			} catch (Exception e) {
			}
			return new ArrayList ();
		}

		/// <summary>
		/// Loads the data array.
		/// </summary>
		/// <param name="strContent">String content.</param>
		/// <param name="statusCode">Status code.</param>
		public static JArray LoadJDataArray(string strContent, out int statusCode)
		{
			JObject h = new Newtonsoft.Json.Linq.JObject();
			statusCode = -1;
			try {
				h = Newtonsoft.Json.Linq.JObject.Parse(strContent);
				if (h != null && h["message"] != null && h["code"] != null) {
					statusCode = PR_Utility.ParseInt (h, "code");
					if (statusCode == 200) {
						// Same 200-only rule as LoadDataArray, returning JSON.NET types.
						return PR_Utility.ParseArray (h, "message");
					}
				}
			} catch (Exception e) {
			}
			return new JArray ();
		}

		/// <summary>
		/// Checks the internet connection.
		/// </summary>
		/// <param name="callbackFunction">Callback function.</param>
		public static void CheckInternetConnection(Func<WWW,int> callbackFunction=null)
		{
			// The result is delivered only through callbackFunction.
			PR_Connector.instance.HttpGetDirect (PR_Config.instance.Host + "/check_connection", null, callbackFunction);
		}

		/// <summary>
		/// Calls the back default.
		/// </summary>
		/// <returns>The back default.</returns>
		/// <param name="www">Www.</param>
		protected int callBackDefault(WWW www)
		{
			// Fallback handler used when callers pass no callback; it only logs the body or the
			// error, and only when bReleaseVersion is false.
			if (string.IsNullOrEmpty(www.error)) {
				if (!PR_Config.bReleaseVersion) 
					Debug.Log (www.text);
			} else {
				if (!PR_Config.bReleaseVersion) 
					Debug.Log (www.error);
			}
			return 0;
		}
			
		/// <summary>
		/// Encapsulates the call backup dateplayer information.
		/// </summary>
		/// <returns>The call backup dateplayer information.</returns>
		/// <param name="www">Www.</param>
		protected int callBackUpdatePlayerInfo(WWW www)
		{
			// With no transport error the body is read as a {code, message} envelope. A 200
			// response stores the message as the player's JSON in PR_Profile.Player, then
			// GlobalVariables.Player is read back from PR_Player.Player.
			if (string.IsNullOrEmpty (www.error)) {
				BusyIndicatorBox.instance.Hide();
				int statusCode = -1;
				JObject h = LoadJData (www.text, out statusCode);
				if (statusCode == 200) {					
					PR_Profile.Player = h.ToString();
					GlobalVariables.Player = PR_Player.Player;
				// A banned player sees the warning box and is logged out before the refresh event
				// fires; both branches fire the refresh event with true.
				if (GlobalVariables.Player.is_banned) {
						UI_MessageBox.instance.Show (null, "ID_Warning", "ID_BannedMessage", MessageBoxType.NO_BUTTONS, -1, true);
						PR_User.Logout ();
						PR_Events.FirePlayerRefreshEvent (true);
					} else {
						PR_Events.FirePlayerRefreshEvent (true);
					}
				} else {
					// Non-200 responses show the raw response text as the error message.
					UI_MessageBox.instance.Show(null,"Error",www.text,MessageBoxType.OK, -1, false);
				}
			} else {
				UI_MessageBox.instance.Show(null,"Error",www.error,MessageBoxType.OK, -1, false);
			}
			// Runs for every outcome after the UI and profile updates, so on success the caller's
			// callback sees the refreshed player state.
			if (lm != null) {
				lm (www);
			}
			return 0;
		}

		#region BASIC WEB REQUESTS
		/// <summary>
		/// Gets direct.
		/// </summary>
		/// <param name="direct_url">Direct url.</param>
		/// <param name="data">Data.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void GetDirect(string direct_url, Hashtable data, Func<WWW, int> callbackFunction=null)
		{
			// Takes a complete URL, whereas Get and Post below prepend PR_Config.instance.Host to
			// a relative path; for example, "/rewards" becomes Host + "/rewards".
			PR_Connector.instance.HttpGetDirect(direct_url, data, callbackFunction);
		}

		/// <summary>
		/// Get the specified relativeUrl, data and callbackFunction.
		/// </summary>
		/// <param name="relativeUrl">Relative URL.</param>
		/// <param name="data">Data.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void Get(string relativeUrl, Hashtable data, Func<WWW,int> callbackFunction=null)
		{
			PR_Connector.instance.HttpGetDirect (PR_Config.instance.Host + relativeUrl, data, callbackFunction);
		}

		/// <summary>
		/// Post the specified relativeUrl, data and callbackFunction.
		/// </summary>
		/// <param name="relativeUrl">Relative URL.</param>
		/// <param name="data">Data.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void Post (string relativeUrl, Hashtable data, Func<WWW,int> callbackFunction=null)
		{
			PR_Connector.instance.HttpPostDirect (PR_Config.instance.Host + relativeUrl, data, callbackFunction);
		}

		/// <summary>
		/// Post the specified relativeUrl, data, headers and callbackFunction.
		/// </summary>
		/// <param name="relativeUrl">Relative URL.</param>
		/// <param name="data">Data.</param>
		/// <param name="headers">Headers.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void Post (string relativeUrl, Hashtable data, Hashtable headers, Func<WWW,int> callbackFunction=null)
		{
			// Same as the Post above, but also forwards a headers table to PR_Connector.
			PR_Connector.instance.HttpPostDirect (PR_Config.instance.Host + relativeUrl, data, headers, callbackFunction);
		}
		#endregion
	}
}
