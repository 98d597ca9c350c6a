/*
 * Runs the registration form. onRegister reads the five input fields and validates full name,
 * username, email, and password against confirmation, in that order. The first failure shows its
 * error and stops. It then shows the busy indicator and calls PR_User.Register, whose status code
 * reaches callbackRegister. A 200 clears the form, opens the main menu and reports success. A 403
 * reports an existing user, and any other code reports a generic failure. A separate path pairs
 * callBackSignup, which records a result and raises bDataLoaded, with CheckForDataLoaded, which
 * waits for that flag and then reports the recorded result.
 */
using System.Collections;
using System.Net;
using AldaRex;
using UnityEngine;
using UnityEngine.UI;

public class RegistrationMenu : Menu {

	public InputField inputFullName;
	public InputField inputUsername;
	public InputField inputEmail;
	public InputField inputPassword;
	public InputField inputPasswordConfirm;

	public UI_Button	btnRegister;

	protected override void Started()
	{
		base.Started();
		btnRegister.AddEventListener(this.gameObject,"onRegister", "onSelectionChanged");
	}

	protected override void onBack ()
	{
		base.onBack ();
		MainMenuManager.instance.CreateBox (MenuType.LoginMenu);
	}

	private void onRegister()
	{
		string fullName = inputFullName.text;
		string username = inputUsername.text;
		string email = inputEmail.text;
		string password = inputPassword.text;
		string confirmPassword = inputPasswordConfirm.text;

		// Each check shows one error and returns, so only the first failing field is reported.
		if(string.IsNullOrEmpty(fullName)) {
			UI_MessageBox.instance.Show( null,
				"ID_Error",
				"ID_Message_ValidationFullName",
				MessageBoxType.OK,
				UI_MessageBox.OnFinishChoose,
				true);
			return;
		}

		if(string.IsNullOrEmpty(username)) {
			UI_MessageBox.instance.Show( null,
				"ID_Error",
				"ID_Message_UsernameCantEmpty",
				MessageBoxType.OK,
				UI_MessageBox.OnFinishChoose,
				true);
			return;
		}

		if(!PR_Utility.IsValidEmailAddress(email)) {
			UI_MessageBox.instance.Show( null,
				"ID_Error",
				"ID_Message_EmailNotValid",
				MessageBoxType.OK,
				UI_MessageBox.OnFinishChoose,
				true);
			return;
		}

		// An empty password and a mismatch such as "abc" against "abd" share the same message.
		if(string.IsNullOrEmpty(password) || password != confirmPassword) {
			UI_MessageBox.instance.Show( null,
				"ID_Error",
				"ID_Message_ValidatePassword",
				MessageBoxType.OK,
				UI_MessageBox.OnFinishChoose,
				true);
			return;
		}
				
		BusyIndicatorBox.instance.Show();

		PR_User user = new PR_User();
		// Only name, username, email and password come from the form; the other arguments are
		// fixed values.
		user.Register(fullName,username,email,0,"n/a","n/a",string.Empty,string.Empty,password,callbackRegister);
		BusyIndicatorBox.instance.Show();
	}
				
	int callbackRegister(int statusCode)
	{
		BusyIndicatorBox.instance.Hide();

		// The integer is read as an HttpStatusCode, so 200 selects OK, 403 selects Forbidden and
		// any other value falls to default.
		switch((HttpStatusCode)statusCode) {
		case HttpStatusCode.OK:
			// Clearing the fields lets a later visit to this menu start with an empty form.
			inputFullName.text = string.Empty;
			inputUsername.text = string.Empty;
			inputEmail.text = string.Empty;
			inputPassword.text = string.Empty;
			inputPasswordConfirm.text = string.Empty;

			MainMenuManager.instance.CreateBox(MenuType.MainMenu);

			UI_MessageBox.instance.Show( null,
				"ID_Successful",
				"ID_RegistrationSuccessful",MessageBoxType.OK,
				UI_MessageBox.OnFinishChoose,
				true);
			break;

		case HttpStatusCode.Forbidden:
			UI_MessageBox.instance.Show( null,
				"ID_Warning",
				"ID_Message_UserAlreadyExist",MessageBoxType.OK,
				UI_MessageBox.OnFinishChoose,
				true);
			break;
				
		default:
			UI_MessageBox.instance.Show( null,
				"ID_Error",
				"ID_Message_RegistrationFailed",MessageBoxType.OK,
				UI_MessageBox.OnFinishChoose,
				true);
			break;
		}

		return 0;
	}

	protected virtual IEnumerator CheckForDataLoaded() { 
		// yield return null waits one frame per pass, so the coroutine keeps polling until
		// bDataLoaded becomes true.
		while(!bDataLoaded)
			yield return null;
		
		BusyIndicatorBox.instance.Hide();

		if(bSignupStatus) {
			UI_MessageBox.instance.Show( null,
				"ID_Successful",
				"ID_RegistrationSuccessful",
				MessageBoxType.OK,
				UI_MessageBox.OnFinishChoose,
				true);
			Hide();
			inputFullName.text = string.Empty;
			inputUsername.text = string.Empty;
			inputEmail.text = string.Empty;
			inputPassword.text = string.Empty;
			inputPasswordConfirm.text = string.Empty;
			Debug.Log("New user signup successfully");
		}
		else {
			// The failure box passes this.gameObject as its first argument, whereas the success
			// box passes null.
			UI_MessageBox.instance.Show(this.gameObject,
				"ID_Error",
				"ID_ErrorRegistration",
				MessageBoxType.OK,
				UI_MessageBox.OnFinishChoose,
				true);
		}
		bDataLoaded = true;
	}

	int callBackSignup(bool val) {
		// The status is stored before the flag is raised, so CheckForDataLoaded reads this call's
		// result when it resumes.
		bSignupStatus = val;
		bDataLoaded = true;
		return 0;
	}

	/// <summary>
	/// Written only by callBackSignup and read by CheckForDataLoaded to choose the success or error
	/// message.
	/// </summary>
	bool bSignupStatus;
}
