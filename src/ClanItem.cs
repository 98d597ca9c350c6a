/*
 * Scroller cell that shows a clan's logo, name, credits, gems and member count, and sends a join
 * request when its join button is clicked. A busy indicator covers the request and is hidden first
 * thing in the callback.
 */
using System;
using Newtonsoft.Json.Linq;
using AldaRex;
using UnityEngine;
using UnityEngine.UI;

public class ClanItem : EnhancedScrollerCellViewItem
{
	protected override void Started()
	{
		this.btnJoin.AddEventListener(base.gameObject, "onClanJoinClicked", "onSelectionChanged");
	}

	protected override void AssignData<T>(T data)
	{
		// The data is cast with as, so callers must pass a PR_Clan for FillData to have a clan.
		this.FillData(data as PR_Clan);
	}

	private void FillData(PR_Clan clan)
	{
		this.clan = clan;
		this.clanLogo.sprite = IconManager.instance.GetClanLogoFromString(clan.logo_type);
		this.txtName.SetText(clan.name, false, ELanguage.None, false);
		this.txtCredits.SetText(clan.credits.ToString(), false, ELanguage.None, false);
		this.txtGems.SetText(clan.gems.ToString(), false, ELanguage.None, false);
		this.txtMembers.SetText(clan.members.Count.ToString(), false, ELanguage.None, false);
	}

	private void onClanJoinClicked()
	{
		BusyIndicatorBox.instance.Show();
		PR_Clan.JoinClan(this.clan.my_id, new Func<WWW, int>(this.callbackClanJoin));
	}

	private int callbackClanJoin(WWW www)
	{
		BusyIndicatorBox.instance.Hide();
		// There are three outcomes. A transport error shows the localised connection error, and
		// status 200 shows the localised success message. Any other status shows the raw response
		// text under an unlocalised Error header.
		if (string.IsNullOrEmpty(www.error))
		{
			int statusCode = -1;
			JObject jData = PR_Resource.LoadJData(www.text, out statusCode);
			if (statusCode == 200)
			{
				MessageBoxType type = MessageBoxType.OK;
				string header = "ID_Successful";
				string text = "ID_ClanJoinSuccessful";
				UI_MessageBox.instance.Show(base.gameObject, header, text, type, 0, true);
			}
			else
			{
				UI_MessageBox.instance.Show(base.gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
			}
		}
		else
		{
			UI_MessageBox.instance.Show(base.gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
		}
		return 0;
	}

	public Image clanLogo;

	public FontSelector txtName;

	public FontSelector txtCredits;

	public FontSelector txtGems;

	public FontSelector txtMembers;

	public UI_Button btnJoin;

	private PR_Clan clan;
}
