using UnityEngine;
using System.Collections;
using System;

namespace AldaRex
{
	/// <summary>
	/// A comment on a social post: its text (sent as "title" by PR_SocialPost.CommentPost) and the
	/// commenting user. Comments are listed from the same path they are posted to.
	/// </summary>
	public class PR_Comment : PR_Resource
	{
		public string title = string.Empty;
		public string social_post_id = string.Empty;
		public string user_id = string.Empty;
		public Hashtable user = new Hashtable();

		public PR_Comment()
		{
		}

		public PR_Comment(Hashtable data)
		{
			SetData(data);
		}

		public override void SetData(Hashtable data)
		{
			// The base sets my_id and the dates.
			base.SetData(data);

			title = PR_Utility.ParseString(data, "title");
			social_post_id = PR_Utility.ParseString(data, "social_post_id");
			user_id = PR_Utility.ParseString(data, "user_id");
			user = PR_Utility.ParseHashtable(data, "user");
		}

		public static void GetComments(string social_post_id, string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
		{
			PR_Comment comment = new PR_Comment();
			comment.GetCommentsInternal(social_post_id, order_by, order, page_index, count_per_page, callbackFunction);
		}

		public void GetCommentsInternal(string social_post_id, string order_by, int order, int page_index, int count_per_page, Func<WWW, int> callbackFunction = null)
		{
			Hashtable param = new Hashtable();
			AddAppDetails(ref param);
			param.Add("social_post_id", social_post_id);
			param.Add("order_by", order_by);
			param.Add("order", order);
			param.Add("page_index", page_index);
			param.Add("count_per_page", count_per_page);

			if (callbackFunction == null)
				Get("/social/post/comments", param, callBackDefault);
			else
				Get("/social/post/comments", param, callbackFunction);
		}
	}
}
