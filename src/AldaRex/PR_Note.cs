/*
 * Parses a note's slug and images from server JSON, and fetches notes page by page. toJson writes
 * the slug together with the inherited title and description members, but not images. GetNotes
 * creates a throwaway instance to reach the request helpers and passes the caller's callback
 * through unchanged.
 */
using System.Collections;
using UnityEngine;
using System;
using AldaRex;
using Newtonsoft.Json.Linq;

namespace AldaRex {
    public class PR_Note : PR_Resource {

        #region VARIABLES
        public string slug = string.Empty;
        public JObject images = new JObject();
        #endregion

        #region CONSTRUCTORS/DESTRUCTOR
        public PR_Note() { }
        
        public PR_Note(JObject data) {
            SetData(data);
        }
        #endregion

        #region OVERRIDDEN
        public override void SetData(JObject data) {
            base.SetData(data);
            slug = PR_Utility.ParseString(data, "slug");
            images = PR_Utility.ParseHashtable(data, "images");
        }

        /// <summary>
        /// Builds a JObject directly, unlike the Hashtable-based serialisers in the sibling
        /// classes, and returns its indented text form.
        /// </summary>
        public string toJson() {
            JObject data = new JObject();
            data["slug"] = slug;
            data["title"] = title;
            data["description"] = description;
            return data.ToString();
        }
        #endregion

        #region PUBLIC FUNCTIONS
        public static void GetNotes(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null) {
            PR_Note n = new PR_Note();
            n.GetNotesInternal(order_by, order, page_index, count_per_page, callbackFunction);
        }

        public void GetNotesInternal(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null) {
            Hashtable data = new Hashtable();
            AddAppDetails(ref data);

            data.Add("order_by", order_by);
            data.Add("order", order);
            data.Add("page_index", page_index);
            data.Add("count_per_page", count_per_page);

            // A null callback is passed on as null, not replaced by callBackDefault.
            Get("/notes", data, callbackFunction);
        }
        #endregion
    }
}
