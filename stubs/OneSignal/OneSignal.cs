// Plain stand-in of the OneSignal Unity SDK 2.x (push notifications): nothing is sent anywhere.
// Init and the handlers register; the device counts as subscribed under a fixed stand-in player id and push
// token; tags, the e-mail and posted notifications are recorded for a host or a test to read
// (OneSignal.SentTags, OneSignal.SentEmail, OneSignal.PostedNotifications) and a post answers success.
// No notification ever arrives and the permission and subscription observers never fire. Engine.Reset clears
// the records.
using System.Collections.Generic;

public class OneSignal
{
	public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }

	public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

	public delegate void NotificationReceived(OSNotification notification);
	public delegate void NotificationOpened(OSNotificationOpenedResult result);
	public delegate void IdsAvailableCallback(string playerID, string pushToken);
	public delegate void OnPostNotificationSuccess(Dictionary<string, object> response);
	public delegate void OnPostNotificationFailure(Dictionary<string, object> response);
	public delegate void PermissionObservable(OSPermissionStateChanges stateChanges);
	public delegate void SubscriptionObservable(OSSubscriptionStateChanges stateChanges);

	const string PlayerId = "standin-onesignal-player";
	const string PushToken = "standin-push-token";

	public static OSInFocusDisplayOption inFocusDisplayType;
	public static event PermissionObservable permissionObserver;
	public static event SubscriptionObservable subscriptionObserver;

	public static readonly Dictionary<string, string> SentTags = new Dictionary<string, string>();
	public static string SentEmail;
	public static readonly List<Dictionary<string, object>> PostedNotifications = new List<Dictionary<string, object>>();

	static OneSignal()
	{
		UnityEngine.StandIn.Engine.Resetting += () =>
		{
			SentTags.Clear();
			SentEmail = null;
			PostedNotifications.Clear();
		};
	}

	internal static NotificationReceived notificationReceived;
	internal static NotificationOpened notificationOpened;

	public class UnityBuilder
	{
		public UnityBuilder HandleNotificationReceived(NotificationReceived inNotificationReceivedDelegate)
		{
			notificationReceived = inNotificationReceivedDelegate;
			return this;
		}

		public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
		{
			notificationOpened = inNotificationOpenedDelegate;
			return this;
		}

		public void EndInit()
		{
		}
	}

	public static void SetLogLevel(LOG_LEVEL inLogLevel, LOG_LEVEL inVisualLevel)
	{
	}

	public static UnityBuilder StartInit(string appID)
	{
		return new UnityBuilder();
	}

	public static void SendTags(Dictionary<string, string> tags)
	{
		foreach (KeyValuePair<string, string> tag in tags)
			SentTags[tag.Key] = tag.Value;
	}

	public static void SetEmail(string email)
	{
		SentEmail = email;
	}

	public static OSPermissionSubscriptionState GetPermissionSubscriptionState()
	{
		return new OSPermissionSubscriptionState { subscriptionStatus = new OSSubscriptionState { subscribed = true, userId = PlayerId } };
	}

	public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate)
	{
		inIdsAvailableDelegate(PlayerId, PushToken);
	}

	public static void PostNotification(Dictionary<string, object> data, OnPostNotificationSuccess inOnPostNotificationSuccess, OnPostNotificationFailure inOnPostNotificationFailure)
	{
		PostedNotifications.Add(data);
		if (inOnPostNotificationSuccess != null)
			inOnPostNotificationSuccess(new Dictionary<string, object> { { "id", "standin-notification-" + PostedNotifications.Count } });
	}
}

public class OSNotificationPayload
{
	public string body;
	public Dictionary<string, object> additionalData;
}

public class OSNotification
{
	public OSNotificationPayload payload;
}

public class OSNotificationAction
{
	public string actionID;
}

public class OSNotificationOpenedResult
{
	public OSNotification notification;
	public OSNotificationAction action;
}

/// <summary>In the SDK status is the OSNotificationPermission enum, which src holds and this assembly cannot
/// name; the observer never fires here.</summary>
public class OSPermissionState
{
	public object status;
}

public class OSPermissionStateChanges
{
	public OSPermissionState to;
}

public class OSSubscriptionState
{
	public bool subscribed;
	public string userId;
}

public class OSSubscriptionStateChanges
{
	public OSSubscriptionState to;
}

public class OSPermissionSubscriptionState
{
	public OSSubscriptionState subscriptionStatus;
}
