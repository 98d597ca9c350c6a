/*
 * Offers login through Facebook or other methods and, for bot controllers, logs in automatically
 * with credentials held by AIGameController. Results arrive through PR_Events handlers and through
 * callBackAuthenticate for the bot login. The handlers are subscribed while the script is enabled
 * and removed when it is disabled. A successful registration or authentication opens the main menu
 * box, while a cancelled login or a recognised failure status shows an error message box.
 */
using UnityEngine;
using System.Collections;
using AldaRex;

public class LoginMenu : Menu
{
	public UI_Button btnFacebookLogin;
	public UI_Button btnLoginWithOthers;

	public LoginMenu ()
	{
	}
	protected override void Started()
	{
		base.Started();


		btnFacebookLogin.AddEventListener(this.gameObject, "onFacebookLogin", "onSelectionChanged");
		btnLoginWithOthers.AddEventListener(this.gameObject, "onLoginWithOthers", "onSelectionChanged");
	}

	public override void SetupMenu()
	{
		base.SetupMenu();

		Debug.Log ("Loading login menu");
		// bots log in automatically
		if(GlobalVariables.controllerType == ControllerType.Bot)
		{
			StartCoroutine(BotLoginBehaviour());
		}
		
	}

	
	
	
	/// <summary>
	/// Waits two seconds, then authenticates only if both the bot username and password are
	/// non-empty; otherwise the bot stays on this menu.
	/// </summary>
	private	IEnumerator BotLoginBehaviour()
	{
		yield return new WaitForSeconds(2f);

		if((AIGameController.instance.strUsername  != string.Empty ) && (AIGameController.instance.strPassword  != string.Empty))
		{
			BusyIndicatorBox.instance.Show();
			
			PR_User.Authenticate(
				AIGameController.instance.strUsername, 
				AIGameController.instance.strPassword,
				callBackAuthenticate
			);
		}
	}
		
	protected override void OnScriptEnable()
	{
		base.OnScriptEnable();
		PR_Events.onUserRegistered += onUserRegistered;
		
		PR_Events.onCancelledLogin 	+= onCancelledLogin;
		PR_Events.onUserAuthorised 	+= onUserAuthorised;
		PR_Events.ResumedURLSchemeEvent += ResumedURLSchemeEvent;
	}
	
	protected override void OnScriptDisable()
	{
		base.OnScriptDisable();
		PR_Events.onUserRegistered 	-= onUserRegistered;
		
		PR_Events.onCancelledLogin 	-= onCancelledLogin;
		PR_Events.onUserAuthorised 	-= onUserAuthorised;
		PR_Events.ResumedURLSchemeEvent -= ResumedURLSchemeEvent;
	}
	
	private void onUserRegistered(bool val)
	{
		// Only a true result hides the busy indicator, opens the main menu and updates the
		// profile; false is ignored.
		if(val)
		{
			Debug.Log("User information loaded");
			BusyIndicatorBox.instance.Hide();
			MainMenuManager.instance.CreateBox(MenuType.MainMenu);
			
			
			PlayerInfoSetter.instance.UpdateProfile();

		}
	}
	private void ResumedURLSchemeEvent(System.Collections.Hashtable data)
	{
		string code = PR_Utility.ParseString(data, "code");
		string state = PR_Utility.ParseString(data, "state");

	}
	
	private void onUserAuthorised(bool val)
	{
		if(!bActive)
			return;

	}
	
	/// <summary>
	/// Hides the busy indicator left by onFacebookLogin and shows an error, passing ID keys as the
	/// title and message.
	/// </summary>
	private void onCancelledLogin(bool val)
	{
		BusyIndicatorBox.instance.Hide();
		UI_MessageBox.instance.Show(null, "ID_Error", "ID_ErrorFacebookLogin", MessageBoxType.OK, 0, true);

	}
	
	
	#region CallBack

	void onFacebookLogin()
	{
		BusyIndicatorBox.instance.Show();
		AldaRex.AldaRex.LoginWithFacebook();
	}

	void onLoginWithOthers()
	{
		// This menu is destroyed before the other login menu box is created.
		DestroyMenu();
		MainMenuManager.instance.CreateBox(MenuType.LoginWithOthersMenu);
	}

	void onBelverexConnect()
	{
		BelverexPayment.Authenticate();
	}

	void OnFacebookLoggedIn(bool val)
	{
		BusyIndicatorBox.instance.Hide();
		Hide();
	}
	#endregion
	
	
	/// <summary>
	/// Status 200 opens the main menu, and 401, 204 and 403 each map to their own message ID; any
	/// other status only hides the busy indicator.
	/// </summary>
	private int callBackAuthenticate(int statusCode)
	{

		BusyIndicatorBox.instance.Hide();
		if(statusCode == 200)
		{
			
			
			MainMenuManager.instance.CreateBox(MenuType.MainMenu) ; 
			
		}
		else
		{
			switch((System.Net.HttpStatusCode)statusCode)
			{
			case System.Net.HttpStatusCode.Unauthorized:
				UI_MessageBox.instance.Show(null, "ID_Error", "ID_Message_NotAuthorised", MessageBoxType.OK, 0, true);
				break;
			case System.Net.HttpStatusCode.NoContent:
				UI_MessageBox.instance.Show(null, "ID_Error", "ID_Message_UserDoesntExist", MessageBoxType.OK, 0, true);
				break;
				
			case System.Net.HttpStatusCode.Forbidden:
				UI_MessageBox.instance.Show(null, "ID_Error", "ID_Message_UsernameWrong", MessageBoxType.OK, 0, true);
				break;
			}
		}
		return 0;
	}


	protected override void onBack()
	{
		base.onBack();
	}
}
