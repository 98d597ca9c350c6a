/*
 * Models news categories and news articles from server JSON, and wraps the news and category list
 * requests. PR_NewsCategory keeps a title object, a slug and an array of news ids. PR_News parses
 * an article and joins the "mm" names of its categories into strCategories. It then converts the
 * title and description with PR_CodeConverter, reads posted_at, and calls CastData last. GetNews
 * and GetCategories each build a throwaway PR_News and use the caller's callback, or
 * callBackDefault when none is given.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Text;
using UnityEngine;

namespace AldaRex {
    public class PR_NewsCategory : PR_Resource {
        #region VARIABLES
        public JObject title;
        public string slug;
        public JArray news_ids;
        #endregion

        #region CONSTRUCTORS/DESTRUCTORS
        public PR_NewsCategory() {
        }

        public PR_NewsCategory(JObject data) {
            SetData(data);
        }
        #endregion

        #region OVERRIDDEN
        public override void SetData(JObject data) {
            base.SetData(data);
            title = PR_Utility.ParseHashtable(data, "title");
            slug = PR_Utility.ParseString(data, "slug");
            news_ids = PR_Utility.ParseArray(data, "news_ids");
        }
        #endregion
    }

    public class PR_News : BaseEnhancedScrollerData {

        #region VARIABLES
        public string title;
        public string slug;
        public string description;
        public string author_id;
        public string news_type_id;
        public string image_url;
        public string video_url;
        public string original_link;
        public string reference_link;
        /// <summary>
        /// Starts empty; SetData appends to it without resetting it first.
        /// </summary>
        public string strCategories = string.Empty;

        public JObject author;
        public JObject news_type;
        public JObject images;
        public JArray category_news;
        public JArray category_news_ids;

        public DateTime posted_at;
        #endregion

        #region CONSTRUCTORS/DESTRUCTORS
        public PR_News() {
            
        }

        /// <summary>
        /// Only this constructor sets socialType to SocialType.News; the parameterless one does not
        /// set it.
        /// </summary>
        public PR_News(JObject data) {
            socialType = SocialType.News;
            SetData(data);
        }
        #endregion

        #region OVERRIDDEN
        public override void SetData(JObject data) {
            base.SetData(data);
            title = PR_Utility.ParseString(data, "title");
            slug = PR_Utility.ParseString(data, "slug");
            description = PR_Utility.ParseString(data, "description");
            author_id = PR_Utility.ParseString(data, "author_id");
            news_type_id = PR_Utility.ParseString(data, "news_type_id");
            image_url = PR_Utility.ParseString(data, "image_url");
            video_url = PR_Utility.ParseString(data, "video_url");
            original_link = PR_Utility.ParseString(data, "original_link");
            reference_link = PR_Utility.ParseString(data, "reference_link");
            author = PR_Utility.ParseHashtable(data, "author");
            news_type = PR_Utility.ParseHashtable(data, "news_type");
            category_news = PR_Utility.ParseArray(data, "category_news");
            category_news_ids = PR_Utility.ParseArray(data, "category_news_ids");

            // Joins the "mm" value of each JObject entry with " |" between them. Entries of other
            // token types are skipped without advancing i. Example: entries [object with mm "A",
            // plain string, object with mm "B"] give "A |B".
            if (category_news.Count > 0) {
                int i = 0;
                foreach (JToken c in category_news) {
                    if (c.GetType() == typeof(JObject)) {
                        if (i == 0)
                        {
                            this.strCategories += PR_Utility.ParseString((JObject)c, "mm");
                        }
                        else
                        {
                            this.strCategories += " |" + PR_Utility.ParseString((JObject)c, "mm");
                        }

                        i++;
                    }
                }
            }

            // Runs after strCategories is built, so category names are joined unconverted while
            // title and description are converted.
            title = PR_CodeConverter.ConvertUnicodeToZawgyi(title);
            description = PR_CodeConverter.ConvertUnicodeToZawgyi(description);

            posted_at = PR_Utility.ParseDate(data, "posted_at");

            // Called last, once every field above is set.
            CastData();
        }

        /// <summary>
        /// Uses the image_url_100 entry of images, falling back to image_url when that lookup gives
        /// null or empty. ImageLarge does the same with image_url_300.
        /// </summary>
        public string ImageSmall {
            get
            {
                string imgSmall = PR_Utility.ParseString(images, "image_url_100");
                if(string.IsNullOrEmpty(imgSmall))
                {
                    imgSmall = this.image_url;
                }

                return imgSmall;
            }
        }

        public string ImageLarge {
            get {
                string imgLarge = PR_Utility.ParseString(images, "image_url_300");
                if(string.IsNullOrEmpty(imgLarge))
                {
                    imgLarge = this.image_url;
                }

                return imgLarge;
            }
        }
        #endregion

        #region PUBLIC FUNCTIONS
        /// <summary>
        /// Defaults to ordering by updated_at with order -1, page 0 and ten per page.
        /// </summary>
        public static void GetNews(string news_type, string order_by = "updated_at", int order = -1, int page_index = 0, int count_per_page = 10, Func<WWW, int> callbackFunction = null) {
            PR_News news = new PR_News();
            news.GetNewsInternal(news_type, order_by, order, page_index, count_per_page, callbackFunction);
        }

        public static void GetCategories(Func<WWW, int> callbackFunction = null)
        {
            PR_News news = new PR_News();
            news.GetCategoriesInternal(callbackFunction);
        }

        public void GetNewsInternal(string news_type, string order_by = "updated_at", int order = -1, int page_index = 0, int count_per_page = 10, Func<WWW, int> callbackFunction = null) {
            Hashtable data = new Hashtable();
            AddAppDetails(ref data);

            // A null or empty news_type is left out, so no type filter is sent.
            if (!string.IsNullOrEmpty(news_type)) {
                data.Add("news_type", news_type);
            }

            StringBuilder sb = new StringBuilder();

            string sNewsChannels = PR_User.User.subscribed_news_channels;

            // Subscribed channel ids are sent only when the string has more than ten characters; a
            // ten-character or shorter value sends no category filter. PR_User.User must be
            // non-null here.
            if(!string.IsNullOrEmpty(sNewsChannels) && sNewsChannels.Length > 10)
            {
                data.Add("category_news_ids", sNewsChannels);
            }
            
            data.Add("order_by", order_by);
            data.Add("order", order);
            data.Add("page_index", page_index);
            data.Add("count_per_page", count_per_page);


            if(callbackFunction == null) {
                Get("/news", data, this.callBackDefault);
            } else {
                Get("/news", data, callbackFunction);
            }
            
        }

        public void GetCategoriesInternal(Func<WWW, int> callbackFunction = null)
        {
            Hashtable data = new Hashtable();
            AddAppDetails(ref data);

            if(callbackFunction == null) {
                Get("/news/categories", data, this.callBackDefault);
            } else {
                Get("/news/categories", data, callbackFunction);
            }
        }
        #endregion
    }
}
