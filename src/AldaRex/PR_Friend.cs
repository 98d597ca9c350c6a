/*
 * Holds one friend request, parsed from server JSON, for a scroller row, and sends the friend
 * calls to the game server. Each static call makes a throwaway PR_Friend and hands its arguments
 * to the matching Internal method. That method starts a Hashtable with AddAppDetails, adds its own
 * keys and sends it with the inherited Get for reads or Post for changes. The reply reaches the
 * caller's callback as the finished WWW; nothing here parses it or keeps state between calls. Only
 * GetSocialInfoInternal puts callBackDefault in place of a missing callback; the others pass null
 * on.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using System;

namespace AldaRex
{
	/// <summary>
	/// A friend request from another user, shown as a scroller row, plus the static calls that
	/// list, add, remove and answer friends.
	/// </summary>
	public class PR_Friend : BaseEnhancedScrollerData
	{
		// Instance variables
		public string receiver_user_id = string.Empty;
		public string sender_user_id = string.Empty;
		public string sender_player_id = string.Empty;
		public string sender_name = string.Empty;
		public string sender_fb_id = string.Empty;
		public bool replied = false;
		public bool respond_status = false;

		// -----------------------------------------------------
		// Constructors
		// -----------------------------------------------------
		public PR_Friend()
		{
		}

		public PR_Friend(JObject data)
		{
			// The parameterless constructor leaves socialType unset; it serves only the throwaway
			// instances that send requests.
			this.socialType = SocialType.Friend;
			SetData(data);
		}

		// -----------------------------------------------------
		// Methods
		// -----------------------------------------------------
		override public void SetData(JObject data)
		{
			// Base fields are read first, then the request's own fields; CastData below runs last
			// so it sees all of them.
			base.SetData(data);

			receiver_user_id = PR_Utility.ParseString(data, "receiver_user_id", false);
			sender_user_id = PR_Utility.ParseString(data, "sender_user_id", false);
			sender_player_id = PR_Utility.ParseString(data, "sender_player_id", false);
			sender_name = PR_Utility.ParseString(data, "sender_name", false);
			sender_fb_id = PR_Utility.ParseString(data, "sender_fb_id", false);
			replied = PR_Utility.ParseBool(data, "replied");
			respond_status = PR_Utility.ParseBool(data, "respond_status");

			CastData();
		}

		// -----------------------------------------------------
		// Static Methods
		// -----------------------------------------------------
		public static void GetFriendsList(bool this_game_only, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
		{
			// The instance lives only for this call; the request needs it because the Internal
			// methods are instance methods.
			PR_Friend friend = new PR_Friend();
			friend.GetFriendsListInternal(this_game_only, page_index, count_per_page, callbackFunction);
		}

		public static void GetFriendRequests(Func<WWW, int> callbackFunction = null)
		{
			PR_Friend friend = new PR_Friend();
			friend.GetFriendRequestsInternal(callbackFunction);
		}

		public static void AddFriend(string user_id, Func<WWW, int> callbackFunction = null)
		{
			PR_Friend friend = new PR_Friend();
			friend.AddFriendInternal(user_id, callbackFunction);
		}

		public static void RemoveFriend(string user_id, Func<WWW, int> callbackFunction = null)
		{
			PR_Friend friend = new PR_Friend();
			friend.RemoveFriendInternal(user_id, callbackFunction);
		}

		public static void RespondFriendRequest(string sender_user_id, bool respond_status, Func<WWW, int> callbackFunction = null)
		{
			PR_Friend friend = new PR_Friend();
			friend.RespondFriendRequestInternal(sender_user_id, respond_status, callbackFunction);
		}

		/// <summary>
		/// Games played, friends, friend requests and block lists in one reply, each at the top
		/// level next to "code" (PR_User.callbackSocialInfo reads them there).
		/// </summary>
		public static void GetSocialInfo(Func<WWW, int> callbackFunction = null)
		{
			PR_Friend friend = new PR_Friend();
			friend.GetSocialInfoInternal(callbackFunction);
		}

		// -----------------------------------------------------
		// Instance Methods
		// -----------------------------------------------------
		public void GetFriendsListInternal(bool this_game_only, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			// The shared app fields go in before the call's own keys. Hashtable.Add throws on a
			// key that is already present, so no key added here may also come from AddAppDetails.
			AddAppDetails(ref hashtable);
			// Sent as text, the way PR_User.FindUser sends the same flag.
			if (this_game_only)
				hashtable.Add("this_game_only", "true");
			else
				hashtable.Add("this_game_only", "false");
			// The paging values go as ints, while the flag above goes as text.
			hashtable.Add("page_index", page_index);
			hashtable.Add("count_per_page", count_per_page);

			// GET on this path lists friends, while POST on the same path in AddFriendInternal
			// adds one.
			Get("/user/friends", hashtable, callbackFunction);
		}

		public void GetFriendRequestsInternal(Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);

			// No parameters are sent beyond the app fields.
			Get("/user/friend_requests", hashtable, callbackFunction);
		}

		public void AddFriendInternal(string user_id, Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			hashtable.Add("user_id", user_id);

			Post("/user/friends", hashtable, callbackFunction);
		}

		public void RemoveFriendInternal(string user_id, Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			hashtable.Add("user_id", user_id);

			// Removal uses its own path rather than another verb on /user/friends.
			Post("/user/friend/remove", hashtable, callbackFunction);
		}

		public void RespondFriendRequestInternal(string sender_user_id, bool respond_status, Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);
			// The request is picked by its sender's user id, matching the sender_user_id field on
			// the rows above.
			hashtable.Add("sender_user_id", sender_user_id);
			// The answer goes out as text, as in PR_Clan.RespondClanRequest.
			if (respond_status)
				hashtable.Add("respond_status", "true");
			else
				hashtable.Add("respond_status", "false");

			Post("/user/friend/respond_request", hashtable, callbackFunction);
		}

		public void GetSocialInfoInternal(Func<WWW, int> callbackFunction = null)
		{
			Hashtable hashtable = new Hashtable();
			AddAppDetails(ref hashtable);

			// A missing callback is replaced by callBackDefault so the reply still goes through
			// the shared handler; the other calls here pass null on to Get.
			if (callbackFunction == null)
				Get("/user/social_info", hashtable, callBackDefault);
			else
				Get("/user/social_info", hashtable, callbackFunction);
		}
	}
}
