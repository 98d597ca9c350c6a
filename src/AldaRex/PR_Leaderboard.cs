/*
 * Models a leaderboard read from server JSON, and offers one request for players sorted by a
 * custom data field. SetData fills the costs, rewards, flags, end date and player ids. It then
 * picks a language code from PlayerProfile.Language and looks up the title and description under
 * that code. isActive compares end_date with the current UTC time. The static
 * GetSortedPlayersCustomData creates a throwaway instance only to reach the inherited request
 * helpers, and it hands the caller's callback straight through.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AldaRex {

    public class PR_Leaderboard : PR_Resource {

        #region VARIABLES
        public string slug = string.Empty;
        public string type = string.Empty;
        public string secondary_type = string.Empty;
        public string category = string.Empty;
        public string platform = string.Empty;
        public double tickets_required = 0;
        public double players_required = 0;
        public double credits_required = 0;
        public double coins_required = 0;
        public double gems_required = 0;
        public double money_points_required = 0;
        public int days = 0;
        public int num_players = 0;
        public int credits = 0;
        public int coins = 0;
        public int gems = 0;
        public int money_points = 0;
        public int bundle_code = 0;
        public bool published = false;
        public bool started = false;
        public bool completed = false;
        /// <summary>
        /// Stays at DateTime.MinValue until SetData runs. For an unparsed leaderboard, isActive
        /// therefore returns false.
        /// </summary>
        public DateTime end_date = DateTime.MinValue;
        /// <summary>
        /// Set only at the end of SetData, by looking up the chosen language code in name and
        /// description.
        /// </summary>
        public String localised_title = string.Empty;
        public String localised_description = string.Empty;
        public JObject name = new JObject();
        public JObject description = new JObject();
        public JObject images = new JObject();
        public List<string> players = new List<string>();
        #endregion

        #region CONSTRUCTORS/DESTRUCTORS
        public PR_Leaderboard() { }

        public PR_Leaderboard(JObject data) {
            SetData(data);
        }
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Treats the leaderboard as over once fewer than two minutes remain, not only once
        /// end_date has passed. Example: end_date 90 seconds ahead gives TotalMinutes 1.5, so the
        /// result is false; 3 minutes ahead gives true. Because the comparison is against UtcNow,
        /// an end_date held in local time would shift the cut-off by the UTC offset.
        /// </summary>
        public bool isActive() {

            TimeSpan timeDiff = end_date - DateTime.UtcNow;

            if (timeDiff.TotalMinutes < 2) {
                return false; // over
            }

            return true;
        }
        #endregion

        #region PUBLIC FUNCTIONS
        
        /// <summary>
        /// Copies only the id, slug, type and secondary_type. Every other field of the copy keeps
        /// its default, such as zero costs, an empty player list and end_date at MinValue, so
        /// isActive on a clone returns false.
        /// </summary>
        public PR_Leaderboard Clone() {
            PR_Leaderboard c = new PR_Leaderboard();
            c.my_id = this.my_id;
            c.slug = this.slug;
            c.type = this.type;
            c.secondary_type = this.secondary_type;
            return c;
        }

        public void ToJSON() {
            Hashtable data = new Hashtable();
            data.Add("my_id", my_id);
            data.Add("slug", slug);
            data.Add("type", type);
            data.Add("secondary_type", secondary_type);
            data.Add("platform", platform);
            data.Add("bundle_code", bundle_code);
            data.Add("name", name);

            data.Add("players", players);
            data.Add("description", description);
        }

        // Used for parsing leaderboard or to create one
        public override void SetData(JObject data) {
            base.SetData(data);
            slug = PR_Utility.ParseString(data, "slug");
            type = PR_Utility.ParseString(data, "type");
            category = PR_Utility.ParseString(data, "category");
            secondary_type = PR_Utility.ParseString(data, "secondary_type");
            platform = PR_Utility.ParseString(data, "platform");
            name = PR_Utility.ParseHashtable(data, "name");
            // The parsed array is converted with ToObject into a string list, so every entry must
            // be convertible to a string.
            players = PR_Utility.ParseArray(data, "players").ToObject<List<string>>();
           
            description = PR_Utility.ParseHashtable(data, "description");
      
            images = PR_Utility.ParseHashtable(data, "images");
            tickets_required = PR_Utility.ParseDouble(data, "tickets_required");
            players_required = PR_Utility.ParseDouble(data, "players_required");
            credits_required = PR_Utility.ParseDouble(data, "credits_required");
            coins_required = PR_Utility.ParseDouble(data, "coins_required");
            gems_required = PR_Utility.ParseDouble(data, "gems_required");
            money_points_required = PR_Utility.ParseDouble(data, "money_points_required");
            num_players = PR_Utility.ParseInt(data, "num_players");
            credits = PR_Utility.ParseInt(data, "credits");
            coins = PR_Utility.ParseInt(data, "coins");
            gems = PR_Utility.ParseInt(data, "gems");
            money_points = PR_Utility.ParseInt(data, "money_points");
            bundle_code = PR_Utility.ParseInt(data, "bundle_code");
            days = PR_Utility.ParseInt(data, "days");
            published = PR_Utility.ParseBool(data, "published");
            started = PR_Utility.ParseBool(data, "started");
            completed = PR_Utility.ParseBool(data, "completed");
            end_date = PR_Utility.ParseDate(data, "end_date");

            // Localisation = if it's english localise, else, put in mm code
            string localCode = "mm";
            switch (PlayerProfile.Language) {
                case "English":
                    localCode = "en";
                    break;
                case "Myanmar":
                    localCode = "mm";
                    break;
                case "Thailand":
                    localCode = "th";
                    break;
                case "Malaysia":
                    localCode = "my";
                    break;
                default:
                    break;
            }

            // These lookups read the name and description parsed above, so they must stay after
            // those assignments.
            localised_title = PR_Utility.ParseString(name, localCode);
            localised_description = PR_Utility.ParseString(description, localCode);
        }

        // Methods
        public static void GetSortedPlayersCustomData(string custom_data_field, bool is_friends, int page_index = 0, int count_per_page = 10, Func<WWW, int> callbackFunction = null) {
            // This fresh instance exists only to call the inherited request helpers; none of its
            // fields are used.
            PR_Leaderboard l = new PR_Leaderboard();
            l.GetSortedPlayersCustomDataInternal(custom_data_field, is_friends, page_index, count_per_page, callbackFunction);
        }

        /// <summary>
        /// Builds the GET parameters in this order: app details, the field name, the paging values,
        /// then the friends flag. Paging defaults to page 0 with ten per page. callbackFunction is
        /// passed on unchanged, including when it is null.
        /// </summary>
        void GetSortedPlayersCustomDataInternal(string custom_data_field, bool is_friends, int page_index = 0, int count_per_page = 10, Func<WWW, int> callbackFunction = null) {
            Hashtable data = new Hashtable();
            AddAppDetails(ref data);

            data.Add("custom_data_field", custom_data_field);
            data.Add("page_index", page_index);
            data.Add("count_per_page", count_per_page);

            // The flag is sent as the text "true" or "false", not as a boolean.
            if(is_friends) {
                data.Add("is_friends", "true");
            } else {
                data.Add("is_friends", "false");
            }

            Get("/leaderboard/custom_data", data, callbackFunction);
        }
        #endregion
    }
}
