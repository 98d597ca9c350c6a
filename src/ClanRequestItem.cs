/*
 * Scroller cell for a pending clan request that shows the sender's name and picture and lets the
 * user accept or ignore it. Both buttons send a response for the sender's player id. Either
 * callback deactivates the cell only on status 200; any other status leaves it visible with no
 * message.
 */
using System;
using AldaRex;
using UnityEngine;
using UnityEngine.UI;

public class ClanRequestItem : EnhancedScrollerCellViewItem
{
	protected override void Started()
	{
		this.btnDelete.AddEventListener(base.gameObject, "onDelete", "onSelectionChanged");
		this.btnAccept.AddEventListener(base.gameObject, "onAccept", "onSelectionChanged");
	}

	protected override void AssignData<T>(T data)
	{
		// The type must match exactly; other data leaves the cell unfilled and clanRequest unset.
		if (data.GetType() == typeof(PR_ClanRequest))
		{
			this.FillData(data as PR_ClanRequest);
		}
	}

	private void FillData(PR_ClanRequest request)
	{
		this.clanRequest = request;
		this.txtName.text = this.clanRequest.sender_name;
		this.imgIcon.LoadImage(this.clanRequest.sender_fb_id, true, null);
	}

	private void onDelete()
	{
		// false answers the request as ignored, and onAccept uses the same call with true.
		PR_Clan.RespondClanRequest(this.clanRequest.sender_player_id, false, new Func<WWW, int>(this.callbackDeleteRequest));
	}

	private void onAccept()
	{
		PR_Clan.RespondClanRequest(this.clanRequest.sender_player_id, true, new Func<WWW, int>(this.callbackConfirmRequest));
	}

	private int callbackDeleteRequest(WWW www)
	{
		int statusCode = -1;
		PR_Resource.LoadData(www.text, out statusCode);
		if (statusCode == 200)
		{
			base.gameObject.SetActive(false);
			Debug.Log("Ignored clan request");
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
			Debug.Log("Clan request accepted!");
		}
		return 0;
	}

	public UI_Button btnDelete;

	public UI_Button btnAccept;

	public Text txtName;

	private PR_ClanRequest clanRequest;
}
