/*
 * Sells the full-version upgrade for 1500 credits. If the player is not logged in, a click starts
 * a Facebook login. Otherwise the click either deducts the credits through AddCredits or warns
 * that there are not enough points, and pressing OK on that warning opens the shop. A response
 * code of 200 from the credit request marks the unlock as activated in the player profile.
 * callbackInternetConnection sends a working connection on to the shop, or to the Facebook login
 * box when the player is not logged in.
 */
using UnityEngine;
using System.Collections;
using AldaRex;
using Newtonsoft.Json.Linq;

public class Box_FullVersion : HUDBox
{
    private static Box_FullVersion s_Instance = null;

    public UI_Button btnBuy;
    

    //------------------------------------------------------------------------//
    // Partial Function(s)
    //------------------------------------------------------------------------//
    #region Settings
    public static Box_FullVersion instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_FullVersion)) as Box_FullVersion;
                if (s_Instance == null)
                {
                    UnityEngine.Debug.Log("Could not locate an Box_FullVersion object. \n You have to have exactly one Box_FullVersion in the scene.");
                }
            }
            return s_Instance;
        }
    }
    void OnApplicationQuit()
    {
        s_Instance = null;
    }
    protected override void Started()
    {
        base.Started();
        btnBuy.AddEventListener(gameObject, "onBuy", "onSelectionChanged");
    }
    #endregion

    #region Event Handling
    void onBuy()
    {
        if (!PR_User.LoggedIn)
        {
            AldaRex.AldaRex.LoginWithFacebook();
        }
        else
        {
            // Exactly 1500 credits is enough: a player with 1500 pays and ends with 0, while a
            // player with 1499 gets the warning.
            if (PR_Player.Player.credits >= 1500)
            {
                Hide();
                BusyIndicatorBox.instance.Show();
                // The price is sent as a negative credit change; the box hides before the request,
                // and the busy indicator stays up until callBackUpdateCredits runs.
                PR_PlayerBase.AddCredits(-1500, "fullversion_upgrade", PR_Config.instance.ChatPublicID, callBackUpdateCredits);
            }
            else
            {
                // Code 2 is the value that onMessageBoxOKClicked checks before it opens the shop.
                UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_NotEnoughPoints",
                                             MessageBoxType.OK, 2, true);
            }
        }
    }

    int callbackInternetConnection(WWW www)
    {
        if (www.error != null)
        {
            BusyIndicatorBox.instance.Hide();
            UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_NoInternetConnection",
                                         MessageBoxType.OK, 1, true);
        }
        else
        {
            if (PR_User.LoggedIn)
            {
                PR_Config.bBuyingGameCode = false;
                Box_Shop.instance.Show();
            }
            else
            {
                BusyIndicatorBox.instance.Hide();
                // Records this box as the last menu before the login box is shown.
                GlobalVariables.lastMenu = MenuType.Box_FullVersion;
                Box_FBLogin.instance.Show();
            }
        }
        return 0;
    }

    protected int callBackUpdateCredits(WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            int responseCode = -1;
            Hashtable collection = PR_Resource.LoadData(www.text, out responseCode);
            // A transport success that carries any other response code shows the raw response text
            // as the error.
            if (responseCode == 200)
            {
                PlayerProfile.UnlockCodeActivated = true;
                UI_MessageBox.instance.Show(gameObject, "ID_Successful", "ID_UpgradedMessage", MessageBoxType.OK, 0, true);

            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;
    }
    #endregion

    #region Events
    private void onMessageBoxOKClicked(int returnedCode)
    {
        if (returnedCode == 2)
        {
            Box_Shop.instance.Show();
        }
    }
    #endregion
}
