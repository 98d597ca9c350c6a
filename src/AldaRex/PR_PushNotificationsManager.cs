/*
 * Wraps the OneSignal push SDK for the scene. Start runs a one-time setup that registers the
 * receive and open handlers and the permission and subscription observers, then tags the device
 * with the current user. Other code reaches the component through the lazy static instance to copy
 * the OneSignal user id into the player record or to schedule notifications. Notifications are
 * posted through OneSignal once the device reports its ids. Received and opened notifications both
 * pass their additional data to the same static HandlePush.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using OneSignalPush.MiniJSON;

namespace AldaRex
{
    public class PR_PushNotificationsManager : MonoBehaviour
    {
        bool bInitialised = false;
        private static PR_PushNotificationsManager s_Instance = null;
        /// <summary>
        /// Finds the scene component on first access and caches it. If none exists it logs and
        /// returns null, and it searches again on each later access until one is found.
        /// </summary>
        public static PR_PushNotificationsManager instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = FindObjectOfType(typeof(PR_PushNotificationsManager)) as PR_PushNotificationsManager;
                    if (s_Instance == null)
                    {
                        Debug.Log("Could not locate an PR_PushNotificationsManager object. \n You have to have exactly one PR_PushNotificationsManager in the scene.");
                    }
                }
                return s_Instance;
            }
        }

        void OnApplicationQuit()
        {
            // Drops the cached reference so a later lookup searches the scene again instead of
            // returning a destroyed object.
            s_Instance = null;
        }

        public string PushWooshApplicationCode = string.Empty;
        public string OneSignalAppID = "Enter your one signal App ID";
        public string OneSignalRestKey = "Do not put that in the application!";
        public string GcmProjectNumber = "YOUR_GCM_PROJECT_NUMBER";

        string tokenString = "Unsubscribed";
        string hwidString = string.Empty;
        string launchNotificationString = "{}";

        void Start()
        {
            InitialiseOneSignal();
        }

        void InitialiseOneSignal()
        {
            // Stops a second call from registering the handlers and observers again, which would
            // subscribe the observer methods twice.
            if (bInitialised)
                return;

            Debug.Log("Initialising One Signal");

            OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.VERBOSE, OneSignal.LOG_LEVEL.NONE);
            OneSignal.StartInit(OneSignalAppID)
            .HandleNotificationReceived(HandleNotificationReceived)
            .HandleNotificationOpened(HandleNotificationOpened)
            .EndInit();

            // With None, OneSignal does not display a notification that arrives while the app is
            // in the foreground.
            OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.None;

            OneSignal.permissionObserver += OneSignal_permissionObserver;
            OneSignal.subscriptionObserver += OneSignal_subscriptionObserver;

            ApplyTags();
            // Tags are sent again five seconds later, so a user assigned just after startup still
            // gets tagged. Invoke calls the method by name, so renaming ApplyTags breaks this
            // retry.
            Invoke("ApplyTags", 5.0f);

            bInitialised = true;
        }

        void ApplyTags()
        {
            // Nothing is sent while there is no user; the delayed second call is the only retry.
            if (GlobalVariables.User != null)
            {
                OneSignal.SendTags(new Dictionary<string, string>() { { "name", GlobalVariables.User.name }, { "email", GlobalVariables.User.email }, { "platform", GlobalVariables.User.platform } });
                // Addresses containing "facebook" are still tagged but are not registered as the
                // OneSignal email.
                if (!GlobalVariables.User.email.Contains("facebook"))
                {
                    OneSignal.SetEmail(GlobalVariables.User.email);
                }
            }
        }

        public void UpdateOneSignalUserID()
        {
            // The user id can be empty before the device has registered, which is why it is
            // checked before it is stored.
            var pushState = OneSignal.GetPermissionSubscriptionState();
            Debug.Log("pushState.subscriptionStatus.subscribed : " + pushState.subscriptionStatus.subscribed);
            Debug.Log("pushState.subscriptionStatus.userId : " + pushState.subscriptionStatus.userId);
            // Only a non-empty id is written under the "onesignal_userid" key, so an unregistered
            // device makes no update through this path.
            if (!String.IsNullOrEmpty(pushState.subscriptionStatus.userId))
            {
                PR_PlayerBase.UpdateKeyValueField("onesignal_userid", pushState.subscriptionStatus.userId);
            }
        }

        public void ScheduleLocalNotifications(System.DateTime scheduleTime, string message, List<string> idListToSend, bool bIsLocal = true)
        {
            Dictionary<string, string> contents = new Dictionary<string, string>() {
                  {"l", "https://game.example"},
	              {"u", "show"}
	            };

            // The delay is the time until scheduleTime, truncated to whole seconds by the cast. A
            // time 90.7 seconds ahead gives 90, and a time in the past gives a negative delay.
            TimeSpan span = scheduleTime - System.DateTime.Now;
            SendLocalNotification(message, (int)span.TotalSeconds, idListToSend, bIsLocal);
        }

        public void SendLocalNotification(string message, int seconds, List<string> idListToSend, bool bIsLocal = true)
        {
            Debug.Log("Trying to send local push notifications");
            // Posting happens inside this asynchronous callback, so the method returns before
            // anything is sent. Nothing is posted unless OneSignal reports a push token.
            OneSignal.IdsAvailable((userId, pushToken) =>
            {
                if (pushToken != null)
                {

                    Dictionary<string, object> notification = new Dictionary<string, object>();
                    notification["contents"] = new Dictionary<string, string>() { { "en", message }, };
                    // Local sends, or a null id list, target only this device's own OneSignal user
                    // id; otherwise the given player ids are used.
                    if (bIsLocal || idListToSend == null)
                    {
                        notification["include_player_ids"] = new List<string>() { userId };
                    }
                    else
                    {
                        notification["include_player_ids"] = idListToSend;
                    }
                    // The send time is now plus the delay, formatted with the "U" universal full
                    // date/time pattern.
                    notification["send_after"] = System.DateTime.Now.ToUniversalTime().AddSeconds(seconds).ToString("U");

                    Debug.Log("Posting test notification now.");
                    OneSignal.PostNotification(notification, (responseSuccess) => {
                        Debug.Log("Notification posted successful!" + Json.Serialize(responseSuccess));
                    }, (responseFailure) => {
                        Debug.Log("Notification failed to post:\n" + Json.Serialize(responseFailure));
                    });
                }
                else
                {
                    Debug.Log("ERROR: Device is not registered.");
                }
            });
        }

        void OneSignal_subscriptionObserver(OSSubscriptionStateChanges stateChanges)
        {
            Debug.Log("stateChanges: " + stateChanges);
            Debug.Log("stateChanges.to.userId: " + stateChanges.to.userId);
            Debug.Log("stateChanges.to.subscribed: " + stateChanges.to.subscribed);
        }

        void OneSignal_permissionObserver(OSPermissionStateChanges stateChanges)
        {
            Debug.Log("stateChanges.to.status: " + stateChanges.to.status);
        }

        private static void HandleNotificationReceived(OSNotification notification)
        {
            OSNotificationPayload payload = notification.payload;
            string message = payload.body;
            Dictionary<string, object> additionalData = payload.additionalData;

            HandlePush(additionalData);
        }

        public static void HandleNotificationOpened(OSNotificationOpenedResult result)
        {
            OSNotificationPayload payload = result.notification.payload;
            string message = payload.body;
            string actionID = result.action.actionID;
            Dictionary<string, object> additionalData = payload.additionalData;

            HandlePush(additionalData);
        }

        static void HandlePush(Dictionary<string, object> additionalData)
        {
        }
    }
}
