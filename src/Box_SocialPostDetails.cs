/*
 * Shows one social post and lets the player like, share or comment on it. Show(PR_SocialPost)
 * keeps the post and asks the server for its full details. callbackPostDetails replaces the post
 * with the reply and calls Initialise. Initialise sets the like and share state from whether the
 * current user's id is in the post's likes and shares lists, and fills in the texts. onLike and
 * onShare send their request and update the button text at once, before callbackSocial can report
 * a failure. onComment hands the post to Box_Comments.
 */
using System;
using System.Security.Cryptography;
using System.Collections;
using UnityEngine;
using AldaRex;
using Newtonsoft.Json.Linq;

public class Box_SocialPostDetails : HUDBox {
	#region Singleton
	private static Box_SocialPostDetails s_Instance = null;
	public static Box_SocialPostDetails instance {
		get {
			if( s_Instance == null )
			{
				// FindObjectOfType() is faster if we only want one.
				s_Instance = FindObjectOfType( typeof( Box_SocialPostDetails ) ) as Box_SocialPostDetails;
				
				// Object not found.
				if( s_Instance == null )
				{
					Debug.Log( "Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene." );
				}
			}
			
			return s_Instance;
		}
	}
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	#endregion
	
	public UI_Image imgIcon;
	public UI_Button btnLike;
	public UI_Button btnShare;
	public UI_Button btnComment;
	public FontSelector txtTitle;
	public FontSelector txtDescription;
	public FontSelector txtDate;
	public FontSelector txtStatus;

	PR_SocialPost post;
	
	/// <summary>
	/// Set from the loaded likes list in Initialise; onLike only reads it.
	/// </summary>
	bool isUserLiked;
	bool isUserShared;

	protected override void Started()
	{
		base.Started();
		
		btnLike.AddEventListener(gameObject, "onLike", "onSelectionChanged");
		btnShare.AddEventListener(gameObject, "onShare", "onSelectionChanged");
		btnComment.AddEventListener(gameObject, "onComment", "onSelectionChanged");
	}

	public void Show(PR_SocialPost post)
	{
		base.Show();

		this.post = post;
		BusyIndicatorBox.instance.Show();
		PR_SocialPost.GetPostDetails(post.my_id, callbackPostDetails);
	}

	public void Initialise(PR_SocialPost post)
	{
		this.post = post;

		// The like state is true when the current user's my_id appears in the post's likes list.
		isUserLiked = post.likes.toList().Contains( PR_User.User.my_id );
		txtDate.SetText("posted on : " + post.created_at, false);

		if(isUserLiked == true)
		{
			btnLike.SetText("Liked", false);
		}
		else
		{
			btnLike.SetText("Like", false);
		}

		isUserShared = post.shares.toList().Contains( PR_User.User.my_id );
		if(isUserShared == true)
		{
			btnShare.SetText("Shared", false);
		}
		else
		{
			btnShare.SetText("Share", false);
		}

		// Posts of type "activity_share" get a "You shared this post" line above the title.
		if(post.type == "activity_share")
		{
			txtTitle.SetText("You shared this post\n" + post.title, false);
		}
		else
		{
			txtTitle.SetText(post.title, false);
		}

		// Example: 3 likes, 1 share and 2 comments give "3 likes 1 shares 2 comments".
		string status = string.Format("{0} likes {1} shares {2} comments", post.likes.Count, post.shares.Count, post.comments.Count);
		txtStatus.SetText(status, false);
		txtDescription.SetText(post.description, false);

		string userFb = post.user.fb_id;
		imgIcon.LoadImage(userFb, true, null);
	}
	
	#region Event Listeners
	void onLike()
	{
		BusyIndicatorBox.instance.Show();
		if(isUserLiked == true)
		{
			PR_SocialPost.LikePost(post.my_id, false, callbackSocial);
			btnLike.SetText("Like", false);
			
			// The shown count is worked out from the loaded list, which is not itself changed.
			// With 3 loaded likes the label shows 2.
			string status = string.Format("{0} likes {1} shares {2} comments", post.likes.Count - 1, post.shares.Count, post.comments.Count);
			txtStatus.SetText(status, false);
		}
		else
		{
			PR_SocialPost.LikePost(post.my_id, true, callbackSocial);
			btnLike.SetText("Liked", false);
			
			// Example: 3 loaded likes show 4 right away, before the server replies.
			string status = string.Format("{0} likes {1} shares {2} comments", post.likes.Count + 1, post.shares.Count, post.comments.Count);
			txtStatus.SetText(status, false);
		}
	}
	
	void onShare()
	{
		// A post can only be shared once. The check uses the state that was loaded, and a share
		// made in this session sets it.
		if(isUserShared == true)
		{
			UI_MessageBox.instance.Show(gameObject, 
			                            "ID_Warning", 
			                            "ID_AlreadyShared",
			                            MessageBoxType.OK,
			                            0,
			                            true);
			return;
		}

		BusyIndicatorBox.instance.Show();
		btnShare.SetText("Shared", false);
		isUserShared = true;

		// The share is sent with the fixed message "Check it out!".
		PR_SocialPost.SharePost(post.my_id, "Check it out!", callbackSocial);
	}
	
	void onComment()
	{
		Box_Comments.instance.Show(post);
	}
	#endregion
	
	
	#region WWW Callbacks
	int callbackPostDetails(WWW www)
	{
		BusyIndicatorBox.instance.Hide();
		if( string.IsNullOrEmpty(www.error) )
		{
			int returnedCode = -1;
			JObject data = PR_Resource.LoadJData(www.text, out returnedCode);
			if(returnedCode == 200)
			{
				// The post from the server replaces the one passed to Show, so Initialise works
				// from fresh counts.
				post = new PR_SocialPost(data);
				Initialise(post);
			}
			else
			{
				// something is not right?
				UI_MessageBox.instance.Show(gameObject, 
				                            "Error", 
				                            www.text, 
				                            MessageBoxType.OK,
				                            -1,
				                            false);
				// After the error box is shown, the details box goes back, since it has no post
				// data to display.
				onBack();
			}
		}
		else
		{
			UI_MessageBox.instance.Show(gameObject, 
			                            "ID_Error", 
			                            "ID_ConnectionError", 
			                            MessageBoxType.OK,
			                            1,
			                            true);
		}
		
		return 0;
	}

	int callbackSocial(WWW www)
	{
		BusyIndicatorBox.instance.Hide();
		if( string.IsNullOrEmpty(www.error) )
		{
			int returnedCode = -1;
			// Only the returned code is checked; the parsed data is not used.
			Hashtable data = PR_Resource.LoadData(www.text, out returnedCode);

			if(returnedCode != 200)
			{
				// something is not right?
				UI_MessageBox.instance.Show(gameObject, 
				                            "Error", 
				                            www.text, 
				                            MessageBoxType.OK,
				                            -1,
				                            false);
			}
		}
		else
		{
			UI_MessageBox.instance.Show(gameObject, 
			                            "ID_Error", 
			                            "ID_ConnectionError", 
			                            MessageBoxType.OK,
			                            1,
			                            true);
		}
		
		return 0;
	}
	#endregion
}
