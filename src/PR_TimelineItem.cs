/*
 * Timeline cell for one social post with like, share, comment and more buttons. FillData caches
 * whether the current user has liked or shared the post. The handlers update the buttons and
 * counts at once, send the request and raise a busy indicator. callbackSocial hides that indicator
 * and reports failures.
 */
using UnityEngine;
using AldaRex;
using System.Collections;
using UnityEngine.SceneManagement;

public class PR_TimelineItem : EnhancedScrollerCellViewItem 
{
	public UI_Button		btnItem;
	
	public UI_Button		btnLike;
	public UI_Button		btnShare;
	public UI_Button		btnComment;
	public UI_Button		btnMore;
	
	PR_SocialPost		post;
	
	/// <summary>
	/// Set in FillData and flipped by the button handlers; they decide which request onLike and
	/// onShare send.
	/// </summary>
	bool				isUserLiked = false;
	bool				isUserShared = false;
	
	//=============================================================================
	#region Override Methods
	
	protected override void Started () 
	{
		btnItem.AddEventListener(this.gameObject, "onItemClicked", "onSelectionChanged");
		btnLike.AddEventListener(this.gameObject, "onLike", "onSelectionChanged");
		btnShare.AddEventListener(this.gameObject, "onShare", "onSelectionChanged");
		btnComment.AddEventListener(this.gameObject, "onComment", "onSelectionChanged");
		btnMore.AddEventListener(this.gameObject, "onMore", "onSelectionChanged");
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
		
		// Liked state is whether the current user's id appears in the post's likes list.
		isUserLiked = post.likes.toList().Contains (PR_User.User.my_id);
		if (isUserLiked)
		{
			btnLike.SetText("Liked", false, ELanguage.None, false);
			btnLike.SetIconColor(Color.blue);
		}
		else
		{
			btnLike.SetText("Like", false, ELanguage.None, false);
			btnLike.ResetIconColor();
		}
		
		isUserShared = post.shares.toList().Contains (PR_User.User.my_id);
		if (isUserShared)
		{
			btnShare.SetText("Shared", false, ELanguage.None, false);
			btnShare.SetIconColor(Color.blue);
		}
		else
		{
			btnShare.SetText("Share", false, ELanguage.None, false);
			btnShare.ResetIconColor();
		}

		// Activity shares show a fixed "You shared this post" line in place of the title.
		if (post.type == "activity_share")
		{
			txtTitle.SetText("You shared this post\n" + post.description, false, ELanguage.None, false);
		}
		else
		{
			txtTitle.SetText(post.title + "\n" + post.description, false, ELanguage.None, false);
		}
		
		// For example, 3 likes, 1 share and 0 comments read "3 likes 1 shares 0 comments".
		string status = string.Format ("{0} likes {1} shares {2} comments", post.likes.Count, post.shares.Count, post.comments.Count);
		txtStatus.SetText(status, false, ELanguage.None, false);
		
		string fbid = post.user.fb_id;
		imgIcon.AssignDefault (defaultAvater);
		imgIcon.LoadImage (fbid, true);
	}
	
	//=============================================================================
	#region Callback Methods
		
	void onItemClicked ()
	{
		Box_SocialPostDetails.instance.Show (post);
	}
	
	void onLike ()
	{
		// The busy indicator stays up until callbackSocial hides it.
		BusyIndicatorBox.instance.Show ();
		if (isUserLiked)
		{
			// The button and count change right after the request is sent, before any reply. The
			// shown count is post.likes.Count minus or plus one, for example 5 becomes 4 here,
			// because the list itself is not changed locally.
			PR_SocialPost.LikePost (post.my_id, false, callbackSocial);
			btnLike.SetText("Like", false, ELanguage.None, false);
			btnLike.ResetIconColor();
			isUserLiked = false;
			string status = string.Format ("{0} likes {1} shares {2} comments", post.likes.Count - 1, post.shares.Count, post.comments.Count);
			txtStatus.SetText(status, false, ELanguage.None, false);
		}
		else
		{
			PR_SocialPost.LikePost (post.my_id, true, callbackSocial);
			btnLike.SetText("Liked", false, ELanguage.None, false);
			btnLike.SetIconColor(Color.blue);
			isUserLiked = true;
			string status = string.Format ("{0} likes {1} shares {2} comments", post.likes.Count + 1, post.shares.Count, post.comments.Count);
			txtStatus.SetText(status, false, ELanguage.None, false);
		}
	}
	
	/// <summary>
	/// A share can't be undone, so a second press only warns; the flag is set here when the share
	/// request is sent.
	/// </summary>
	void onShare ()
	{
		if (isUserShared)
		{
			UI_MessageBox.instance.Show(this.gameObject, "ID_Warning", "ID_AlreadyShared", MessageBoxType.OK, 0, true);
		}
		else
		{
			BusyIndicatorBox.instance.Show ();
			btnShare.SetText("Shared", false, ELanguage.None, false);
			btnShare.SetIconColor(Color.blue);
			isUserShared = true;
			PR_SocialPost.SharePost (post.my_id, "Check it out!", callbackSocial);
		}
	}
	
	void onComment ()
	{
		Box_Comments.instance.Show (post);
	}
	
	void onMore ()
	{
		// Only the post's author gets the more box, placed 400 units to the right of this cell;
		// other users get the details box.
		if (post.user_id == PR_User.User.my_id)
		{
			Vector3 pos = this.transform.GetComponent<RectTransform>().anchoredPosition3D;
			pos.x += 400.0f;
			
			Box_TimelineMore.instance.Show(post, pos);
		}
		else
		{
			Box_SocialPostDetails.instance.Show (post);
		}
	}

	#endregion
	
	//=============================================================================
	#region Callback Methods
		
	int callbackSocial (WWW www)
	{
		BusyIndicatorBox.instance.Hide ();
		// A reply with no transport error is still parsed for a status code, and any code but 200
		// shows the raw response text.
		if (string.IsNullOrEmpty (www.error))
		{
			int code = -1;
			System.Collections.Hashtable hashtable = PR_Resource.LoadData (www.text, out code);
			
			if (code != 200)
			{
				UI_MessageBox.instance.Show (this.gameObject, "Error", www.text, MessageBoxType.OK, -1);
			}
		}
		else
		{
			// Transport errors show the localised connection error instead.
			UI_MessageBox.instance.Show(this.gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
		}
		// 0 is always returned; it carries no result.
		return 0;
	}
	#endregion
}
