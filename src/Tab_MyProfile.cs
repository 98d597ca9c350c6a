/*
 * Fills the profile tab from GlobalVariables.User and GlobalVariables.Player, plus device values
 * from PR_NativeWrapper, whenever it is shown. onRefresh shows the busy indicator and asks for
 * fresh user data; onUserRefresh and onPlayerRefresh hide the indicator, copy PR_User.User or
 * PR_Player.Player into GlobalVariables and redraw. Redraws and event handling are skipped while
 * the tab is inactive. The four profile buttons open gift and referral boxes.
 */
using System;
using UnityEngine;

using AldaRex;

public class Tab_MyProfile : Tab
{
	public UI_Image				imgIcon;
	public UI_Image				imgCoverImage;
	public Sprite				iconAvater;
	public Sprite				placeholderCover;
	
	public UI_Button			btnReferralCodeInfo;
	public UI_Button			btnEnterReferralCode;
	public UI_Button			btnGetGifts;
	public UI_Button			btnViewGifts;
	
	public FontSelector			txtName;
	public FontSelector			txtEmail;
	public FontSelector			txtBirthday;
	public FontSelector			txtCoins;
	public FontSelector			txtVIPExpiryDate;
	public FontSelector			txtGiftPoints;
	public FontSelector			txtCountry;
	public FontSelector			txtLocation;
	public FontSelector			txtVersion;
	public FontSelector			txtBundleCode;
	public FontSelector			txtDeviceID;
	
	public UnityEngine.UI.Text	txtReferralCode;
	
	public FontSelector			txtPhoneBelverex;
	public FontSelector			txtPhoneBelverexStatus;
	public FontSelector			txtPhoneOoredoo;
	public FontSelector			txtPhoneOoredooStatus;
	public FontSelector			txtPhoneMPT;
	public FontSelector			txtPhoneMPTStatus;
	
	public static Tab_MyProfile instance 
	{
		get
		{
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Tab_MyProfile)) as Tab_MyProfile;
				if (s_Instance == null) 
				{
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
		
	}
	protected static Tab_MyProfile s_Instance = null;
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	
	protected override void	Started()
	{
		base.Started();
		btnReferralCodeInfo.	AddEventListener(gameObject, "onReferralCodeInfo", 		"onSelectionChanged");
		btnEnterReferralCode.	AddEventListener(gameObject, "onEnterReferralCode", 		"onSelectionChanged");
		btnGetGifts.			AddEventListener(gameObject, "onGetGifts", 				"onSelectionChanged");
		btnViewGifts.			AddEventListener(gameObject, "onViewGifts", 				"onSelectionChanged");
	}
	
	void				onMore()
	{
		Box_MoreProfile.instance.Show();
	}
	
	void				onReferralCodeInfo()
	{
		Box_RefereeInfo.instance.Show();
	}
	
	/// <summary>
	/// With no referee_code yet the player may enter one; once it is set, the referee info box is
	/// shown instead.
	/// </summary>
	void				onEnterReferralCode()
	{
		if (string.IsNullOrEmpty(GlobalVariables.Player.referee_code))
			Box_EnterReferralCode.instance.Show();
		else Box_RefereeInfo.instance.Show();
	}
	
	void				onGetGifts()
	{
		Box_ClaimGifts.instance.Show();
	}
	
	void				onViewGifts()
	{
		Box_Gifts.instance.Show();
	}
	
	/// <summary>
	/// The handlers are subscribed only while the script is enabled, so refresh events raised while
	/// it is disabled are not seen.
	/// </summary>
	protected override void			OnScriptEnable()
	{
		PR_Events.onPlayerRefresh += 			onPlayerRefresh;
		PR_Events.onUserRefresh += 			onUserRefresh;
	}
	
	protected override void			OnScriptDisable()
	{
		PR_Events.onPlayerRefresh -= 			onPlayerRefresh;
		PR_Events.onUserRefresh -= 			onUserRefresh;
	}
	
	void							onUserRefresh(bool val)
	{
		if (!bActive)
			return;
			
		BusyIndicatorBox.instance.Hide();
		
		GlobalVariables.User = PR_User.User;
		
		InitialiseData();
	}
	
	void							onPlayerRefresh(bool val)
	{
		if (!bActive)
			return;
			
		BusyIndicatorBox.instance.Hide();
		
		GlobalVariables.Player = PR_Player.Player;
		
		InitialiseData();
	}
	
	public override void	Show()
	{
		base.Show();
		
		InitialiseData();
	}
	
	/// <summary>
	/// Fields taken from the user record are written only when GlobalVariables.User is non-null, so
	/// without one they keep whatever text they had.
	/// </summary>
	protected virtual void InitialiseData()
	{
		if (!bActive)
			return;
			
		PR_User			user = GlobalVariables.User;
		
		if (user != null)
		{
			// The real email shows only when the displayed player has the same my_id as the
			// signed-in PR_Player.Player; for anyone else it reads Hidden!.
			if (GlobalVariables.Player.my_id == PR_Player.Player.my_id)
				txtEmail.SetText(user.email, false, ELanguage.None, false);
			else 
				txtEmail.SetText("Hidden!", false, ELanguage.None, false);
		}
		
		if (user != null)
			txtBirthday.SetText(user.birthday, false, ELanguage.None, false);
		
		string		strName = GlobalVariables.Player.name;
		// Names in Zawgyi encoding are converted to Unicode and passed through MMText before
		// display; other names show as stored.
		if (PR_CodeConverter.DetectEncoding(strName) == PR_CodeConverter.MyanmarFontType.Zawgyi)
			strName = Lordatec.MMText.MMText.processText(PR_CodeConverter.ConvertZawgyiToUnicode(strName), 1);
		txtName.SetText(strName, false, ELanguage.None, false);
		txtCoins.SetText(GlobalVariables.Player.credits.ToString(), false, ELanguage.None, false);
		
		// Gift points come from the gift_points key inside the player's custom_data.
		txtGiftPoints.SetText(PR_Utility.ParseInt(GlobalVariables.Player.custom_data, "gift_points").ToString(), false, ELanguage.None, false);
		
		// Counts as expired once fewer than two hours remain or the date has passed: an expiry 90
		// minutes from now gives 1.5 hours and shows Expired.
		if ((GlobalVariables.Player.vip_expiry_date - DateTime.UtcNow).TotalHours < 2)
			txtVIPExpiryDate.SetText("Expired", false, ELanguage.None, false);
		else 
			txtVIPExpiryDate.SetText(GlobalVariables.Player.vip_expiry_date.ToShortDateString(), false, ELanguage.None, false);
		
		string		strCountryCode = PR_NativeWrapper.NetworkCountryISO;
		string		strPhoneNum = PR_NativeWrapper.PhoneNum;
		string		strDeviceID = PR_NativeWrapper.DeviceID;
		string		strSimSerial = PR_NativeWrapper.SimSerial;
		string		strPhoneType = PR_NativeWrapper.PhoneType;
		string		strCurAppVer = PR_NativeWrapper.GetCurAppVersion();
		double		curAppBundleVer = PR_NativeWrapper.GetCurAppBundleVersion();
		
		txtVersion.SetText("Ver : " + strCurAppVer, false, ELanguage.None, false);
		txtBundleCode.SetText("Bundle Code : " + curAppBundleVer.ToString(), false, ELanguage.None, false);
		
		txtReferralCode.text = GlobalVariables.Player.referral_code;
		
		// An empty network country code is shown as default.
		if (string.IsNullOrEmpty(strCountryCode))
			txtCountry.SetText("default", false, ELanguage.None, false);
		else txtCountry.SetText(strCountryCode, false, ELanguage.None, false);
		
		if (user != null)
			txtLocation.SetText(user.location, false, ELanguage.None, false);		
		txtDeviceID.SetText(strDeviceID, false, ELanguage.None, false);		
		
		// Each carrier number is shown with a green verified or red not verified label taken from
		// its own flag.
		if (user != null)
		{
			txtPhoneBelverex.Text = GlobalVariables.User.ph_belverex;
			if (GlobalVariables.User.ph_belverex_verified)
			{
				txtPhoneBelverexStatus.Text = "verified";
				txtPhoneBelverexStatus.SetColor(Color.green);
			}
			else
			{
				txtPhoneBelverexStatus.Text = "not verified";
				txtPhoneBelverexStatus.SetColor(Color.red);
			}
			
			txtPhoneOoredoo.Text = GlobalVariables.User.ph_ooredoo;
			if (GlobalVariables.User.ph_ooredoo_verified)
			{
				txtPhoneOoredooStatus.Text = "verified";
				txtPhoneOoredooStatus.SetColor(Color.green);
			}
			else
			{
				txtPhoneOoredooStatus.Text = "not verified";
				txtPhoneOoredooStatus.SetColor(Color.red);
			}
			
			txtPhoneMPT.Text = GlobalVariables.User.ph_mpt;
			if (GlobalVariables.User.ph_mpt_verified)
			{
				txtPhoneMPTStatus.Text = "verified";
				txtPhoneMPTStatus.SetColor(Color.green);
			}
			else
			{
				txtPhoneMPTStatus.Text = "not verified";
				txtPhoneMPTStatus.SetColor(Color.red);
			}
		}
		
		// The avatar sprite is assigned as the default before the profile icon URL is loaded.
		imgIcon.AssignDefault(iconAvater);
		imgIcon.LoadImage(MyUtility.ProfileIconURL());
		
		// The cover URL is the source field parsed out of user.cover.
		if (user != null)
			imgCoverImage.LoadImage(PR_Utility.ParseString(user.cover, "source", false));
	}
	
	/// <summary>
	/// Starts a refresh only while active; the busy indicator shown here is hidden in onUserRefresh
	/// or onPlayerRefresh when they fire while the tab is active.
	/// </summary>
	public override void			onRefresh()
	{
		if (bActive)
		{
			BusyIndicatorBox.instance.Show();
			PR_User.RefreshUserData();
		}
	}
}
