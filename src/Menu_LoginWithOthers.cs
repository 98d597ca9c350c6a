/*
 * Logs in with a username and password typed by the player. onLogin checks that both fields are
 * non-empty before calling PR_User.Authenticate. callBackAuthenticate then either clears the
 * fields and switches to the main menu, or shows a message chosen from the HTTP status. Back
 * returns to the login menu.
 */
using AldaRex;
using System.Net;
using UnityEngine;
using UnityEngine.UI;

public class Menu_LoginWithOthers : Menu
{
    #region PUBLIC_VARIABLES

    public InputField inputUsername;
    public InputField inputPassword;
    public UI_Button btnLogin;

    #endregion PUBLIC_VARIABLES

    #region UNITY_CALLBACKS

    protected override void Started()
    {
        base.Started();

        // Listeners...
        btnLogin.AddEventListener(gameObject, "onLogin", "onSelectionChanged");
    }

    #endregion UNITY_CALLBACKS

    #region PUBLIC_METHODS

    public override void SetupMenu()
    {
        base.SetupMenu();
    }

    #endregion PUBLIC_METHODS

    #region BUTTON_CALLBACKS

    protected override void onBack()
    {
        DestroyMenu();
        MainMenuManager.instance.CreateBox(MenuType.LoginMenu);
    }

    void onBelverexConnectLogin()
    {
    }

    void onLogin()
    {
        // The username is checked before the password, so when both are empty only the username
        // warning shows.
        if (string.IsNullOrEmpty(inputUsername.text))
        {
            UI_MessageBox.instance.Show(null, "ID_Warning", "ID_UsernameValidation", MessageBoxType.OK, 0, true);
            return;
        }

        if (string.IsNullOrEmpty(inputPassword.text))
        {
            UI_MessageBox.instance.Show(null, "ID_Warning", "ID_PasswordValidation", MessageBoxType.OK, 0, true);
            return;
        }

        // The callback hides this indicator first, whatever status comes back.
        BusyIndicatorBox.instance.ShowWithoutBackground();
        PR_User.Authenticate(inputUsername.text, inputPassword.text, callBackAuthenticate);
    }

    void onRegister()
    {
        DestroyMenu();
        MainMenuManager.instance.CreateBox(MenuType.RegisterMenu);
    }

    #endregion BUTTON_CALLBACKS

    #region BOX_CALLBACKS

    //
    // Method         : callBackAuthenticate
    // Description    : This method will be called when login fails or succeeds which is needed by the PR_Framework.
    //
    int callBackAuthenticate(int statusCode)
    {
        BusyIndicatorBox.instance.Hide();

        if (statusCode == 200)
        {
            // Success...

            // Clearing the input...
            inputUsername.text = string.Empty;
            // The fields are cleared before the menu is destroyed, so the typed values do not stay
            // in the inputs.
            inputPassword.text = string.Empty;

            // Destroying the menu...
            DestroyMenu();

            // Loading another menu...
            MainMenuManager.instance.CreateBox(MenuType.MainMenu);
        }
        else
        {
            // Problem...
            switch ((HttpStatusCode)statusCode)
            {
                // Only these three codes have messages; any other non-200 code shows nothing and
                // the menu stays open.
                case HttpStatusCode.Unauthorized: // 401
                    UI_MessageBox.instance.Show(null, "ID_Error", "ID_Message_NotAuthorised", MessageBoxType.OK, 0, true);
                    break;

                case HttpStatusCode.NoContent: // 204
                    UI_MessageBox.instance.Show(null, "ID_Error", "ID_Message_UserDoesntExist", MessageBoxType.OK, 0, true);
                    break;

                case HttpStatusCode.Forbidden: // 403
                    UI_MessageBox.instance.Show(null, "ID_Error", "ID_Message_UsernameWrong", MessageBoxType.OK, 0, true);
                    break;
            }
        }

        return 0;
    }

    #endregion BOX_CALLBACKS
}
