// Jobs J1-J5: the account — resuming the session and signing out, Facebook log-in, log-in and
// registration with a password, phone-number verification, the Melrivia survey account.
using System.Collections.Generic;
using System.Linq;
using AldaRex;
using Facebook.Unity;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class AccountJobs : GameTest
{
	static readonly System.Type[] menus = { typeof(MainMenuManager), typeof(MyMainMenu), typeof(LoginMenu), typeof(Menu_LoginWithOthers),
		typeof(RegistrationMenu), typeof(UI_MessageBox), typeof(BusyIndicatorBox), typeof(MyConfigurationsManager), typeof(PlayerInfoSetter), typeof(Localisation), typeof(SoundManager),
		typeof(Box_DailyLoginBonus), typeof(Box_DailyBonus), typeof(Box_HourlyChest), typeof(Box_DailyChest), typeof(SpawnManager) };


	// Taps OK on the message box and waits until it has faded out.

	[Fact]
	public void J1_ResumeTheSignedInSessionAndSignOut()
	{
		// A token saved by an earlier log-in; the user and player come back from /user/authorize.
		SignIn(name: "Resumer");
		string token = PR_Profile.AccessToken;
		PR_Profile.User = PR_Profile.Player = string.Empty;
		Build<Box_SSOLogin>(menus.Concat(new[] { typeof(ProfileMenu), typeof(PR_OfflineCacheManager) }).ToArray());

		Until(() => Box_SSOLogin.instance.bActive);
		Assert.Equal(token, Sent("/user/authorize").Fields["access_token"]);
		Assert.Equal("Welcome Resumer", Box_SSOLogin.instance.txtStatus.Text);
		Until(() => !Box_SSOLogin.instance.bActive);
		Assert.IsType<MyMainMenu>(MainMenuManager.instance.activeObject);
		Assert.True(PR_User.LoggedIn);

		// Sign out from the profile menu: confirm, POST /user/logout, the saved user and player cleared.
		ProfileMenu profile = Assert.IsType<ProfileMenu>(MainMenuManager.instance.CreateBox(MenuType.MyProfileMenu));
		Assert.Equal("Resumer", profile.txtName.Text);
		Tap(profile.btnLogout);
		Tap(UI_MessageBox.instance.btnEnter);
		Until(() => !PR_User.LoggedIn);
		Assert.Equal(string.Empty, PR_Profile.Player);
		Assert.Equal(token, Sent("/user/logout").Fields["access_token"]);
		Assert.IsType<LoginMenu>(MainMenuManager.instance.activeObject);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J1_ABannedPlayerResumingTheSessionIsToldAndTheGameQuits()
	{
		SignIn(name: "Banned");
		Server.SetReply("/user/authorize", "{\"code\":403,\"message\":\"Banned\"}");
		Engine.LoadScene("Menu");
		Until(() => UI_MessageBox.instance.bActive);
		Assert.StartsWith("ID_BannedMessage", Message());
		Tap(UI_MessageBox.instance.btnEnter);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void ASessionCheckThatFailsOffersARetryThatResumesTheSession()
	{
		SignIn(name: "Retrier");
		Server.SetReply("/user/authorize", "down", 503);
		Build<Box_SSOLogin>(menus.Concat(new[] { typeof(PR_OfflineCacheManager) }).ToArray());
		Until(() => Message() == "ID_NoInternetConnection");
		Assert.False(Box_SSOLogin.instance.bActive);

		// The server is back (Clear forgets the account, so it is made anew).
		Server.Clear();
		SignIn(name: "Retrier");
		Tap(UI_MessageBox.instance.btnEnter);
		Until(() => Box_SSOLogin.instance.bActive);
		Assert.Equal("Welcome Retrier", Box_SSOLogin.instance.txtStatus.Text);
		Assert.Equal(PR_Profile.AccessToken, Sent("/user/authorize").Fields["access_token"]);
	}

	// A reply that is not a JSON object is offered as a retry too, and Cancel opens the login menu.
	[Fact]
	public void ASessionCheckThatFailsCanBeCancelledToTheLoginMenu()
	{
		SignIn(name: "Retrier");
		Server.SetReply("/user/authorize", "<html>Bad Gateway</html>");
		Build<Box_SSOLogin>(menus.Concat(new[] { typeof(PR_OfflineCacheManager) }).ToArray());
		Until(() => Message() == "ID_NoInternetConnection");
		Tap(UI_MessageBox.instance.btnBack);
		Until(() => MainMenuManager.instance.activeObject is LoginMenu);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void J2_LogInWithFacebook()
	{
		Build<LoginMenu>(menus.Concat(new[] { typeof(AldaRex.AldaRex) }).ToArray());
		Engine.RunFor(0.5f);
		MainMenuManager.instance.CreateBox(MenuType.LoginMenu);
		LoginMenu login = Scenes.Root<LoginMenu>();

		// Nobody signs in to Facebook: the log-in counts as cancelled.
		Tap(login.btnFacebookLogin);
		Until(() => Message() == "ID_ErrorFacebookLogin");
		CloseMessage();

		FB.StandInUser = new FBStandInUser { Id = "1007", Name = "Fay Book", Email = "fay@example.com" };
		Tap(login.btnFacebookLogin);
		Until(() => MainMenuManager.instance.activeObject is MyMainMenu);
		Assert.Equal("1007", Sent("/user/social_authenticate").Fields["fb_id"]);
		Assert.Equal("fay@example.com", Sent("/user/social_authenticate").Fields["email"]);
		Assert.Contains("Fay Book", Sent("/user/social_authenticate").Fields["fb_profile"]);
		Assert.True(PR_User.LoggedIn);
		Assert.Equal("Fay Book", PR_Player.Player.name);
	}

	[Fact]
	public void J3_RegisterThenLogInWithUsernameAndPassword()
	{
		Build<MainMenuManager>(menus);
		Engine.RunFor(0.5f);
		MainMenuManager.instance.CreateBox(MenuType.RegisterMenu);
		Engine.RunFor(1f);
		RegistrationMenu register = Scenes.Root<RegistrationMenu>();
		register.inputFullName.text = "Reg Gie";
		register.inputUsername.text = "reggie";
		register.inputEmail.text = "reggie@example.com";
		register.inputPassword.text = register.inputPasswordConfirm.text = "secret1";
		Tap(register.btnRegister);
		Until(() => Message() == "ID_RegistrationSuccessful");
		Assert.Equal("reggie@example.com", Sent("/user/register").Fields["email"]);
		Assert.Equal("secret1", Sent("/user/register").Fields["password"]);
		Assert.IsType<MyMainMenu>(MainMenuManager.instance.activeObject);
		Assert.Equal("Reg Gie", PlayerInfoSetter.instance.txtName.Text);
		CloseMessage();

		// Log in again from the login menu: an empty password is refused before anything is sent, a
		// wrong one shows the server's refusal, the right one opens the main menu.
		PR_Profile.User = PR_Profile.Player = PR_Profile.AccessToken = string.Empty;
		MainMenuManager.instance.CreateBox(MenuType.LoginMenu);
		Tap(Scenes.Root<LoginMenu>().btnLoginWithOthers);
		Menu_LoginWithOthers login = Assert.IsType<Menu_LoginWithOthers>(MainMenuManager.instance.activeObject);
		login.inputUsername.text = "reggie";
		Tap(login.btnLogin);
		Until(() => Message() == "ID_PasswordValidation");
		Assert.Null(Sent("/user/authenticate"));
		CloseMessage();

		login.inputPassword.text = "wrong";
		Tap(login.btnLogin);
		Until(() => Message() == "ID_Message_NotAuthorised");
		CloseMessage();

		login.inputPassword.text = "secret1";
		Tap(login.btnLogin);
		Until(() => MainMenuManager.instance.activeObject is MyMainMenu);
		Assert.Equal("reggie", Sent("/user/authenticate").Fields["email"]);
		Assert.Equal("secret1", Sent("/user/authenticate").Fields["password"]);
		Assert.Equal("Reg Gie", PR_User.User.name);
		Assert.True(PR_User.LoggedIn);
		Assert.Equal("Reg Gie", PlayerInfoSetter.instance.txtName.Text);

		// The bot build (its controller set to Bot) starts signed out and logs in with the account its config.json
		// beside the game's data names.
		PR_Profile.User = PR_Profile.Player = PR_Profile.AccessToken = string.Empty;
		Engine.DataPath = Application.persistentDataPath;
		System.IO.File.WriteAllText(Application.dataPath + "/config.json", "{\"username\":\"reggie\",\"password\":\"secret1\"}");
		Scenes.Inspect = c => { if (c is AIGameController) ((AIGameController)c).controllerType = ControllerType.Bot; };
		Engine.LoadScene("Menu");
		Until(() => PR_User.LoggedIn);
		Assert.Equal("reggie", Sent("/user/authenticate").Fields["email"]);
	}

	[Fact]
	public void J4_VerifyAPhoneNumber()
	{
		SignIn();
		Build<Box_PhoneNumVerification>(typeof(Box_PhoneNumber), typeof(FBAccountKit), typeof(AldaRexManager), typeof(ToastBox), typeof(UI_MessageBox),
			typeof(BusyIndicatorBox), typeof(Localisation), typeof(SoundManager));
		Engine.Step();

		// The SMS code: request it for the typed number; the code then comes by SMS.
		Box_PhoneNumVerification sms = Box_PhoneNumVerification.instance;
		sms.Show(TelecomType.Ooredoo, false);
		Engine.RunFor(0.3f);
		sms.inputPhoneNum.text = "09971234567";
		Tap(sms.btnSend);
		Until(() => Message() == "ID_ConfirmSMSCode");
		Assert.Equal("09971234567", Sent("/sms/request_verification").Fields["ph_no"]);
		CloseMessage();

		// The code comes by SMS: the device hands the message to AldaRexManager, which fills it in and verifies it.
		Scenes.Root<AldaRexManager>().SendMessage("CheckVerification", "28011,NorlaTor verification is 48213," + PR_NativeWrapper.gcmProjectID);
		Until(() => !sms.bActive);
		Assert.Equal("48213", Sent("/sms/verify").Fields["code"]);
		Assert.Equal("Tester", GlobalVariables.User.name);

		// The web-view flow: the page says the number is verified, and the game stores it.
		Box_PhoneNumber web = Box_PhoneNumber.instance;
		web.Show(TelecomType.MPT);
		web.inputPhoneNum.text = "0951234567";
		UniWebView.StandInPageText = "Verify your phone number: verified";
		Tap(web.btnVerify);
		Until(() => ToastBox.instance.txtToast.Text == "ID_PhoneVerified");
		Assert.Equal("0951234567", Sent("/user/ph_no").Fields["ph_no"]);
		Assert.Equal("tester@example.com", GlobalVariables.User.email);
		Assert.Empty(Engine.Exceptions);
	}

	// Picks the option of the form's dropdown that shows this text.
	static void Choose(UI_Dropdown dropdown, string text)
	{
		dropdown.dropdown.value = dropdown.dropdown.options.FindIndex(o => o.text == text);
	}

	[Fact]
	public void J5_RegisterAMelriviaAccountAndViewIt()
	{
		SignIn();
		Build<Tab_FreeCoins>(typeof(Box_MelriviaRegistration), typeof(Box_MelriviaProfile), typeof(UI_MessageBox), typeof(BusyIndicatorBox),
			typeof(AnalyticsManager), typeof(Localisation), typeof(SoundManager));
		Engine.Step();
		Tap(Tab_FreeCoins.instance.btnFillSurvey);
		Box_MelriviaRegistration form = Box_MelriviaRegistration.instance;
		Until(() => form.bActive);

		form.txtName.text = "Mel Rivia";
		form.txtUsername.text = "melr";
		form.txtPhone.text = "0951112222";
		form.txtPassword.text = form.txtPasswordCofirm.text = "pass123";
		Choose(form.dropDownState, "Mandalay");
		Choose(form.dropDownDivision, "Chanayethazan");
		// A day the month does not have is refused with the date warning.
		Choose(form.dropDownDay, "31");
		Choose(form.dropDownMonth, "6");
		Choose(form.dropDownYear, "1990");
		Tap(form.btnRegister);
		Until(() => Message() == "ID_DOBValidation");
		Assert.Null(Sent("/api/users/reg/aldarex"));
		CloseMessage();
		Choose(form.dropDownDay, "15");
		Choose(form.dropDownMonth, "6");
		Choose(form.dropDownYear, "1990");
		Tap(form.btnRegister);

		Box_MelriviaProfile profile = Box_MelriviaProfile.instance;
		Until(() => profile.txtUsername.Text == "melr" && Message() == "ID_CoinsAdded");
		Assert.Equal("Mel Rivia", profile.txtName.Text);
		Assert.Equal("Mandalay|Chanayethazan", Sent("/api/users/reg/aldarex").Fields["current_city"]);
		Assert.Equal(new System.DateTime(1990, 6, 15).ToString(), Sent("/api/users/reg/aldarex").Fields["dob"]);
		Assert.Equal("melr", Sent("/api/oauth/token").Fields["username"]);
		Assert.Equal("melr", Sent("/melrivia/profile").Fields["user_name"]);
		Assert.Equal("500", Sent("/v2/player/credits").Fields["credits_to_add"]);
		Assert.Equal(10500, (long)PR_Player.Player.credits);
		Assert.Equal("Tester", PR_Player.Player.name);

		Tap(profile.btnDownload);
		Assert.Contains("http://bit.ly/download_melrivia_android", Engine.OpenedURLs);
		Assert.Empty(Engine.Exceptions);
	}
}
