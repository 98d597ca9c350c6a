/*
 * List cell for one social notification. It builds a sentence from the acting user, the original
 * post's author and the application title, and shows when the original post was created. Pressing
 * it opens the details of the original post.
 */
using UnityEngine;
using AldaRex;


public class NotificationItem : EnhancedScrollerCellViewItem 
{
	public UI_Button		btnNotification;
	
	private PR_SocialPost		post;
	
	//=============================================================================
	#region Override Methods
	
	protected override void Started () 
	{
		btnNotification.AddEventListener(this.gameObject, "onNotificationClicked", "onSelectionChanged");
	}
	protected override void AssignData <T>(T data)
	{
		PR_SocialPost post = data as PR_SocialPost;
		FillData (post);
	}
	#endregion
	
	void FillData (PR_SocialPost post)
	{
		this.post = post;
		
		// The post that was liked, shared or commented on is rebuilt from post.social_post. Its
		// author and creation time are used below instead of the notification's own.
		PR_SocialPost _socialPost = new PR_SocialPost (post.social_post);
		
		string title = string.Empty;
		// Only "like", "share" and "comment" produce a title; any other type shows an empty title.
		switch (post.type)
		{
		case "like":
			title = string.Format ("{0} liked {1}'s post from the application \"{2}\"", post.user.name, _socialPost.user.name, post.application.title_en);
			break;
			
		case "share":
			title = string.Format ("{0} shared {1}'s post from the application \"{2}\"", post.user.name, _socialPost.user.name, post.application.title_en);
			break;
			
		case "comment":
			title = string.Format ("{0} commented {1}'s post from the application \"{2}\"", post.user.name, _socialPost.user.name, post.application.title_en);
			break;
		}
		
		txtTitle.SetText(title, false, ELanguage.None, false);
		txtStatus.SetText(PR_Utility.GetPrettyDate (_socialPost.created_at), false, ELanguage.None, false);
		
		string fbid = post.user.fb_id;
		// The icon shows the user who acted, not the original post's author.
		imgIcon.LoadImage (fbid, true);
	}
	
	#region Callback Method
	
	void onNotificationClicked ()
	{
		// Opens details for the original post, rebuilt again from post.social_post, not for the
		// notification itself.
		PR_SocialPost _socialPost = new PR_SocialPost (post.social_post);
		
		Box_SocialPostDetails.instance.Show (_socialPost);
	}
	#endregion
	
	
}
