/*
 * Represents one social post read from a JSON object, and sends the social-post HTTP requests.
 * Each public static method builds a throwaway PR_SocialPost with the parameterless constructor
 * and forwards to a matching ...Internal method. That method starts a Hashtable with
 * AddAppDetails, adds its own keys and sends it with the inherited Post or Get. Every ...Internal
 * method here replaces a null callback with callBackDefault. Parsing goes the other way: the
 * JObject constructor tags the instance as SocialType.SocialPost, then SetData copies each field
 * and calls CastData last.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Newtonsoft.Json.Linq;


namespace AldaRex
{
    /// <summary>
    /// A scroller item for one post; instances made by the static request helpers keep all field
    /// defaults and serve only to send a request.
    /// </summary>
    public class PR_SocialPost : BaseEnhancedScrollerData
    {
        #region Public memebers
        /// <summary>
        /// These nested objects and arrays from the post JSON are rebuilt on every SetData call, so
        /// references taken earlier point to the previous values.
        /// </summary>
        public PR_User user;
        public PR_Player player;
        public JObject social_post;
        public PR_Application application;
        public JArray likes;
        public JArray shares;
        public JArray comments;

        /// <summary>
        /// The scalar fields start as empty strings, so a parameterless instance never holds null
        /// in them.
        /// </summary>
        public string title = string.Empty;
        public string description = string.Empty;
        public string type = string.Empty;
        public string player_id = string.Empty;
        public string user_id = string.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves socialType and every field at their defaults; the static helpers below use this
        /// form only to reach the instance request methods.
        /// </summary>
        public PR_SocialPost()
        {

        }

        public PR_SocialPost(JObject data) :
            base()
        {
            // Only this constructor sets socialType; the parameterless one leaves it at its
            // default.
            socialType = SocialType.SocialPost;

            SetData(data);
        }


        /// <summary>
        /// Replaces every field from data. Unlike PR_Sticker, it does not call base.SetData, so
        /// my_id, created_at and updated_at are filled here directly.
        /// </summary>
        public override void SetData (JObject data)
        {

			// The id arrives as a nested object, so the "$oid" string is read from inside "_id";
			// e.g. {"_id":{"$oid":"abc"}} gives my_id "abc".
			my_id    = PR_Utility.ParseString(PR_Utility.ParseHashtable(data, "_id"), "$oid");
            title    = PR_Utility.ParseString(data, "title");
			description = PR_Utility.ParseString(data, "description");
			type        = PR_Utility.ParseString(data, "type");
			player_id   = PR_Utility.ParseString(data, "player_id");
			user_id     = PR_Utility.ParseString(data, "user_id");
			// user, player and application are built as new wrapper objects from the nested JSON
			// on each call.
			user        = new PR_User(PR_Utility.ParseHashtable(data, "user"));
			player      = new PR_Player(PR_Utility.ParseHashtable(data, "player"));
			// social_post is kept as the raw JObject and not wrapped in a class.
			social_post = (PR_Utility.ParseHashtable(data, "social_post"));
			application = new PR_Application(PR_Utility.ParseHashtable(data, "application"));
			// likes, shares and comments stay raw JArrays; this class neither counts nor parses
			// their items.
			likes       = PR_Utility.ParseArray(data, "likes");
			shares      = PR_Utility.ParseArray(data, "shares");
			comments    = PR_Utility.ParseArray(data, "comments");
			created_at  = PR_Utility.ParseDate(data, "created_at");
			updated_at  = PR_Utility.ParseDate(data, "updated_at");

			// CastData runs after every field above is filled, so it sees the newly parsed values.
			CastData();
		}

        #endregion

        #region Public functions
        /// <summary>
        /// descrption is passed on and sent under the "description" key by AddNewPostInternal.
        /// </summary>
        public static void AddNewPost (string title,
		                               string descrption,
		                               string type,
		                               Func<WWW,int> callbackFunction=null)
		{
			PR_SocialPost social_post = new PR_SocialPost();

			social_post.AddNewPostInternal(title,descrption,type,callbackFunction);
		}

        public static void DeletePost (string social_post_id,
                                       Func<WWW,int> callbackFunction=null)
        {
            PR_SocialPost social_post = new PR_SocialPost();

            social_post.DeletePostInternal(social_post_id, callbackFunction);
        }

        public static void UpdatePost (string social_post_id,
                                       string title,
                                       string descrption,
                                       string type,
                                       Func<WWW,int> callbackFunction=null)
        {
            PR_SocialPost social_post = new PR_SocialPost();

            social_post.UpdatePostInternal(social_post_id, title, descrption, type, callbackFunction);
        }

        /// <summary>
        /// Defaults ask for page 0 with 10 posts, ordered by updated_at with order -1, and no type
        /// filter; the values are passed through unchanged.
        /// </summary>
        public static void GetSocialPosts (List<string> user_ids,
		                                   string application_id,
		                                   string type        = "",
		                                   string order_by    = "updated_at",
		                                   int    order       = -1,
		                                   int    page_index  = 0,
		                                   int    count_per_page=10,
		                                   Func<WWW,int> callbackFunction=null)
		{
			PR_SocialPost social_post = new PR_SocialPost();

			social_post.GetSocialPostsInternal(user_ids,application_id,type,order_by,order,page_index,count_per_page,callbackFunction);
		}

         /// <summary>
         /// Single-user overload: it wraps user_id in a one-item list so the request matches the
         /// list overload; e.g. "u1" is sent as "u1,".
         /// </summary>
         public static void GetSocialPosts (string user_id,
                                           string application_id,
                                           string type        = "",
                                           string order_by    = "updated_at",
                                           int    order       = -1,
                                           int    page_index  = 0,
                                           int    count_per_page=10,
                                           Func<WWW,int> callbackFunction=null)
        {
            PR_SocialPost social_post = new PR_SocialPost();

            List<string> list = new List<string>();
            list.Add(user_id);

            social_post.GetSocialPostsInternal(list,application_id,type,order_by,order,page_index,count_per_page,callbackFunction);
        }

		/// <summary>
		/// application_id, order_by, order, page_index and count_per_page are all passed on to
		/// the request.
		/// </summary>
		public static void GetMyPosts (string application_id,
		                               string order_by = "updated_at",
		                               int    order    = -1,
		                               int    page_index = 0,
		                               int    count_per_page = 10,
		                               Func<WWW,int> callbackFunction=null)
		{
			PR_SocialPost social_post = new PR_SocialPost();

			// GetMyPostsInternal takes the user id from PR_User.User rather than from a parameter.
			social_post.GetMyPostsInternal(application_id,order_by,order,page_index,count_per_page,callbackFunction);
		}

		public static void GetPostDetails (string social_post_id,
		                                  Func<WWW,int> callbackFunction=null)
		{
			PR_SocialPost social_post = new PR_SocialPost();

			social_post.GetPostDetailsInternal(social_post_id,callbackFunction);
		}

		/// <summary>
		/// status is sent as the string "true" or "false".
		/// </summary>
		public static void LikePost (string social_post_id,
		                             bool status,
                                     Func<WWW,int> callbackFunction=null)
		{
			PR_SocialPost social_post = new PR_SocialPost();

			social_post.LikePostInternal(social_post_id,status,callbackFunction);
		}

		public static void SharePost (string social_post_id,
		                             string title,
                                     Func<WWW,int> callbackFunction=null)
		{
			PR_SocialPost social_post = new PR_SocialPost();

			social_post.SharePostInternal(social_post_id,title,callbackFunction);
		}

		/// <summary>
		/// The comment text is passed on and sent under the "title" key by CommentPostInternal.
		/// </summary>
		public static void CommentPost (string social_post_id,
		                             string comment,
                                     Func<WWW,int> callbackFunction=null)
		{
			PR_SocialPost social_post = new PR_SocialPost();

			social_post.CommentPostInternal(social_post_id,comment,callbackFunction);
		}
        #endregion

        #region Protected/Private functions
        /// <summary>
        /// Posts to /social/posts; GetSocialPostsInternal and GetMyPostsInternal read the same path
        /// with Get.
        /// </summary>
        public void AddNewPostInternal (string title,
                                 string description,
                                 string type,
                                 Func<WWW,int> callbackFunction=null)
        {
            // Hashtable.Add throws on a repeated key, so each key is added once. AddAppDetails
            // runs first and gets the table by ref.
            Hashtable param = new Hashtable();
            
            AddAppDetails(ref param);
            
            param.Add("title",title);
            param.Add("description",description);
            param.Add("type",type);
            
            // A null callback falls back to callBackDefault; the other ...Internal methods in this
            // class follow the same pattern.
            if (callbackFunction == null) 
            {
                Post("/social/posts", param, callBackDefault);
            } 
            else 
            {
                Post("/social/posts", param, callbackFunction);
            }
        }


        /// <summary>
        /// Sends only the post id, along with the app details, to /social/post/delete.
        /// </summary>
        public void DeletePostInternal (string social_post_id,
                                         Func<WWW,int> callbackFunction=null)
        {
            Hashtable param = new Hashtable();
            
            AddAppDetails(ref param);
            
            param.Add("social_post_id",social_post_id);
            
            if (callbackFunction == null) 
            {
                Post("/social/post/delete", param, callBackDefault);
            } 
            else 
            {
                Post("/social/post/delete", param, callbackFunction);
            }
        }

        /// <summary>
        /// All four values are sent on every update; none is skipped when it is empty.
        /// </summary>
        public void UpdatePostInternal (string social_post_id,
                                 string title,
                                 string description,
                                 string type,
                                 Func<WWW,int> callbackFunction=null)
        {
            Hashtable param = new Hashtable();
            
            AddAppDetails(ref param);
            
            param.Add("social_post_id",social_post_id);
            param.Add("title",title);
            param.Add("description",description);
            param.Add("type",type);

            if (callbackFunction == null) 
            {
                Post("/social/post/update", param, callBackDefault);
            } 
            else 
            {
                Post("/social/post/update", param, callbackFunction);
            }
        }

		/// <summary>
		/// Joins user_ids into one comma-separated value and sends it, with the type filter, sort
		/// and paging values, to GET /social/posts.
		/// </summary>
		public void GetSocialPostsInternal (List<string> user_ids, 
		                             string application_id = "",
		                             string type = "",
		                             string order_by = "updated_at",
		                             int order = -1,
		                             int page_index=0,
		                             int count_per_page=10,
		                             Func<WWW,int> callbackFunction=null)
		{
			Hashtable param = new Hashtable();

			AddAppDetails(ref param);

            System.Text.StringBuilder ids = new System.Text.StringBuilder();

            // Every id, the last one included, is followed by a comma; e.g. ["a","b"] gives
            // "a,b,". A null list throws here in foreach.
            foreach(string item in user_ids)
            {
                ids.Append(item+",");
            }

            // An empty list would leave the builder empty; the fixed literal that follows is
            // appended in that case, so user_ids is never blank.
            if(ids.Length<=0)
                ids.Append("1234");

            // The StringBuilder itself is stored as the value, not the result of its ToString.
            param.Add("user_ids",ids);
			param.Add("application_id",application_id);
			param.Add("type",type);
			param.Add("order_by",order_by);
			param.Add("order",order);
			param.Add("page_index",page_index);
			param.Add("count_per_page",count_per_page);

			if (callbackFunction == null) 
			{
				Get("/social/posts", param, callBackDefault);
			} 
			else 
			{
				Get("/social/posts", param, callbackFunction);
			}
		}

		/// <summary>
		/// Uses the same endpoint as GetSocialPostsInternal, but sends no type key and uses the
		/// current user's id as user_ids.
		/// </summary>
		public void GetMyPostsInternal (string application_id = "",
		                         string order_by = "updated_at",
		                         int order = -1,
		                         int page_index=0,
		                         int count_per_page=10,
		                         Func<WWW,int> callbackFunction=null)
		{
			Hashtable param = new Hashtable();
			
			AddAppDetails(ref param);

            // Reads PR_User.User.my_id at call time, so a null PR_User.User throws here. The id is
            // sent without the trailing comma that GetSocialPostsInternal adds.
            param.Add("user_ids",PR_User.User.my_id);
			param.Add("application_id",application_id);
			param.Add("order_by",order_by);
			param.Add("order",order);
			param.Add("page_index",page_index);
			param.Add("count_per_page",count_per_page);
			
			if (callbackFunction == null) 
			{
				Get("/social/posts", param, callBackDefault);
			} 
			else 
			{
				Get("/social/posts", param, callbackFunction);
			}
		}

		/// <summary>
		/// The default empty id is sent as it is; there is no check before the request.
		/// </summary>
		public void GetPostDetailsInternal (string social_post_id = "",
		                                  Func<WWW,int> callbackFunction=null)
		{
			Hashtable param = new Hashtable();
			
			AddAppDetails(ref param);
			
			param.Add("social_post_id",social_post_id);
			
			if (callbackFunction == null) 
			{
				Get("/social/post/details", param, callBackDefault);
			} 
			else 
			{
				Get("/social/post/details", param, callbackFunction);
			}
		}

		public void LikePostInternal (string social_post_id = "",
		                            bool status = true,
		                                  Func<WWW,int> callbackFunction=null)
		{
			Hashtable param = new Hashtable();
			
			AddAppDetails(ref param);
			
			param.Add("social_post_id",social_post_id);

			// The bool is sent as the lowercase string "true" or "false", not as a bool value.
			if(status)
				param.Add("status","true");
			else
				param.Add("status","false");

			
			if (callbackFunction == null) 
			{
				Post("/social/post/like", param, callBackDefault);
			} 
			else 
			{
				Post("/social/post/like", param, callbackFunction);
			}
		}

		/// <summary>
		/// Sends the title with the post id to /social/post/share.
		/// </summary>
		public void SharePostInternal (string social_post_id = "",
		                                string title="",
		                                  Func<WWW,int> callbackFunction=null)
		{
			Hashtable param = new Hashtable();
			
			AddAppDetails(ref param);

			param.Add("title",title);
			param.Add("social_post_id",social_post_id);
			
			
			if (callbackFunction == null) 
			{
				Post("/social/post/share", param, callBackDefault);
			} 
			else 
			{
				Post("/social/post/share", param, callbackFunction);
			}
		}

		public void CommentPostInternal (string social_post_id = "",
		                                  string title="",
		                                  Func<WWW,int> callbackFunction=null)
		{
			Hashtable param = new Hashtable();
			
			AddAppDetails(ref param);
			
			param.Add("social_post_id",social_post_id);
			// The comment text passed in by CommentPost arrives as title and is sent under that
			// key.
			param.Add("title",title);
			
			
			if (callbackFunction == null) 
			{
				Post("/social/post/comments", param, callBackDefault);
			} 
			else 
			{
				Post("/social/post/comments", param, callbackFunction);
			}
		}

        #endregion

	}


}
