/*
 * Dashboard box with navigation buttons, a logout flow and a link to the profile box. Each tab
 * handler calls ShowTab with one fixed tab type. Logout asks for confirmation under return code 2
 * and sends the logout request when that code comes back. When the reply arrives, the local
 * profile data is cleared whatever the server answered.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Box_Dashboard : HUDBox
{
    private static Box_Dashboard s_Instance = null;
    /// <summary>
    /// Cached after the first FindObjectOfType call; if none is found it logs and returns null.
    /// </summary>
    public static Box_Dashboard instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_Dashboard)) as Box_Dashboard;

                if (s_Instance == null)
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }
            return s_Instance;
        }

    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    public FontSelector txtTitle;

    public UI_Button btnMyThings;
    public UI_Button btnMyClan;
    public UI_Button btnClans;
    public UI_Button btnLeaderboards;
    public UI_Button btnReferrals;
    public UI_Button btnFriends;
    public UI_Button btnSearchPlayers;
    public UI_Button btnScratchCards;
    public UI_Button btnLastEvents;

    private Tab curTab;

    DashboarTabType curTabType = DashboarTabType.None;

    protected override void Started()
    {
    }

    public override void Show()
    {
        base.Show();
    }

    /// <summary>
    /// Each handler passes one fixed tab type; onScratchCards and onLastEvents both pass News.
    /// </summary>
    void onMyOwnedThings()
    {
        ShowTab(DashboarTabType.FreeCoins);
    }

    void onMyClan()
    {
        ShowTab(DashboarTabType.Referrals);
    }

    void onClans()
    {
        ShowTab(DashboarTabType.PublicChat);
    }

    void onLeaderboards()
    {
        ShowTab(DashboarTabType.Clans);
    }

    void onReferrals()
    {
        ShowTab(DashboarTabType.Promotions);
    }

    void onGames()
    {
        ShowTab(DashboarTabType.Timelines);
    }

    void onFriends()
    {
        ShowTab(DashboarTabType.Socials);
    }

    void onSearch()
    {
        ShowTab(DashboarTabType.Games);
    }

    void onScratchCards()
    {
        ShowTab(DashboarTabType.News);
    }

    void onLastEvents()
    {
        ShowTab(DashboarTabType.News);
    }

    public void ShowTab(DashboarTabType tabType)
    {
    }

    void onLogout()
    {
        // Code 2 identifies this confirmation when the message box reports OK back through
        // onMessageBoxOKClicked.
        UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_LogoutMessage", MessageBoxType.OK_CANCEL, 2);
    }

    void onMessageBoxOKClicked(int returnedCode)
    {
        // Codes from other message boxes are ignored here.
        if (returnedCode == 2)
        {
            BusyIndicatorBox.instance.Show();
            AldaRex.PR_User.Logout(callbackLogout);
        }
    }

    void onMore()
    {
        Box_MoreProfile.instance.Show();
    }

    int callbackLogout(WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            int code = -1;
            Hashtable result = AldaRex.PR_Resource.LoadData(www.text, out code);
            // On success the profile box and the clan creation box close along with this one, and
            // the login menu is created.
            if (code == 200)
            {
                Box_MoreProfile.instance.Hide();
                Box_CreateClan.instance.Hide();
                Hide();
                MainMenuManager.instance.CreateBox(MenuType.LoginMenu);
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1);
        }

        // These steps run after every reply, errors included, so the local session is cleared even
        // when the server logout fails.
        Debug.Log("Logged out from local aldarex social sdk");
        AldaRex.PR_Profile.User = string.Empty;
        AldaRex.PR_Profile.Player = string.Empty;
        PlayerProfile.ClearSavedData();
        return 0;
    }
}
