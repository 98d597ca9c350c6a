/*
 * Checks the player's account with the server when the box starts, then sends the player on
 * according to the reply. Started schedules Authorize one second later unless
 * GlobalVariables.bAuthorised is already set. Authorize shows the busy indicator and passes
 * callbackAuthorize to PR_User.Authorize. A 200 code marks the player authorised, shows a short
 * welcome and opens the main menu. A 401 or 402 code logs the player out and opens the login menu,
 * and any other code shows a banned warning. Message box buttons come back through
 * onMessageBoxOKClicked and onMessageBoxCancelledClicked, carrying the code each box was shown
 * with.
 */
using System;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRex;
using Facebook.Unity;

public class Box_SSOLogin : HUDBox {
	#region Singleton
	private static Box_SSOLogin s_Instance = null;
	/// <summary>
	/// Looks the box up with FindObjectOfType on first access and caches it. If none is in the
	/// scene it logs and returns null, so callers get null rather than an exception.
	/// </summary>
	public static Box_SSOLogin instance {
		get {
			if( s_Instance == null )
			{
				// FindObjectOfType() is faster if we only want one.
				s_Instance = FindObjectOfType( typeof( Box_SSOLogin ) ) as Box_SSOLogin;
				
				// Object not found.
				if( s_Instance == null )
				{
					Debug.Log( "Could not locate an Box_SSOLogin object. \n You have to have exactly one Box_SSOLogin in the scene." );
				}
			}
			
			return s_Instance;
		}
	}
	
	void OnApplicationQuit()
	{
		// Clearing the cache on quit makes the next access search the scene again.
		s_Instance = null;
	}
	#endregion
	
	public FontSelector txtStatus;

	protected override void Started()
	{
		base.Started();
		// Invoke finds the method by its name, so renaming Authorize would silently stop the
		// delayed call.
		if(GlobalVariables.bAuthorised == false)
			Invoke("Authorize", 1);
	}

	public override void Hide ()
	{
		base.Hide ();

		// This fires on every hide, including the timed Hide three seconds after a successful
		// authorise.
		PR_Events.FireConfigurationsLoaded (true);
	}

	public void Authorize()
	{
		Debug.Log("Authorizing account");
		BusyIndicatorBox.instance.Show();

		PR_User.Authorize(callbackAuthorize);
	}
	
	public bool isAuthorised()
	{
		return GlobalVariables.bAuthorised;
	}

	#region WWW Callbacks
	virtual protected int callbackAuthorize(WWW www)
	{
		BusyIndicatorBox.instance.Hide();

		Hashtable json = MiniJSONL.jsonDecode(www.text) as Hashtable;
		// Both checks are needed: the request must have no error string and the reply must decode
		// to a JSON object.
		if( string.IsNullOrEmpty(www.error) && json != null )
		{
			int code = PR_Utility.ParseInt(json, "code");
			if(code == 200)
			{
				Debug.Log("Player authorized!");
				PR_Events.FireUserAuthorisedEvent(true);
				
				Show();
				Invoke("Hide", 3);

				GlobalVariables.bAuthorised = true;

				// The welcome text, the offline cache sync and the profile update all run only
				// when txtStatus is assigned in the inspector.
				if(txtStatus != null)
				{
					txtStatus.SetText("Welcome " + PR_Player.Player.name, false);
					GlobalVariables.bAuthorised = true;
					
					PR_OfflineCacheManager.instance.SyncAllOfflineCaches();

					if(PlayerInfoSetter.instance)
						PlayerInfoSetter.instance.UpdateProfile();
				}

				if(string.IsNullOrEmpty(GlobalVariables.Player.referral_code))
				{
					// A player with no referral code gets a newly generated six-character one; the
					// reply goes to callbackUpdateReferralCode.
					PR_Referral.UpdateReferralCode(PR_Config.GenerateUniqueID(6), callbackUpdateReferralCode);
				}

				Invoke("CreateMainMenu", 1);
			}
			else if(code == 401 || code == 402)
			{
				if(PR_User.LoggedIn == true)
				{
					PR_User.Logout(null);
				}

				Invoke("CreateLoginMenu", 2);
				// Clearing the stored user and player strings drops the saved profile, so the next
				// start does not reuse it.
				PR_Profile.User = string.Empty;
				PR_Profile.Player = string.Empty;
				
				PR_Events.FireUserAuthorisedEvent(false);
			}
			else
			{
				string title = Localisation.instance.GetText("ID_Warning");
				string reasonText = Localisation.instance.GetText(GlobalVariables.Player.banned_reason);
				string text = string.Format("{0}\n\nReason : {1}", Localisation.instance.GetText("ID_BannedMessage"), reasonText);
				
				// Code 5 makes both the OK and the Cancel button quit the application.
				UI_MessageBox.instance.Show(gameObject, title, text, MessageBoxType.OK, 5, false);
			}
		}
		else
		{
			// A network error, or a reply that is not a JSON object, shows a box with code 4, whose
			// OK button calls Authorize again.
			Invoke("ShowReconnectionBox", 1);
		}

		return 0;
	}

	void ShowReconnectionBox()
	{
		// Code 4 ties the buttons to this flow: OK calls Authorize again and Cancel opens the
		// login menu.
		UI_MessageBox.instance.Show(gameObject, 
		                            "ID_Warning", 
		                            "ID_NoInternetConnection", 
		                            MessageBoxType.OK_CANCEL,
		                            4,
		                            true);
	}

	void CreateMainMenu()
	{
		// back to main menu
		if(MainMenuManager.instance != null)
		{
			// The current box is destroyed before the main menu box is created.
			MainMenuManager.instance.DestroyBox();
			MainMenuManager.instance.CreateBox( MenuType.MainMenu );
		}
	}

	void CreateLoginMenu()
	{
		if(MainMenuManager.instance != null)
		{
			MainMenuManager.instance.CreateBox( MenuType.LoginMenu );
		}
	}
	#endregion
	
	#region WWW Callbacks
	IEnumerator SendAuthorisedEvent()
	{
		BusyIndicatorBox.instance.Show();

		PR_User.Logout(callbackLogout);
		yield return new WaitForSeconds(1);
	}

	/// <summary>
	/// Only codes 3, 4 and 5 do anything here; any other code is ignored.
	/// </summary>
	void onMessageBoxOKClicked(int returnedCode)
	{
		if(returnedCode == 4)
		{
			Authorize();
		}
		else if(returnedCode == 3)
		{
			MainMenuManager.instance.CreateMenu( MenuType.LoginMenu );
		}
		else if(returnedCode == 5)
		{
			Application.Quit();
		}
	}

	void onMessageBoxCancelledClicked(int returnedCode)
	{
		if(returnedCode == 4)
		{
			CreateLoginMenu();
		}
		else if(returnedCode == 5)
		{
			Application.Quit();
		}
	}

	int callbackLogout(WWW www)
	{
		BusyIndicatorBox.instance.Hide();
		// The profile strings are cleared and the boxes hidden only when the logout request
		// succeeds, but the event saying the user is not authorised fires either way.
		if( string.IsNullOrEmpty(www.error) )
		{
			int returnedCode = -1;
			System.Collections.Hashtable data = PR_Resource.LoadData(www.text, out returnedCode);
			PR_Profile.User = string.Empty;
			PR_Profile.Player = string.Empty;

			Box_MoreProfile.instance.Hide();
			Hide();
		}
		Debug.Log("Creating login menu");

		PR_Events.FireUserAuthorisedEvent(false);

		return 0;
	}

	protected int callbackUpdateReferralCode(WWW www)
	{
		if( string.IsNullOrEmpty(www.error) )
		{
			BusyIndicatorBox.instance.Hide();
			int returnedCode = -1;
			Hashtable data = PR_Resource.LoadData(www.text, out returnedCode);
			// Any code other than 200 shows the raw reply text in a plain error box.
			if(returnedCode != 200)
			{
				UI_MessageBox.instance.Show(null, 
				                            "Error", 
				                            www.text, 
				                            MessageBoxType.OK,
				                            -1,
				                            false);
			}
		}
		
		return 0;
	}
	#endregion
}
