/*
 * Models a user record and wraps the user-related server calls of the game client. Static
 * properties rebuild the current user, friends, games played and unlock codes from JSON strings
 * held in PR_Profile, so each read parses them again. Static request methods create a throwaway
 * PR_User. Its Internal method fills a Hashtable with app details and the request fields, keeps
 * the caller's callback in a private field, and sends the request through PR_Resource. The private
 * handlers parse the reply and write user, player, token and social data back to PR_Profile and
 * GlobalVariables. They may also fire a user refresh event before handing the result to the stored
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using Newtonsoft.Json.Linq;

namespace AldaRex
{
	/// <summary>
	/// This is the current active user object in a game session
	/// </summary>
	[System.Serializable]
	public class PR_User : BaseEnhancedScrollerData
	{
		/// <summary>
		/// String fields start empty rather than null. SetData overwrites most of them from the
		/// server record, so a user built from partial data still reads empty strings.
		/// </summary>
		public string player_id = string.Empty;
		public string locale = string.Empty;
		public string gender = string.Empty;
		public string profile_picture = string.Empty;
		public string username = string.Empty;
		public string name = string.Empty;
		public string email = string.Empty;
		public string fb_id = string.Empty;
		public string country_code = string.Empty;
		public string platform = string.Empty;
		public string birthday = string.Empty;
		public string location = string.Empty;
		public string subscribed_news_channels = string.Empty;
		public string ph_ooredoo = string.Empty;
		public string ph_belverex = string.Empty;
		public string ph_mpt = string.Empty;
		public string ph_mytel = string.Empty;
		/// <summary>
		/// Verification flags are read only through GlobalVariables.User in IsPhoneVerified, not
		/// from the instance a caller holds.
		/// </summary>
		public bool ph_ooredoo_verified = false;
		public bool ph_belverex_verified = false;
		public bool ph_mpt_verified = false;
		public bool ph_mytel_verified = false;
		public int age = 0;
		public int credits = 0;
		public List<string> friends_list = new List<string>();
		public List<string> games_played = new List<string>();
		public List<string> blocks_list = new List<string>();
		public List<string> blocked_user_ids = new List<string>();
		/// <summary>
		/// Filled by SetData from the comma-separated subscribed_news_channels value in
		/// key_value_data; it stays empty when that key is absent.
		/// </summary>
		public List<string> newsCategories = new List<string>();
		public JObject images = new JObject();
		public JObject fb_profile = new JObject();
		public JObject cover = new JObject();
		public JObject key_value_data = new JObject();
		/// <summary>
		/// These hold the caller's callback between sending a request and the handler running. Each
		/// static wrapper uses a fresh instance, so one request's stored callback is not
		/// overwritten by another's.
		/// </summary>
		private Func<int, int> callbackUserAuthenticate = null;
		private Func<int, int> callbackUserRegister = null;
		private Func<WWW, int> callbackMiddleware = null;

		/// <summary>
		/// Leaves socialType unset and all fields at their defaults. The static wrappers use such
		/// instances only to carry a request and its callback.
		/// </summary>
		public PR_User ()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AldaRex.PR_User"/> class from a
		/// JObject.
		/// </summary>
		/// <param name="data">Data.</param>
		public PR_User (JObject data)
		{
			// socialType is set before SetData so that the data load, including CastData at its
			// end, already runs on a User-typed entry.
			socialType = SocialType.User;
			SetData (data);
		}

		/// <summary>
		/// True only when all three stored strings (user, player and access token) are non-empty.
		/// After callbackLogout clears User and Player, this turns false even though the token is
		/// kept.
		/// </summary>
		public static bool LoggedIn {
			get {
				return !(string.IsNullOrEmpty(PR_Profile.User)
				|| string.IsNullOrEmpty(PR_Profile.Player)
				|| string.IsNullOrEmpty(PR_Profile.AccessToken));
			}
		}

		/// <summary>
		/// Never returns null. Each read parses the stored JSON into a new instance, and gives an
		/// empty PR_User when nothing is stored, so changes made to the returned object are not
		/// kept.
		/// </summary>
		public static PR_User User {
			get {
				if (!string.IsNullOrEmpty (PR_Profile.User)) {
					return new PR_User (PR_Profile.User.toJObject ());
				}
				return new PR_User ();
			}

		}

		/// <summary>
		/// With no stored user, User yields an empty instance whose locale is string.Empty, which
		/// gives "n/a".
		/// </summary>
		public static string Locale {
			get {
				PR_User user = PR_User.User;
				if (user != null && user.locale != string.Empty) {
					return user.locale;
				}
				return "n/a";
			}
		}

		/// <summary>
		/// Any telecom type other than Belverex or Ooredoo reports the MPT flag; the MyTel flag is
		/// never consulted here.
		/// </summary>
		public static bool IsPhoneVerified (TelecomType telecomType)
		{

			if (telecomType == TelecomType.Belverex)
				return GlobalVariables.User.ph_belverex_verified;
			if (telecomType == TelecomType.Ooredoo)
				return GlobalVariables.User.ph_ooredoo_verified;
			return GlobalVariables.User.ph_mpt_verified;
		}

		/// <summary>
		/// The list of games played by the current user
		/// </summary>
		/// <value>The games play.</value>
		public static ArrayList GamesPlayed {
			// Each element of the stored array is cast to JObject by the foreach, so a non-object
			// element would throw InvalidCastException.
			get {
				if (!string.IsNullOrEmpty (PR_Profile.GamesPlayed)) {
					JArray array = JArray.Parse (PR_Profile.GamesPlayed);

					ArrayList array_ = new ArrayList ();
					foreach (JObject data in array) {
						PR_Game game = new PR_Game (data);
						array_.Add (game);
					}
					return array_;
				}
				return new ArrayList ();
			}
		}

		/// <summary>
		/// The list of users who are friends of the current user
		/// </summary>
		/// <value>The friends.</value>
		public static ArrayList Friends {
			get {
				if (!string.IsNullOrEmpty (PR_Profile.Friends)) {
					// Friends come from the social-info reply stored by callbackSocialInfo, not
					// from the friends_list ids on the user record.
					JArray array = PR_Profile.Friends.toJArrayList ();

					ArrayList array_ = new ArrayList ();
					foreach (JObject data in array) {
						PR_User user = new PR_User (data);
						array_.Add (user);
					}
					return array_;
				}
				return new ArrayList ();
			}
		}
		/// <summary>
		/// The list of ids of the users who are friends of the current user
		/// </summary>
		/// <value>The friend IDs.</value>
		public static ArrayList FriendIDs {
			// Builds a full PR_User for each friend only to read its my_id. The result lines up
			// one-to-one with Friends.
			get {
				if (!string.IsNullOrEmpty (PR_Profile.Friends)) {
					JArray array = PR_Profile.Friends.toJArrayList ();

					ArrayList array_ = new ArrayList ();
					foreach (JObject data in array) {
						PR_User user = new PR_User (data);
						array_.Add (user.my_id);
					}
					return array_;
				}
				return new ArrayList ();
			}
		}

		/// <summary>
		/// Reads User twice, parsing the stored profile each time. The check is an exact string
		/// match against the comma-split categories.
		/// </summary>
		public static bool bSubscribedToNews (string newsCategoryID)
		{
			if (User != null) {
				return User.newsCategories.Contains (newsCategoryID);
			}
			return false;
		}

		/// <summary>
		/// The list of unlockable codes for the current user
		/// </summary>
		/// <value>The unlock code.</value>
		public static ArrayList UnlockCodes {
			get {
				// Unlock codes are stored by callbackUnlockCodes. Here they are decoded into
				// Hashtables rather than JObjects before each becomes a PR_UnlockCode.
				if (!string.IsNullOrEmpty (PR_Profile.UnlockCodes)) {
					ArrayList array = PR_Profile.UnlockCodes.toArrayList ();

					ArrayList array_ = new ArrayList();
					foreach (Hashtable data in array) {
						PR_UnlockCode unlock_code = new PR_UnlockCode (data);
						array_.Add (unlock_code);
					}
					return array_;
				}
				return new ArrayList ();
			}
		}

		/// <summary>
		/// Determines whether this user is friend with the specified user
		/// </summary>
		/// <returns><c>true</c> if this user friend with user; otherwise, <c>false</c>.</returns>
		/// <param name="user">User.</param>
		public static bool IsFriend (PR_User user)
		{
			// Compares by my_id against the stored friends list and stops at the first match. An
			// empty or missing list gives false.
			foreach (PR_User friend in PR_User.Friends) {
				if (friend.my_id == user.my_id) {
					return true;
				}
			}
			return false;
		}

		public static bool IsFriend(string userID)
		{
			// Unlike the PR_User overload, this one checks the friends_list ids on
			// GlobalVariables.User, so the two can disagree until both sources are refreshed.
			return GlobalVariables.User.friends_list.Contains(userID);
		}

		public static bool IsBlocked(PR_User user)
		{
			// Both IsBlocked overloads use blocked_user_ids from GlobalVariables.User, which
			// SetData fills from the user record.
			return GlobalVariables.User.blocked_user_ids.Contains (user.my_id);
		}
		public static bool IsBlocked(string userID)
		{
			return GlobalVariables.User.blocked_user_ids.Contains (userID);
		}
		/// <summary>
		/// Sets the data of this user.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData (JObject data)
		{
			// The id is read from the "$oid" field of the nested "_id" object rather than from a
			// flat string.
			my_id = PR_Utility.ParseString(PR_Utility.ParseHashtable(data, "_id"),"$oid",false);

			player_id = PR_Utility.ParseString (data, "player_id",false);
			locale = PR_Utility.ParseString (data, "locale",false);
			gender = PR_Utility.ParseString (data, "gender",false);
			username = PR_Utility.ParseString (data, "username",false);
			name = PR_Utility.ParseString (data, "name",false);
			email = PR_Utility.ParseString (data, "email",false);
			fb_id = PR_Utility.ParseString (data, "fb_id",false);
			country_code = PR_Utility.ParseString (data, "country_code",false);
			platform = PR_Utility.ParseString (data, "platform",false);
			ph_ooredoo = PR_Utility.ParseString (data, "ph_ooredoo",false);
			ph_belverex = PR_Utility.ParseString (data, "ph_belverex",false);
			ph_mpt = PR_Utility.ParseString (data, "ph_mpt",false);
			ph_mytel = PR_Utility.ParseString (data, "ph_mytel",false);
			ph_ooredoo_verified = PR_Utility.ParseBool(data, "ph_ooredoo_verified");
			ph_belverex_verified = PR_Utility.ParseBool(data, "ph_belverex_verified");
			ph_mpt_verified = PR_Utility.ParseBool(data, "ph_mpt_verified");
			ph_mytel_verified = PR_Utility.ParseBool(data, "ph_mytel_verified");

			images = PR_Utility.ParseHashtable (data, "images");
			fb_profile = PR_Utility.ParseHashtable(data, "fb_profile");

			// cover, birthday and location are taken from inside fb_profile, so they stay empty
			// for users without a Facebook profile. Location is the "name" of the nested location
			// object.
			cover = PR_Utility.ParseHashtable(fb_profile, "cover");
			birthday = PR_Utility.ParseString (fb_profile, "birthday",false);
			location = PR_Utility.ParseString (
				PR_Utility.ParseHashtable (fb_profile, "location"),
				"name", false);
			age = PR_Utility.ParseInt (data, "age");
			credits = PR_Utility.ParseInt (data, "credits");

			// Each list is replaced outright by the server arrays, so earlier contents are not
			// merged.
			friends_list = PR_Utility.ParseArray (data, "friends_list", 0).toList ();
			games_played = PR_Utility.ParseArray (data, "games_played", 0).toList ();
			blocked_user_ids = PR_Utility.ParseArray (data, "blocked_user_ids", 0).toList ();

			key_value_data = PR_Utility.ParseHashtable (data, "key_value_data");
			// The JObject indexer gives null for a missing key, so newsCategories keeps its
			// previous value then. A value of "a,b" becomes ["a","b"], while an empty string
			// becomes a one-item list holding "".
			if (key_value_data ["subscribed_news_channels"] != null) {
				subscribed_news_channels = PR_Utility.ParseString (key_value_data, "subscribed_news_channels", false);
				newsCategories = new List<string> (key_value_data ["subscribed_news_channels"].ToString ().Split (','));
			}
			// CastData runs last, after every field above has been set.
			CastData ();
		}

		/// <summary>
		/// Logs in as a guest with the device id.
		/// </summary>
		/// <param name="callbackFunction">Callback function.</param>
		public static void LoginAsGuest (Func<int, int> callbackFunction = null)
		{
			// Guest login, like Authenticate, ends in callbackAuthenticate, which calls the given
			// callback with the server code or -1.
			PR_User newUser = new PR_User ();
			newUser.LoginAsGuestInternal (callbackFunction);
		}

		/// <summary>
		/// Authenticate the user.
		/// </summary>
		/// <param name="callbackFunction">Callback function.</param>
		public static void Authenticate (string email, string password, Func<int, int> callbackFunction)
		{
			PR_User newUser = new PR_User ();
			newUser.AuthenticateInternal (email, password, callbackFunction);

		}

		public void Register (
			string name,
			string username,
			string email,
			int age,
			string birthday,
			string gender,
			string fb_id,
			string fb_profile,
			string password,Func<int,int> callbackFunction)
		{
			// The new user and its session come only from callbackRegister, which stores player,
			// token and user in PR_Profile; this instance's own fields are not changed.
			PR_User newUser = new PR_User ();
			newUser.RegisterInternal (
				name,
				username,
				email,
				age,
				birthday,
				gender,
				fb_id,
				fb_profile,
				password,
				callbackFunction);
		}


		public void AuthenticateWithFacebook (
			string email,
			int age,
			string fb_id,
			string fb_profile,
			Func<int, int> callbackFunction)
		{
			PR_User newUser = new PR_User ();
			newUser.AuthenticateWithFacebookInternal (
				email,
				age,
				fb_id,
				fb_profile,
				callbackFunction);
		}

		public static void Authorize (Func<WWW, int> callbackFunction = null)
		{
			PR_User newUser = new PR_User ();
			newUser.AuthorizeInternal (callbackFunction);
		}

		/// <summary>
		/// Logout the current user.
		/// </summary>
		/// <param name="callbackFunction">Callback function.</param>
		public static void Logout (Func<WWW, int> callbackFunction = null)
		{
			// Without a callback, callbackLogout runs. It clears the stored user and player on a
			// 200 reply; a caller-supplied callback replaces it, so nothing is cleared here in
			// that case.
			PR_User newUser = new PR_User ();
			if (callbackFunction != null)
				newUser.LogoutInternal (callbackFunction);
			else {
				newUser.LogoutInternal (callbackLogout);
			}


		}

		/// <summary>
		/// Gets the user's unlock codes.
		/// </summary>
		/// <param name="callbackFunction">Callback function.</param>
		public static void GetUnlockCodes (Func<WWW, int> callbackFunction = null)
		{
			PR_User newUser = new PR_User ();
			newUser.GetUnlockCodesInternal (callbackFunction);

		}
		/// <summary>
		/// Gets the User's data from an array of _ids
		/// </summary>
		/// <param name="callbackFunction">Callback function.</param>
		public static void GetUsersFromIDs (List<string> user_ids, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
		{
			PR_User newUser = new PR_User ();
			newUser.GetUsersFromIDsInternal (user_ids, page_index, count_per_page, callbackFunction);

		}
		/// <summary>
		/// Finds the User
		/// </summary>
		/// <param name="callbackFunction">Callback function.</param>
		public static void FindUser (string name, bool this_game_only, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
		{
			PR_User newUser = new PR_User ();
			newUser.FindUserInternal (name, this_game_only, page_index, count_per_page, callbackFunction);

		}



		/// <summary>
		/// Refreshs the user data.
		/// </summary>
		public static void RefreshUserData ()
		{
			PR_User newUser = new PR_User ();
			newUser.RefreshUserDataInternal ();
		}


		/// <summary>
		/// Updates the credits of the current logged in user.
		/// </summary>
		/// <param name="credits">Credits.</param>
		/// <param name="reason">Reason.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void AddCredits (long credits, string reason, Func<WWW, int> callbackFunction = null)
		{
			// User never returns null, and the two reads build two separate instances.
			// UpdateCredits runs on the second one, which carries the callback to
			// callBackUpdateCredits.
			if (User != null) {
				User.UpdateCredits (credits, reason, callbackFunction);
			}
		}




		public void UpdateFB (string fb_id, string fb_profile, Func<WWW, int> callbackFunction)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("fb_id", fb_id);
			data.Add ("fb_profile", fb_profile);// to prevent bonus credits argument must be passed
			// The configured bonus credit amount is sent with the Facebook profile update, as it
			// is with the login and register calls.
			data.Add ("bonus_credits", PR_Config.instance.serverConfig.BonusCredits);

			PR_Resource.Post ("/user/update_fbprofile", data, callbackFunction);
		}




		/// <summary>
		/// Upgrades the game, Gives bonus to each user to play one game.
		/// </summary>
		/// <param name="amount">Amount.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public static void UpgradeGame (int amount, Func<WWW, int> callbackFunction = null)
		{
			if (User != null) {
				User.UpgradeGameInternal (amount, callbackFunction);
			}
		}

		/// <summary>
		/// The channel is appended to a freshly parsed copy of the categories, and the whole list
		/// is re-posted as one string. A channel already subscribed is added again and so appears
		/// twice.
		/// </summary>
		public static void SubscribeNewsChannel (string channelID, Func<WWW, int> callbackFunction = null)
		{
			if (User != null) {

				List<string> newsCategories = User.newsCategories;
				newsCategories.Add (channelID);
				StringBuilder sb = new StringBuilder ();
				int counter = 0;

				// Joins with commas and no trailing separator: ["a","b"] plus "c" gives "a,b,c".
				// The result is what SetData later splits back into newsCategories.
				foreach (string categoryID in newsCategories) {
					if (counter == 0) {
						sb.Append (categoryID);
					} else {
						sb.Append ("," + categoryID);
					}
					counter++;
				}
				PR_User.UpdateKeyValueField ("subscribed_news_channels", sb.ToString (), callbackFunction);
			}
		}

		/// <summary>
		/// List.Remove drops only the first matching entry. An unknown channel leaves the list
		/// unchanged, and the same string is posted again.
		/// </summary>
		public static void UnSubscribeNewsChannel (string channelID, Func<WWW, int> callbackFunction = null)
		{
			if (User != null) {

				List<string> newsCategories = User.newsCategories;
				newsCategories.Remove (channelID);
				StringBuilder sb = new StringBuilder ();
				int counter = 0;

				foreach (string categoryID in newsCategories) {
					if (counter == 0) {
						sb.Append (categoryID);
					} else {
						sb.Append ("," + categoryID);
					}
					counter++;
				}
				PR_User.UpdateKeyValueField ("subscribed_news_channels", sb.ToString (), callbackFunction);
			}
		}

		/// <summary>
		/// The field is written on the server under key_value_data. The reply goes through
		/// callbackUpgradeGame, which replaces the stored user with the returned record.
		/// </summary>
		public static void UpdateKeyValueField (string key_value_data_field, string data, Func<WWW, int> callbackFunction = null)
		{
			if (User != null) {
				User.UpdateKeyValueFieldInternal (key_value_data_field, data, callbackFunction);
			}
		}

		public static void RequestVerificationCode (string ph_no, Func<WWW, int> callbackFunction = null)
		{
			PR_User newUser = new PR_User ();
			newUser.RequestVerificationCodeInternal (ph_no, callbackFunction);
		}

		public static void VerifyPhoneNumber (string ph_no, string code, Func<WWW, int> callbackFunction = null)
		{
			PR_User newUser = new PR_User ();
			newUser.VerifyPhoneNumberInternal (ph_no, code, callbackFunction);
		}


		public static void UpdatePhoneNumber (string ph_no, Func<WWW, int> callbackFunction = null)
		{
			PR_User newUser = new PR_User ();
			newUser.UpdatePhoneNumberInternal (ph_no, callbackFunction);			
		}

		public static void BlockUser (string user_id, Func<WWW, int> callbackFunction = null)
		{
			PR_User newUser = new PR_User ();
			newUser.BlockUserInternal (user_id, callbackFunction);
		}
		public static void RemoveBlockUser (string user_id, Func<WWW, int> callbackFunction = null)
		{
			PR_User newUser = new PR_User ();
			newUser.RemoveBlockUserInternal (user_id, callbackFunction);
		}

		public static void GetBlockedUsers(int count_per_page,int page_index, Func<WWW, int> callbackFunction = null)
		{
			PR_User newUser = new PR_User ();
			newUser.GetBlockedUsersInternal (count_per_page,page_index,callbackFunction);
		}

		/// <summary>
		/// Gets the data of the currently logged in user.
		/// </summary>
		public void RefreshUserDataInternal ()
		{
			// Passing callbackAuthenticate means the GET /user reply must carry user, player and
			// code to update the profile. callbackUserAuthenticate is null on this fresh instance,
			// so no caller is notified.
			LoadUserData (callbackAuthenticate);
		}

		public void LoadUserData (Func<WWW, int> callbackFunction = null)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);

			// Without a callback, the reply goes to callBackDefault instead.
			if (callbackFunction == null) {
				PR_Resource.Get ("/user", data, callBackDefault);
			} else {
				PR_Resource.Get ("/user", data, callbackFunction);
			}
		}

		public void GetUnlockCodesInternal (Func<WWW, int> callbackFunction = null)
		{

			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			// The caller's callback is kept and invoked by callbackUnlockCodes after the codes are
			// stored.
			callbackMiddleware = callbackFunction;
			PR_Resource.Get ("/user/unlock_codes", data, callbackUnlockCodes);

		}

		public void FindPlayerInternal (string name, Func<WWW, int> callbackFunction = null)
		{

			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("name", name);
			callbackMiddleware = callbackFunction;
			PR_Resource.Get ("/user/find", data, callbackUnlockCodes);
		}
		public void GetPlayerID (string user_id, Func<WWW, int> callbackFunction = null)
		{

			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("user_id", user_id);

			if (callbackFunction == null) {
				PR_Resource.Get ("/user/player_id", data, callBackDefault);
			} else {
				PR_Resource.Get ("/user/player_id", data, callbackFunction);
			}
		}
		public void GetUsersFromIDsInternal (List<string> user_ids, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			// Ids are joined with a trailing comma: ["a","b"] gives "a,b,", and an empty list
			// sends an empty string.
			string user_id_string = string.Empty;
			foreach (string _id in user_ids) {
				user_id_string = user_id_string + _id + ",";
			}
			data.Add ("user_ids", user_id_string);
			data.Add ("page_index", page_index);
			data.Add ("count_per_page", count_per_page);

			if (callbackFunction == null) {
				PR_Resource.Get ("/user/ids", data, callBackDefault);
			} else {
				PR_Resource.Get ("/user/ids", data, callbackFunction);
			}
		}
		public void FindUserInternal (string name, bool this_game_only, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("name", name);
			// The flag is sent as the text "true" or "false", not as a boolean value.
			if (this_game_only) {
				data.Add ("this_game_only", "true");
			} else {
				data.Add ("this_game_only", "false");
			}
			data.Add ("page_index", page_index);
			data.Add ("count_per_page", count_per_page);

			if (callbackFunction == null) {
				PR_Resource.Get ("/user/find", data, callBackDefault);
			} else {
				PR_Resource.Get ("/user/find", data, callbackFunction);
			}

		}

		/// <summary>
		/// Authenticates the retrieved user data to the current instance.
		/// </summary>
		/// <param name="callbackFunction">Callback function.</param>
		public void AuthenticateInternal (string email, string password, Func<int, int> callbackFunction)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("email", email);
			data.Add ("password", password); 
			// to prevent bonus credits argument must be passed
			data.Add ("bonus_credits", PR_Config.instance.serverConfig.BonusCredits);
			data.Add ("device_id", PR_Config.DeviceID);
			// Kept for callbackAuthenticate, which calls it with the server code on a reply and
			// with -1 on a transport error or non-object body.
			callbackUserAuthenticate = callbackFunction;
			PR_Resource.Post ("/user/authenticate", data, callbackAuthenticate);
		}

		public void AuthenticateWithFacebookInternal (
			string email,
			int age,
			string fb_id,
			string fb_profile,
			Func<int, int> callbackFunction)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("email", email);// to prevent spam
			data.Add ("age", age);// to display while seaching
			data.Add ("fb_id", fb_id);
			data.Add ("fb_profile", fb_profile);// to prevent bonus credits argument must be passed
			data.Add ("bonus_credits", PR_Config.instance.serverConfig.BonusCredits);
			data.Add ("ph_no", PR_NativeWrapper.PhoneNum);
			data.Add ("country_code", PR_Config.ServerLocale);
			data.Add ("device_id", PR_Config.DeviceID);

			Debug.Log (data.toJson ());
			callbackUserAuthenticate = callbackFunction;
			PR_Resource.Post ("/user/social_authenticate", data, callbackAuthenticate);
		}

		public void AuthorizeInternal (Func<WWW, int> callbackFunction = null)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("device_id", PR_Config.DeviceID);
			data.Add ("bonus_credits", PR_Config.instance.serverConfig.BonusCredits);
			// callbackAuthorize always passes the raw WWW to this callback, whether or not the
			// session was stored.
			callbackMiddleware = callbackFunction;
			PR_Resource.Post ("/user/authorize", data, callbackAuthorize);

		}


		/// <summary>
		/// Registers a new user.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="username">Username.</param>
		/// <param name="email">Email.</param>
		/// <param name="age">Age.</param>
		/// <param name="birthday">Birthday.</param>
		/// <param name="gender">Gender.</param>
		/// <param name="fb_id">Facebook id.</param>
		/// <param name="fb_profile">Facebook profile.</param>
		/// <param name="password">Password.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public void RegisterInternal (
			string name,
			string username,
			string email,
			int age,
			string birthday,
			string gender,
			string fb_id,
			string fb_profile,
			string password, Func<int,int> callbackFunction) 
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("name", name);
			data.Add ("username", username);
			data.Add ("email", email);
			data.Add ("age", age);
			data.Add ("birthday", birthday);
			data.Add ("gender", gender);
			data.Add ("gcm_device_token", "not_compatible");
			data.Add ("phone_no", PR_NativeWrapper.PhoneNum);
			data.Add ("country_code", PR_Config.ServerLocale);
			data.Add ("fb_id", fb_id);
			data.Add ("fb_profile", fb_profile);
			data.Add ("bonus_credits", PR_Config.instance.serverConfig.BonusCredits);

			data.Add ("password", password);
			// callbackRegister calls this with the server code, or with -1 on a transport error.
			callbackUserRegister = callbackFunction;
			PR_Resource.Post ("/user/register", data, callbackRegister);
		}


		public void LoginAsGuestInternal (Func<int, int> callbackFunction)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("device_id", PR_NativeWrapper.DeviceID);
			// The device id here comes from PR_NativeWrapper, while the other login calls send
			// PR_Config.DeviceID.
			callbackUserAuthenticate = callbackFunction;
			PR_Resource.Post ("//user/authenticate/guest", data, callbackAuthenticate);
		}


		/// <summary>
		/// Logouts the retrieved user.
		/// </summary>
		/// <param name="callbackFunction">Callback function.</param>
		public void LogoutInternal (Func<WWW, int> callbackFunction)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			// No handler of its own: the reply goes straight to the given callback, which is
			// callbackLogout unless the caller gave another one.
			PR_Resource.Post ("/user/logout", data, callbackFunction);
		}

		/// <summary>
		/// Updates the credits to ths user
		/// </summary>
		/// <param name="credits_to_add">Credits to add.</param>
		/// <param name="reason">Reason.</param>
		/// <param name="callbackFunction">Callback function.</param>
		private void UpdateCredits (long credits_to_add, string reason, Func<WWW, int> callbackFunction = null)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("credits_to_add", credits_to_add);
			data.Add ("reason", reason);
			// A null callback leaves callbackMiddleware as it was, which on a fresh instance is
			// null, so callBackUpdateCredits just skips the call.
			if (callbackFunction != null) {
				callbackMiddleware = callbackFunction;
			}
			PR_Resource.Post ("/user/credits", data, callBackUpdateCredits);
		}

		/// <summary>
		/// Upgrades the game.
		/// </summary>
		/// <param name="amount">Amount.</param>
		/// <param name="callbackFunction">Callback function.</param>
		public void UpgradeGameInternal (int amount, Func<WWW, int> callbackFunction)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("amount", amount);
			callbackMiddleware = callbackFunction;
			PR_Resource.Post ("/user/upgrade_game", data, callbackUpgradeGame);
		}

		private void UpdateKeyValueFieldInternal (string key_value_data_field, string data, Func<WWW, int> callbackFunction = null)
		{
			Hashtable client_data = new Hashtable ();
			PR_Resource.AddAppDetails (ref client_data);
			client_data.Add ("key_value_data_field", key_value_data_field);
			client_data.Add ("data", data);

			if (callbackFunction != null) {
				callbackMiddleware = callbackFunction;
			}
			// The reply is handled by callbackUpgradeGame, which stores the returned user record
			// and reloads GlobalVariables.User.
			PR_Resource.Post ("/user/key_value_data", client_data, callbackUpgradeGame);
		}

		public void RequestVerificationCodeInternal (string ph_no, Func<WWW, int> callbackFunction)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("ph_no", ph_no);
			// The reply goes straight to the caller with no profile update. Confirming the number
			// is done by VerifyPhoneNumber.
			PR_Resource.Post ("/sms/request_verification", data, callbackFunction);
		}

		public void VerifyPhoneNumberInternal (string ph_no, string code, Func<WWW, int> callbackFunction)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("ph_no", ph_no);
			data.Add ("code", code);
			callbackMiddleware = callbackFunction;
			// On success, callbackUpgradeGame stores the returned user. This is how the
			// ph_*_verified flags read by IsPhoneVerified get refreshed.
			PR_Resource.Post ("/sms/verify", data, callbackUpgradeGame);
		}

		public void UpdatePhoneNumberInternal (string ph_no, Func<WWW, int> callbackFunction)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("ph_no", ph_no);
			callbackMiddleware = callbackFunction;
			PR_Resource.Post ("/user/ph_no", data, callbackUpgradeGame);
		}

		public void BlockUserInternal (string user_id, Func<WWW, int> callbackFunction)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("user_id", user_id);
			callbackMiddleware = callbackFunction;
			// Block and unblock replies go through callBackUpdateCredits, which stores the
			// returned record as the current user and so refreshes blocked_user_ids.
			PR_Resource.Post ("/user/blocks", data, callBackUpdateCredits);
		}

		public void RemoveBlockUserInternal (string user_id, Func<WWW, int> callbackFunction)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("user_id", user_id);
			callbackMiddleware = callbackFunction;
			PR_Resource.Post ("/user/block/remove", data, callBackUpdateCredits);
		}

		public void GetBlockedUsersInternal (int count_per_page,int page_index, Func<WWW, int> callbackFunction)
		{
			Hashtable data = new Hashtable ();
			PR_Resource.AddAppDetails (ref data);
			data.Add ("count_per_page", count_per_page);
			data.Add ("page_index", page_index);
			// The blocked users page is handed to the caller unparsed. Paging values go as given,
			// with no bounds check here.
			PR_Resource.Get ("/user/blocks", data, callbackFunction);
		}
		#region<PRIVATE_METHODS>


		private int callbackUnlockCodes (WWW www)
		{

			// The codes are stored only when there is no transport error and the decoded code is
			// 200; otherwise the previous stored codes stay.
			if (string.IsNullOrEmpty (www.error)) {
				int code = -1;

				ArrayList array = PR_Resource.LoadDataArray (www.text, out code);
				if (code == 200) {
					PR_Profile.UnlockCodes = array.toJson ();
				}
			}

			// The caller's callback runs in every case with the raw WWW, so it must check the
			// error and status itself.
			if (callbackMiddleware != null)
				callbackMiddleware (www);
			return 0;
		}

		/// <summary>
		/// Shared by upgrade game, key-value update, phone verify and phone number update. Each
		/// expects the reply to be the updated user record.
		/// </summary>
		private int callbackUpgradeGame (WWW www)
		{

			if (string.IsNullOrEmpty (www.error)) {
				int code = -1;

				JObject data = PR_Resource.LoadJData (www.text, out code);
				if (code == 200) {
					// The stored user is replaced before GlobalVariables.User is rebuilt from it,
					// so the event listeners see the new values.
					PR_Profile.User = data.ToString ();
					GlobalVariables.User = PR_User.User;
					PR_Events.FireUserRefreshEvent (reloadFriends: true);
				}
			}

			if (callbackMiddleware != null)
				callbackMiddleware (www);
			return 0;
		}

		/// <summary>
		/// Handles guest login, email login, Facebook login and refresh. Of the two reply shapes,
		/// only a full one with code 200 changes stored state.
		/// </summary>
		private int callbackAuthenticate (WWW www)
		{
			Debug.Log ("Callback Authenticate");
			if (string.IsNullOrEmpty (www.error)) {
				// A response body that is not a JSON object yields null and is reported as a
				// failure.
				Hashtable data_table = MiniJSONL.jsonDecode (www.text) as Hashtable;
				if (data_table == null) {
					if (callbackUserAuthenticate != null)
						callbackUserAuthenticate (-1);
					return 0;
				}

				int code = -1;

				// A reply with user, player and code reaches the caller only when the code is 200.
				// A message-and-code reply passes its code on, and any other shape ends without
				// calling back.
				if (data_table.ContainsKey ("user") && data_table.ContainsKey ("player") &&
					data_table.ContainsKey ("code")) {

					code = PR_Utility.ParseInt (data_table, "code");
					if (code == 200) {
						Hashtable player_data = PR_Utility.ParseHashtable (data_table, "player");
						Hashtable user_data = PR_Utility.ParseHashtable (data_table, "user");

						// The player is saved and GlobalVariables.Player reloaded before
						// PR_Player.ID is read to stamp the user record's player_id.
						PR_Profile.Player = player_data.toJson ();
						GlobalVariables.Player = PR_Player.Player;

						// The token is overwritten only when the reply has a non-empty one, so an
						// existing token survives a reply without it.
						string token = PR_Utility.ParseString (PR_Utility.ParseHashtable (data_table, "token"), "token");
						if (!string.IsNullOrEmpty (token)) {
							PR_Profile.AccessToken = PR_Utility.ParseString (PR_Utility.ParseHashtable (data_table, "token"), "token");
						}
						// Hashtable.Add throws if the server record already has a player_id key.
						user_data.Add ("player_id", PR_Player.ID);
						PR_Profile.User = user_data.toJson ();

						// Social data is requested in the background, and callbackSocialInfo fills
						// friends, games and blocks. The caller is notified right away, possibly
						// before that reply arrives.
						PR_Friend.GetSocialInfo (callbackSocialInfo);

						MyConfigurationsManager.instance.DownloadLatestConfigurations (false);

						if (callbackUserAuthenticate != null)
							callbackUserAuthenticate (code);
					}
				} else if (data_table.ContainsKey ("message") && data_table.ContainsKey ("code")) {
					// Error replies carry a message and a code, and that code is forwarded
					// unchanged to the caller.
					code = PR_Utility.ParseInt (data_table, "code");
					if (callbackUserAuthenticate != null)
						callbackUserAuthenticate (code);
				}
			} else {
				// Transport failures are reported to the caller as -1.
				Debug.Log ("Error" + www.error + "code");
				if (callbackUserAuthenticate != null)
					callbackUserAuthenticate (-1);
			}
			return 0;
		}

		/// <summary>
		/// Same storing steps as callbackAuthenticate for a full 200 reply. The result is reported
		/// through callbackMiddleware with the raw WWW rather than as an int code.
		/// </summary>
		private int callbackAuthorize (WWW www)
		{
			if (string.IsNullOrEmpty (www.error)) {
				Hashtable data_table = MiniJSONL.jsonDecode (www.text) as Hashtable;

				int code = -1;

				if (data_table != null && data_table.ContainsKey ("user") && data_table.ContainsKey ("player") &&
					data_table.ContainsKey ("code")) {

					code = PR_Utility.ParseInt (data_table, "code");
					if (code == 200) {
						Hashtable player_data = PR_Utility.ParseHashtable (data_table, "player");
						Hashtable user_data = PR_Utility.ParseHashtable (data_table, "user");
						PR_Profile.Player = player_data.toJson ();
						GlobalVariables.Player = PR_Player.Player;
						string token = PR_Utility.ParseString (PR_Utility.ParseHashtable (data_table, "token"), "token");
						if (!string.IsNullOrEmpty (token)) {
							PR_Profile.AccessToken = PR_Utility.ParseString (PR_Utility.ParseHashtable (data_table, "token"), "token");
						}
						user_data.Add ("player_id", PR_Player.ID);
						PR_Profile.User = user_data.toJson ();

						PR_Friend.GetSocialInfo (callbackSocialInfo);

						MyConfigurationsManager.instance.DownloadLatestConfigurations (false);

					}
				}

			} else {
				if (!PR_Config.bReleaseVersion)
					Debug.Log (www.error);
			}
			// Runs after success, a failed status or a transport error alike.
			if (callbackMiddleware != null)
				callbackMiddleware (www);

			return 0;
		}

		private int callbackSocialInfo (WWW www)
		{
			if (www.error != null && !PR_Config.bReleaseVersion) {
				Debug.Log (www.error);
			}

			Hashtable data_table = (Hashtable)MiniJSONL.jsonDecode (www.text);

			int code = -1;

			code = PR_Utility.ParseInt (data_table, "code");
			// For a reply with code 200 that has friends but lacks, say, block_lists, none of the
			// four lists is updated.
			if (code == 200 && data_table.ContainsKey ("games_played") && data_table.ContainsKey ("friends") &&
				data_table.ContainsKey ("block_lists") && data_table.ContainsKey ("friend_requests")) {
				ArrayList gamesPlayed = PR_Utility.ParseArrayList (data_table, "games_played");
				ArrayList friends = PR_Utility.ParseArrayList (data_table, "friends");
				ArrayList friendRequests = PR_Utility.ParseArrayList (data_table, "friend_requests");
				ArrayList blockedLists = PR_Utility.ParseArrayList (data_table, "block_lists");

				PR_Profile.GamesPlayed = gamesPlayed.toJson ();
				PR_Profile.Friends = friends.toJson ();
				PR_Profile.FriendRequests = friendRequests.toJson ();
				PR_Profile.BlocksList = blockedLists.toJson ();
			}

			// The refresh event fires whatever the outcome, so listeners reload friends even when
			// nothing was stored.
			PR_Events.FireUserRefreshEvent (reloadFriends: true);
			return 0;
		}
		/// <summary>
		/// Stores player, token and user like the login handlers for a full 200 reply. Unlike them,
		/// it does not download configurations.
		/// </summary>
		private int callbackRegister (WWW www)
		{
			if (string.IsNullOrEmpty (www.error)) {
				int code = -1;

				Hashtable data_table = (Hashtable)MiniJSONL.jsonDecode (www.text);

				if (data_table != null && data_table.ContainsKey ("user") && data_table.ContainsKey ("player") &&
					data_table.ContainsKey ("code")) {
					code = PR_Utility.ParseInt (data_table, "code");
					if (code == 200) {
						Hashtable player_data = PR_Utility.ParseHashtable (data_table, "player");
						Hashtable user_data = PR_Utility.ParseHashtable (data_table, "user");
						PR_Profile.Player = player_data.toJson ();
						GlobalVariables.Player = PR_Player.Player;
						string token = PR_Utility.ParseString (PR_Utility.ParseHashtable (data_table, "token"), "token");
						if (!string.IsNullOrEmpty (token)) {
							PR_Profile.AccessToken = PR_Utility.ParseString (PR_Utility.ParseHashtable (data_table, "token"), "token");
						}
						user_data.Add ("player_id", PR_Player.ID);
						PR_Profile.User = user_data.toJson ();
						PR_Friend.GetSocialInfo (callbackSocialInfo);
					}
				} else if (data_table != null && data_table.ContainsKey ("message") && data_table.ContainsKey ("code")) {
					code = PR_Utility.ParseInt (data_table, "code");
				}

				// Gets the server code, or -1 when no code could be read from the reply.
				callbackUserRegister (code);
			} else {
				if (!PR_Config.bReleaseVersion)
					Debug.Log (www.error);
				callbackUserRegister (-1);
			}
			return 0;
		}



		/// <summary>
		/// Static so that it can be the default in the static Logout.
		/// </summary>
		private static int callbackLogout (WWW www)
		{
			if (string.IsNullOrEmpty (www.error)) {
				int code = -1;

				PR_Resource.LoadData (www.text, out code);
				if (code == 200) {
					// AccessToken is left in place, but LoggedIn already reads false once User is
					// empty.
					PR_Profile.User = string.Empty;
					PR_Profile.Player = string.Empty;
				}
			} else {
				if(!PR_Config.bReleaseVersion)
				Debug.Log (www.error);
			}
			return 0;
		}


		/// <summary>
		/// Used for credits, block and unblock. It stores the returned record as the current user
		/// on a 200 reply and then reports the raw WWW to the caller.
		/// </summary>
		protected int callBackUpdateCredits (WWW www)
		{
			// The busy indicator is hidden first, before any check, so it closes even on a
			// transport error.
			BusyIndicatorBox.instance.Hide ();

			if (string.IsNullOrEmpty (www.error)) {
				int code = -1;
				Hashtable data = PR_Resource.LoadData (www.text, out code);
				if (code == 200) {
					PR_Profile.User = data.toJson ();
					GlobalVariables.User = PR_User.User;
					// The refresh event fires for any server reply, 200 or not. A transport error
					// skips it, and then only the caller's callback runs.
					PR_Events.FireUserRefreshEvent (reloadFriends: true);
				} else {
					//Trigger an user event regarless of status code
					PR_Events.FireUserRefreshEvent (reloadFriends: true);
				}
			}
			if (callbackMiddleware != null)
				callbackMiddleware (www);
			return 0;
		}
		#endregion
	}
}
