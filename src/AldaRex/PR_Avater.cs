/*
 * Describes one avatar from the catalog and sends the avatar requests. SetData copies the server
 * JObject and picks the content URL for the running platform out of content_urls, and toJson
 * writes a subset of the fields back out as JSON text. The static methods create a blank PR_Avater
 * and run the matching Internal method. That method builds a Hashtable through
 * PR_Resource.AddAppDetails and calls Get or Post. Buying routes the response through
 * callBackUpdatePlayerInfo and selecting an avatar routes it through callBackUpdatePlayer; each
 * keeps the caller's callback in lm.
 */
using System;
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AldaRex
{
    public class PR_Avater : PR_Resource
    {
        public string slug = string.Empty;
        public string type = string.Empty;
        public string file_name = string.Empty;
        public string content_url = string.Empty;
        public JObject title = new JObject();
        public JObject description = new JObject();
        public JObject images = new JObject();
        public JObject content_urls = new JObject();

        public int index = 0;
        public int version = 0;
        public int gems = 0;
        public int credits = 0;

        //############################################################
        //EnhancedScroller:

        // Empty constructor
        public PR_Avater() { }

        /// <summary>
        /// Sets only content_url and version; every other field keeps its default value.
        /// </summary>
        public PR_Avater(string content_url, int version)
        {
            this.content_url = content_url;
            this.version = version;

        }

        //############################################################
        //SetData

        public PR_Avater(JObject data)
        {
            SetData(data);
        }

        public override void SetData(JObject data)
        {
            base.SetData(data);

            slug = PR_Utility.ParseString(data, "slug", false);
            type = PR_Utility.ParseString(data, "type", false);
            file_name = PR_Utility.ParseString (data, "file_name", false);
            title = PR_Utility.ParseHashtable(data, "title");
            description = PR_Utility.ParseHashtable(data, "description");
            images = PR_Utility.ParseHashtable(data, "images");
            content_urls = PR_Utility.ParseHashtable(data, "content_urls");
            // Must follow the content_urls line, because the platform URL is looked up with
            // PR_Config.Platform as the key. For example, if Platform is "ios" and content_urls
            // holds an "ios" entry, that entry becomes content_url.
            content_url = PR_Utility.ParseString (content_urls, PR_Config.Platform, false);

            index = PR_Utility.ParseInt(data, "index");
            version = PR_Utility.ParseInt(data, "version");
            credits = PR_Utility.ParseInt(data, "credits");
			gems = PR_Utility.ParseInt(data, "gems");
        }

        /// <summary>
        /// Builds the JSON from the current field values. images and the full content_urls map are
        /// not written, only the single resolved content_url, while SetData reads content_urls
        /// rather than content_url.
        /// </summary>
        public string toJson()
        {
            JObject ht = new JObject
            {
                ["slug"]  = slug,
                ["type"] = type,
                ["file_name"] = file_name,
                ["content_url"] = content_url,
                ["title"] = title,
                ["description"] = description,
                ["index"] = index,
                ["version"] = version,
                ["credits"] = credits,
                ["gems"] = gems,
            };
            // JObject.ToString produces indented JSON text.
            return ht.ToString();
        }

        //############################################################
        //GetAvaters

        public static void GetAvaters(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
        {
            PR_Avater avater = new PR_Avater();
            avater.GetAvatersInternal(order_by, order, page_index, count_per_page, callbackFunction);
        }

        //############################################################
        //GetMyAvaters


        public static void GetMyAvaters(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
        {
            PR_Avater avater = new PR_Avater();
            avater.GetMyAvatersInternal(order_by, order, page_index, count_per_page, callbackFunction);
        }

        //############################################################
        //Buy

        public static void Buy(string avater_id, Func<WWW, int> callbackFunction = null)
        {
            PR_Avater avater = new PR_Avater();
            avater.BuyInternal(avater_id, callbackFunction);
        }

        //############################################################
        //UpdatePlayerAvater

        public static void UpdatePlayerAvater(string avater_id, Func<WWW, int> callbackFunction = null)
        {
            PR_Avater avater = new PR_Avater();
            avater.UpdatePlayerAvaterInternal(avater_id, callbackFunction);
        }

        public void GetAvatersInternal(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();

            PR_Resource.AddAppDetails(ref ht);
            ht.Add("order_by", order_by);
            ht.Add("order", order);
            ht.Add("page_index", page_index);
            ht.Add("count_per_page", count_per_page);

            PR_Resource.Get("/avaters", ht, callbackFunction);
        }

        public void GetMyAvatersInternal(string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();

            PR_Resource.AddAppDetails(ref ht);
            ht.Add("order_by", order_by);
            ht.Add("order", order);
            ht.Add("page_index", page_index);
            ht.Add("count_per_page", count_per_page);
            PR_Resource.Get("/player/avaters", ht, callbackFunction);
        }

        public void BuyInternal(string avater_id, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();

            PR_Resource.AddAppDetails (ref ht);
            ht.Add ("avater_id", avater_id);

            // lm is set before Post so callBackUpdatePlayerInfo can pass the purchase response on
            // to the caller.
            lm = callbackFunction;
            PR_Resource.Post ("/avater/buy", ht, callBackUpdatePlayerInfo);
        }

        public void UpdatePlayerAvaterInternal(string avater_id, Func<WWW, int> callbackFunction = null)
        {
            Hashtable ht = new Hashtable();

            PR_Resource.AddAppDetails (ref ht);
            ht.Add ("avater_id", avater_id);

            lm = callbackFunction;
            // Routes the response through this class's callBackUpdatePlayer, which stores the
            // updated player profile before the caller's callback runs.
            PR_Resource.Post ("/avater/player", ht, new Func<WWW, int>(callBackUpdatePlayer));
        }

        /// <summary>
        /// Handles the response of UpdatePlayerAvaterInternal. With no transport error it hides the
        /// busy indicator and parses the body with LoadData. A status of 200 stores the returned
        /// data as the player profile JSON; any other status shows the raw response text in an OK
        /// message box. On a transport error none of these UI steps happen. Always returns 0.
        /// </summary>
        protected int callBackUpdatePlayer(WWW www)
        {

            if (string.IsNullOrEmpty (www.error)) {
                BusyIndicatorBox.instance.Hide();

                int status = -1;
                Hashtable data = LoadData (www.text, out status);
                if (status == 200) {
                    PR_Profile.Player = data.toJson();
                    GlobalVariables.Player = PR_Player.Player;

                } else //error
                {
                    UI_MessageBox.instance.Show(null, "Error", www.text, MessageBoxType.OK, -1, false);
                }
            }

            // The caller's callback runs last in every case, including a transport error, so on
            // success it sees the profile already stored.
            if (lm != null) lm(www);
            return 0;
        }


    }
}
