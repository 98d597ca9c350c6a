/*
 * Shows the logged-in user's name, email and main credits from PR_User.User, the nickname from
 * PlayerProfile and the game credits from GlobalVariables.Player. Logout first asks for
 * confirmation in a message box.
 */
using UnityEngine;

public class ProfileMenu : Menu {
	public FontSelector txtName;
	public FontSelector txtNickname;
	public FontSelector txtEmail;
	public FontSelector txtMainCredits;
	public FontSelector txtGameCredits;
	public UI_Button btnLogout;

	// Use this for initialization
	protected override void Started () {
		base.Started ();
		// The handler is bound by name, so "onLogout" must match the private method below.
		btnLogout.AddEventListener(gameObject, "onLogout", "onSelectionChanged");
	}

	public override void SetupMenu() {
		base.SetupMenu();
		txtName.Text = AldaRex.PR_User.User.name;
		txtNickname.Text = PlayerProfile.Nickname;
		txtEmail.Text = AldaRex.PR_User.User.email;
		txtMainCredits.Text = AldaRex.PR_User.User.credits.ToString();
		txtGameCredits.Text = GlobalVariables.Player.credits.ToString();
	}

	protected override void onBack () {
		MainMenuManager.instance.CreateBox (MenuType.MainMenu);
	}

	private void onLogout() {
		// The code 1 given here is returned to onMessageBoxOKClicked, which acts only on that
		// value.
		UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_LogoutConfirm", MessageBoxType.OK_CANCEL, 1, true);
	}

	private void onMessageBoxOKClicked(int returnedCode) {
        if (returnedCode == 1) {
            // The login menu opens right after Logout is called, without waiting for any result.
            AldaRex.PR_User.Logout(null);
			MainMenuManager.instance.CreateBox(MenuType.LoginMenu);
		}
	}
}
