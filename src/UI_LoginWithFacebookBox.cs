/*
 * Prompt box offering Facebook login. Pressing the login button only hides the box.
 * OnFacebookLoggedIn, when invoked, hides both the busy indicator and the box.
 */
using AldaRex;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UI_LoginWithFacebookBox : HUDBox
{
	public static UI_LoginWithFacebookBox instance
	{
		get
		{

			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(UI_LoginWithFacebookBox)) as UI_LoginWithFacebookBox;

				if (s_Instance == null)
				{
					Debug.Log("Could not locate an UI_LoginWithFacebookBox object. \n You have to have exactly one UI_LoginWithFacebookBox in the scene.");
				}
			}
			return s_Instance;
		}
	}
	private static UI_LoginWithFacebookBox s_Instance = null;

	void OnApplicationQuit()
	{
		s_Instance = null;
    }

    public UI_Button btnLogin;

    protected override void Started()
    {
        base.Started();

        btnLogin.AddEventListener(this.gameObject, "onFacebookLogin", "onSelectionChanged");
    }

    void onFacebookLogin()
    {
        Hide();
    }

    void OnFacebookLoggedIn(bool val)
    {
        BusyIndicatorBox.instance.Hide();

        Hide();
    }

    /// <summary>
    /// Back only defers to the base box.
    /// </summary>
    protected override void onBack()
    {
        base.onBack();
    }
}
