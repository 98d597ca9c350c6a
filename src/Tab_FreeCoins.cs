/*
 * Runs the free-coins tab, whose three buttons start a Facebook link share, a Facebook app invite
 * or a survey. Sharing and inviting need a Facebook login; without one the tab starts the login
 * and sets bSharing or bInviting, and onUserRegistered retries the matching action later while the
 * tab is active. A successful share or invite adds its reward to PR_Profile.CreditsClaimed and,
 * below the 800 cap, asks the server to grant the credits; that callback closes the busy indicator
 * and reports the outcome. The busy indicator is shown before each Facebook call and hidden on
 * each result path here.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using AldaRex;
using Facebook.Unity;

public class Tab_FreeCoins : Tab
{
	public UI_Button		btnShareOnFacebook;
	public UI_Button		btnInviteFriends;
	public UI_Button		btnFillSurvey;

	/// <summary>
	/// Set when a share or invite had to wait for a Facebook login, so onUserRegistered knows which
	/// action to resume; sharing wins if both are set.
	/// </summary>
	bool					bSharing;
	bool					bInviting;
	
	public static Tab_FreeCoins instance 
	{
		get
		{
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Tab_FreeCoins)) as Tab_FreeCoins;
				if (s_Instance == null) 
				{
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}

			}
			return s_Instance;
		}
		
	}
	protected static Tab_FreeCoins s_Instance = null;
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	protected override void	Started()
	{
		btnShareOnFacebook.							AddEventListener(gameObject, "onShareOnFacebook", 							"onSelectionChanged");
		btnInviteFriends.							AddEventListener(gameObject, "onInviteFriends", 							"onSelectionChanged");
		btnFillSurvey.								AddEventListener(gameObject, "onFillSurvey", 								"onSelectionChanged");
	}
	
	protected override void			OnScriptEnable()
	{
		base.OnScriptEnable();
		PR_Events.onUserRegistered += 		onUserRegistered;
	}
	
	protected override void			OnScriptDisable()
	{
		base.OnScriptDisable();
		PR_Events.onUserRegistered -= 		onUserRegistered;
	}
	/// <summary>
	/// Raised when a user registers; only while this tab is active does it resume the share or
	/// invite that was waiting for login.
	/// </summary>
	void							onUserRegistered(bool val)
	{
		if (bActive)
		{
			if (bSharing)
				onShareOnFacebook();
			else if (bInviting)
				onInviteFriends();
		}
	}
	void							onShareOnFacebook()
	{
		if (FB.IsLoggedIn)
		{
			BusyIndicatorBox.instance.Show();
			
			string		strLink = Config_Links.GetStoreLink();
			string		strIcon = Config_Links.Icon_Link;
			string		strName = Localisation.instance.GetText("ID_LearnWriting");
			string		strDescription = Localisation.instance.GetText("ID_SharingMessage");
			
			FB.ShareLink(new Uri(strLink), strName, strDescription, new Uri(strIcon), onShareResult);
		}
		else
		{
			AldaRex.AldaRex.LoginWithFacebook();
			bSharing = true;
		}
	}
	
	/// <summary>
	/// A cancel or an error only closes the busy indicator; success logs the share to analytics and
	/// goes on to the reward.
	/// </summary>
	void				onShareResult (IShareResult result) 
	{
		if (result.Cancelled || !string.IsNullOrEmpty(result.Error)) 
		{
			//skip
			BusyIndicatorBox.instance.Hide();
		} 
		else
		{
			AnalyticsManager.instance.AddShareOnFacebook();
			
			BusyIndicatorBox.instance.Show();
			
			// Counted before the cap check: with 600 already claimed, 600 + 200 = 800 reaches the
			// cap, so the warning box shows and AddCredits is not called.
			PR_Profile.CreditsClaimed += 200;
			if (PR_Profile.CreditsClaimed >= 800)
			{
				BusyIndicatorBox.instance.Hide();
				UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_CreditsClaimed", MessageBoxType.OK, 1, true);
			}
			else PR_User.AddCredits(200, "facebook_invite", callbackUpdateCreditsFBShare);
		}
	}
	
	/// <summary>
	/// Server reply for the share reward: closes the busy indicator, then shows a congratulation
	/// with 200 put into the localised text when the request has no error, or a connection error
	/// otherwise.
	/// </summary>
	int					callbackUpdateCreditsFBShare(WWW www)
	{
		BusyIndicatorBox.instance.Hide();
		if (string.IsNullOrEmpty(www.error))
		{
			UI_MessageBox.instance.Show(gameObject, Localisation.instance.GetText("ID_Congratulations"), string.Format(Localisation.instance.GetText("ID_Reward_ShareFacebook"), 200), MessageBoxType.OK, -1, false);	
		}
		else
		{
			UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
		}
		
		return 0;
	}
	
	void				onInviteFriends()
	{
		if (FB.IsLoggedIn)
		{
			BusyIndicatorBox.instance.Show();
			
			string		strLink = Config_Links.GetStoreLink();
			string		strIcon = Config_Links.Icon_Link;
			string		strName = Localisation.instance.GetText("ID_LearnWriting");
			string		strDescription = Localisation.instance.GetText("ID_SharingMessage");
			
			List<object> scope = new List<object>();
			scope.Add("app_non_users");
			
			FB.Mobile.AppInvite(new Uri(strLink), new Uri(strIcon), onInviteResult);
		}
		else
		{
			AldaRex.AldaRex.LoginWithFacebook();
			bInviting = true;
		}
	}
	
	void				onInviteResult (IAppInviteResult result) 
	{
		if (result.Cancelled || !string.IsNullOrEmpty(result.Error)) 
		{
			//skip
			BusyIndicatorBox.instance.Hide();
		} 
		else
		{
			AnalyticsManager.instance.AddFacebookFriendsInvited();
			
			// The clamp to 0..500 leaves 300 unchanged; the same 800 cap applies as for sharing,
			// so from 500 already claimed the invite reaches 800 and no credits are requested.
			int creditsToAdd = 300;
			creditsToAdd = Mathf.Clamp(creditsToAdd, 0, 500);
			PR_Profile.CreditsClaimed += creditsToAdd;
			if (PR_Profile.CreditsClaimed >= 800)
			{
				BusyIndicatorBox.instance.Hide();
				UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_CreditsClaimed", MessageBoxType.OK, 1, true);
			}
			else PR_User.AddCredits(creditsToAdd, "facebook_invite", callbackUpdateCreditsFBInvite);
		}
	}
	
	/// <summary>
	/// Same handling as the share callback, with 300 in the message.
	/// </summary>
	int					callbackUpdateCreditsFBInvite(WWW www)
	{
		BusyIndicatorBox.instance.Hide();
		if (string.IsNullOrEmpty(www.error))
		{
			UI_MessageBox.instance.Show(gameObject, Localisation.instance.GetText("ID_Congratulations"), string.Format(Localisation.instance.GetText("ID_Reward_FriendsRequested"), 300), MessageBoxType.OK, -1, false);	
		}
		else
		{
			UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
		}
		
		return 0;
	}
	
	/// <summary>
	/// Opens the profile box when MelriviaUserProfile.User is not empty, otherwise the registration
	/// box.
	/// </summary>
	void				onFillSurvey()
	{
		if (MelriviaUserProfile.User != string.Empty)
		{
			Box_MelriviaProfile.instance.Show();
		}
		else
		{
			Box_MelriviaRegistration.instance.Show();
		}
	}
}
