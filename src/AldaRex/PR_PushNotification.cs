/*
 * Holds the fields of a received push notification and sends push requests through the server.
 * SetData reads six string values and two flags from a Hashtable. Each static Send method makes a
 * fresh instance and calls its Internal counterpart. That method adds app details plus message,
 * data and url (and a receiver ID for the single-player case), then calls Post. The caller's
 * callback goes straight to Post with no callBackDefault fallback, so a null callback is passed on
 * as null.
 */
namespace AldaRex
{
	using System.Collections;
	using System;

	public class PR_PushNotification : PR_Resource
	{
		public bool onStart;
		public bool foreground;
		public string pw_msg = string.Empty;
		public string p = string.Empty;
		public string pri = string.Empty;
		public string vib = string.Empty;
		public string title = string.Empty;
		public string collapse_key = string.Empty;

		public PR_PushNotification() { }

		public PR_PushNotification(Hashtable data) {
			SetData(data);
		}

		public override void SetData(Hashtable data)
		{
			// Keys are read exactly as they appear in the payload, and short keys such as "p" are
			// kept as they stand.
			pw_msg = PR_Utility.ParseString(data, "pw_msg");
			p = PR_Utility.ParseString(data, "p");
			pri = PR_Utility.ParseString(data, "pri");
			vib = PR_Utility.ParseString(data, "vib");
			title = PR_Utility.ParseString(data, "title");
			collapse_key = PR_Utility.ParseString(data, "collapse_key");

			// The two flags come from the same table as the strings but are read as booleans.
			onStart = PR_Utility.ParseBool(data, "onStart");
			foreground = PR_Utility.ParseBool(data, "foreground");
		}

		public static void SendPushToAllSubscribers(string message, string objData, string url, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_PushNotification notification = new PR_PushNotification();
			notification.SendPushToAllSubscribersInternal(message, objData, url, callbackFunction);
		}

		public static void SendPushToFriends(string message, string objData, string url, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_PushNotification notification = new PR_PushNotification();
			notification.SendPushToFriendsInternal(message, objData, url, callbackFunction);
		}

		public static void SendPushToPlayer(string receiver_user_id, string message, string objData, string url, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_PushNotification notification = new PR_PushNotification();
			notification.SendPushToPlayerInternal(receiver_user_id, message, objData, url, callbackFunction);
		}
			
		public void SendPushToAllSubscribersInternal(string message, string objData, string url, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);
			ht.Add("message", message);
			// objData goes out as given under "data" with no serialization here, so the caller
			// must pass a ready string.
			ht.Add("data", objData);
			ht.Add("url", url);
			Post("/push_notification/onesignal/send_to_all", ht, callbackFunction);
		}

		public void SendPushToFriendsInternal(string message, string objData, string url, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);
			ht.Add("message", message);
			ht.Add("data", objData);
			ht.Add("url", url);
			Post("/push_notification/onesignal/send_to_friends", ht, callbackFunction);
		}

		public void SendPushToPlayerInternal(string receiver_user_id, string message, string objData, string url, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);
			// The receiver ID is added ahead of the message fields that the other two send methods
			// also use.
			ht.Add("receiver_user_id", receiver_user_id);
			ht.Add("message", message);
			ht.Add("data", objData);
			ht.Add("url", url);
			Post("/push_notification/onesignal/send_to_friends", ht, callbackFunction);
		}
	}
}
