/*
 * Parses player notifications and wraps four requests: list, count, mark one as read and mark all
 * as read. SetData fills the type, auction id, sender and receiver ids, message, credit and gem
 * amounts, and the nested player_from and player objects. Each static method builds a throwaway
 * instance whose Internal method adds app details and its own parameters. Reads use GET and
 * read-state changes use POST, and the caller's callback is always passed through unchanged.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;
using System;
using Newtonsoft.Json;

namespace AldaRex {
    public class PR_Notification : PR_Resource {

        #region VARIABLES
        public int credits = 0;
        public int gems = 0;
        public string type = string.Empty;
        public string auction_id = string.Empty;
        public string player_id_from = string.Empty;
        public string player_id = string.Empty;
        public string message = string.Empty;
        /// <summary>
        /// Raw nested objects for the sender and the receiver, kept as JObject with no typed
        /// wrapper.
        /// </summary>
        public JObject player_from = new JObject();
        public JObject player = new JObject();
        #endregion

        #region CONSTRUCTORS/DESTRUCTOR
        public PR_Notification() { }
        
        public PR_Notification(JObject data) {
            SetData(data);
        }
        #endregion

        #region OVERRIDDEN
        public override void SetData(JObject data) {
            base.SetData(data);
            type = PR_Utility.ParseString(data, "type");
            auction_id = PR_Utility.ParseString(data, "auction_id");
            player_id_from = PR_Utility.ParseString(data, "player_id_from");
            player_id = PR_Utility.ParseString(data, "player_id");
            message = PR_Utility.ParseString(data, "message");
            credits = PR_Utility.ParseInt(data, "credits");
            gems = PR_Utility.ParseInt(data, "gems");
            player_from = PR_Utility.ParseHashtable(data, "player_from");
            player = PR_Utility.ParseHashtable(data, "player");
        }
        #endregion

        #region PUBLIC FUNCTIONS
        /// <summary>
        /// types is sent unchanged as a single string parameter; no splitting or checking happens
        /// here.
        /// </summary>
        public static void GetNotifications(string types, string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null) {
            PR_Notification no = new PR_Notification();
            no.GetNotificationsInternal(types, order_by, order, page_index, count_per_page, callbackFunction);
        }

        public static void GetNotificationsCount(string types, Func<WWW, int> callbackFunction = null) {
            PR_Notification nc = new PR_Notification();
            nc.GetNotificationsCountInternal(types, callbackFunction);
        }

        public static void MarkAsRead(string notification_id, Func<WWW, int> callbackFunction = null) {
            PR_Notification nc = new PR_Notification();
            nc.MarkAsReadInternal(notification_id, callbackFunction);
        }

        public static void MarkAllAsRead(Func<WWW, int> callbackFunction = null) {
            PR_Notification nc = new PR_Notification();
            nc.MarkAllAsReadInternal(callbackFunction);
        }

        public void GetNotificationsInternal(string types, string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null) {
            Hashtable data = new Hashtable();
            AddAppDetails(ref data);

            data.Add("types", types);
            data.Add("order_by", order_by);
            data.Add("order", order);
            data.Add("page_index", page_index);
            data.Add("count_per_page", count_per_page);

            Get("/player/notifications", data, callbackFunction);
        }

        /// <summary>
        /// Uses the same types filter as GetNotifications but sends no paging or ordering.
        /// </summary>
        public void GetNotificationsCountInternal(string types, Func<WWW, int> callbackFunction = null) {
            Hashtable data = new Hashtable();
            AddAppDetails(ref data);

            data.Add("types", types);

            Get("/player/notifications/count", data, callbackFunction);
        }

        /// <summary>
        /// Marks a single notification, identified only by notification_id, next to the app
        /// details.
        /// </summary>
        public void MarkAsReadInternal(string notification_id, Func<WWW, int> callbackFunction = null) {
            Hashtable data = new Hashtable();
            AddAppDetails(ref data);

            data.Add("notification_id", notification_id);

            Post("/player/notification/mark_as_read", data, callbackFunction);
        }

        /// <summary>
        /// Sends only the app details, with no notification id or type filter.
        /// </summary>
        public void MarkAllAsReadInternal(Func<WWW, int> callbackFunction = null) {
            Hashtable data = new Hashtable();
            AddAppDetails(ref data);

            Post("/player/notification/mark_all_as_read", data, callbackFunction);
        }
        #endregion
    }
}
