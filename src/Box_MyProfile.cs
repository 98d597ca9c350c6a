/*
 * Shows the player's profile panel. Name, last-update date, coins, gems and avatar are read from
 * GlobalVariables.Player and GlobalVariables.User each time it is shown or refreshed. The refresh
 * button shows the busy indicator and asks for fresh player data. The reply callback and the
 * onPlayerRefresh and onUserRefresh events each hide the indicator and rebuild the display. The
 * event handlers are attached only while the script is enabled and ignore events while the box is
 * inactive. The other handlers open related boxes, and back returns to the main menu.
 */
using UnityEngine;
using DG.Tweening;
using AldaRex;
using Lordatec.MMText;

	public class Box_MyProfile : HUDBox {

	static Box_MyProfile s_Instance = null;

	public static Box_MyProfile instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_MyProfile)) as Box_MyProfile;
				if (s_Instance == null)
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit() {
		s_Instance = null;
	}

	public Sprite	defaultSprite;

	public UI_Image imgBadge;
	public UI_Image imgIcon;
	public UI_Image imgCoverImage;
	public UI_Button btnRefresh;

	public Sprite iconAvater;
	public Sprite placeholderCover;

	public FontSelector	txtTitle;
	public FontSelector	txtName;
	public FontSelector	txtStatus;
	public FontSelector	txtCoins;
	public FontSelector	txtGems;
	public FontSelector	txtMoneyPoints;
	public FontSelector	txtTickets;

	protected override void Started () {
		base.Started();
		btnRefresh.AddEventListener(this.gameObject,"onRefresh", "onSelectionChanged");
	}

	protected override void onBack ()
	{
		base.onBack ();
		MainMenuManager.instance.CreateBox(MenuType.MainMenu);
	}

	private void onMore()
	{
		Box_MoreProfile.instance.Show();
	}

	private void onReferralCodeInfo() {
		Box_RefereeInfo.instance.Show();
	}

	private void onEnterReferralCode()
	{
		// With no referee code stored yet the player is offered code entry; once one is set, the
		// referee info is shown instead.
		if(string.IsNullOrEmpty(GlobalVariables.Player.referee_code))
			Box_EnterReferralCode.instance.Show();
		else
			Box_RefereeInfo.instance.Show();
	}


	private void onGetGifts()
	{
		Box_ClaimGifts.instance.Show();
	}

	private void onViewGifts()
	{
		Box_Gifts.instance.Show();
	}

	protected override void OnScriptEnable() {
		base.OnScriptEnable();
		// Paired with the removals in OnScriptDisable, so a disabled box receives no refresh
		// events.
		PR_Events.onPlayerRefresh += onPlayerRefresh;
		PR_Events.onUserRefresh += onUserRefresh;
	}

	protected override void OnScriptDisable () {
		base.OnScriptDisable();
		PR_Events.onPlayerRefresh -= onPlayerRefresh;
		PR_Events.onUserRefresh -= onUserRefresh;
	}

	private void onUserRefresh(bool val) {
		// Events arriving while the box is not active are dropped and leave the busy indicator
		// untouched.
		if(!bActive) {return;}

		BusyIndicatorBox.instance.Hide();
		// InitialiseData reads GlobalVariables.Player, so the refreshed PR_Player.Player is copied
		// there before rebuilding.
		GlobalVariables.Player = PR_Player.Player;
		InitialiseData();
	}

	protected virtual void onRefresh() {
		BusyIndicatorBox.instance.Show();
		PR_Player.RefreshPlayerData(callbackPlayerInfo);
	}

	/// <summary>
	/// Unlike the event handlers, this callback does not copy PR_Player.Player, so it rebuilds from
	/// whatever GlobalVariables.Player holds.
	/// </summary>
	int callbackPlayerInfo(WWW www)
	{
		BusyIndicatorBox.instance.Hide();
		InitialiseData();
		return 0;
	}	

	protected virtual void onPlayerRefresh(bool val) {
		if(!bActive) {return;}

		BusyIndicatorBox.instance.Hide();
		GlobalVariables.Player = PR_Player.Player;
		InitialiseData();
	}

	public override void Show()
	{
		base.Show();
		InitialiseData();
	}
		
	protected virtual void InitialiseData()
	{
		PR_User user = GlobalVariables.User;

		string playername = GlobalVariables.Player.name;
		// Names detected as Zawgyi are converted to Unicode and then passed through processText
		// with 1; other names are shown unchanged.
		if(PR_CodeConverter.DetectEncoding(playername) == PR_CodeConverter.MyanmarFontType.Zawgyi)
			playername = Lordatec.MMText.MMText.processText(PR_CodeConverter.ConvertZawgyiToUnicode(playername),1);

		// txtName may be left unassigned, while txtTitle is always written.
		if(txtName != null)
			txtName.SetText(playername,false,ELanguage.None,false);
		txtTitle.SetText(playername,false,ELanguage.None,false);
		if(user != null)
			txtStatus.SetText(GlobalVariables.User.updated_at.ToShortDateString(),false,ELanguage.None,false);
		txtCoins.SetText(GlobalVariables.Player.credits.ToString(),false,ELanguage.None,false);
		txtGems.SetText(GlobalVariables.Player.gems.ToString(),false,ELanguage.None,false);
		// The default avatar is assigned first. Then the "profile_con_url_100" image URL is loaded
		// if the user has one; otherwise, or with no user, the Facebook id is loaded with the true
		// flag.
		imgIcon.AssignDefault(iconAvater);
		string strIconUrl = user == null ? string.Empty : PR_Utility.ParseString(GlobalVariables.User.images,"profile_con_url_100",false);
		if(strIconUrl != string.Empty)
			imgIcon.LoadImage(strIconUrl,false);
		else
			imgIcon.LoadImage(GlobalVariables.Player.fb_id,true);
	}
}
