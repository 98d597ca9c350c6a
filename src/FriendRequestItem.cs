/*
 * Scroller cell for an incoming friend request, filled from either a PR_Friend request or a
 * PR_FacebookFriend. Accept and ignore send a response for the sender's user id and deactivate the
 * cell on status 200; a failure leaves the cell as it is. Only a PR_Friend fill keeps friend set,
 * so both buttons do nothing for a Facebook fill.
 */
using System;
using AldaRex;
using UnityEngine;
using UnityEngine.UI;

public class FriendRequestItem : EnhancedScrollerCellViewItem
{
	protected override void Started()
	{
		this.btnDelete.AddEventListener(base.gameObject, "onDelete", "onSelectionChanged");
		this.btnAccept.AddEventListener(base.gameObject, "onAccept", "onSelectionChanged");
	}

	protected override void AssignData<T>(T data)
	{
		// The two checks are exclusive exact type matches, so at most one FillData runs.
		if (data.GetType() == typeof(PR_Friend))
		{
			this.FillData(data as PR_Friend);
		}
		if (data.GetType() == typeof(PR_FacebookFriend))
		{
			this.FillData(data as PR_FacebookFriend);
		}
	}

	private void FillData(PR_Friend friend)
	{
		this.friend = friend;
		this.txtName.text = friend.sender_name;
		this.imgIcon.LoadImage(friend.sender_fb_id, true, null);
	}

	private void FillData(PR_FacebookFriend fbFriend)
	{
		this.fbFriend = fbFriend;
		// Clears any request left from an earlier fill, so a reused cell cannot answer someone
		// else's request.
		this.friend = null;
		this.txtName.text = fbFriend.name;
		this.imgIcon.LoadImage(fbFriend.id, true, null);
	}

	private void onDelete()
	{
		if (this.friend == null)
		{
			return;
		}
		PR_Friend.RespondFriendRequest(this.friend.sender_user_id, false, new Func<WWW, int>(this.callbackDeleteRequest));
	}

	private void onAccept()
	{
		if (this.friend == null)
		{
			return;
		}
		PR_Friend.RespondFriendRequest(this.friend.sender_user_id, true, new Func<WWW, int>(this.callbackConfirmRequest));
	}

	private int callbackDeleteRequest(WWW www)
	{
		int statusCode = -1;
		PR_Resource.LoadData(www.text, out statusCode);
		if (statusCode == 200)
		{
			base.gameObject.SetActive(false);
			Debug.Log("Ignored friend request");
		}
		return 0;
	}

	private int callbackConfirmRequest(WWW www)
	{
		BusyIndicatorBox.instance.Hide();
		int statusCode = -1;
		PR_Resource.LoadData(www.text, out statusCode);
		if (statusCode == 200)
		{
			base.gameObject.SetActive(false);
			Debug.Log("Friend request accepted!");
		}
		return 0;
	}

	public UI_Button btnDelete;

	public UI_Button btnAccept;

	public Text txtName;

	private PR_Friend friend;

	private PR_FacebookFriend fbFriend;
}
