/*
 * Runs the paid upgrade flow behind one button. It needs at least 1500 credits and checks the
 * internet connection. It then opens the payment providers box for a 1500 purchase if the user is
 * logged in, or the login box if not.
 */
using AldaRex;
using UnityEngine;

public class Box_ActivateCode : HUDBox
{
    static Box_ActivateCode s_Instance = null;
    public static Box_ActivateCode instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(Box_ActivateCode)) as Box_ActivateCode;
                if (s_Instance == null) {
                    Debug.Log("Could not locate an Box_ActivateCode object. \n You have to have exactly one Box_ActivateCode in the scene.");
                }
            }
            return s_Instance;
        }
    }

    void OnApplicationQuit() {
        s_Instance = null;
    }

    public UI_Button btnActivate;

	protected override void Started()
	{
		base.Started ();
		// The handler is looked up by name, so renaming onActivate breaks the button.
		btnActivate.AddEventListener (gameObject, "onActivate", "onSelectionChanged");
	}

	void onActivate()
	{
        if (PR_Player.Player.credits >= 1500)
        {
            Hide();
            // The busy indicator stays up until the callback hides it on the error and logged-out
            // paths. On the payment path it is left showing.
            BusyIndicatorBox.instance.Show();
            PR_Resource.CheckInternetConnection(callbackInternetConnection);
        }
		else
		{
			// Return code 2 makes onMessageBoxOKClicked open the store; the connection-error box
			// uses code 1, which that method ignores.
			UI_MessageBox.instance.Show (gameObject, "ID_Warning", "ID_NotEnoughPoints", MessageBoxType.OK, 2);
		}
	}

	int callbackInternetConnection(WWW www)
	{
		if(www.error!= null)
		{
			BusyIndicatorBox.instance.Hide ();
			UI_MessageBox.instance.Show (gameObject, "ID_Warning", "ID_NoInternetConnection", MessageBoxType.OK, 1);
		}
		else
        {
            if(PR_User.LoggedIn)
            {
                Box_PaymentProviders.instance.Show("UID001", PR_Config.instance.ChatPublicID, "fullversion_upgrade", 1500, PR_Config.instance.GetCallbackURL("fullversion_upgrade", "my_play", "non_consumable", 1500));
            }
            else
            {
                BusyIndicatorBox.instance.Hide ();
                Box_FBLogin.instance.Show();
            }
        }
		return 0;
	}

	void onMessageBoxOKClicked(int returnedCode)
	{
		if (returnedCode == 2)
		{
			Box_BottomBar.instance.GoToStore (ShopItemType.None);
		}
	}
}
