/*
 * Collects the ways to earn free currency: rating the game, a native share of the store link,
 * Facebook sharing and invites, and rewarded video. Started wires the buttons and hides the video
 * button for one network country code. Show fills the Facebook texts with fixed amounts. If a
 * Facebook action is tapped while logged out, the box starts a login and remembers the action in a
 * flag; onUserRegistered, subscribed only while the script is enabled, replays it.
 */
using UnityEngine.UI;
using UnityEngine;
using AldaRex;

public class Box_EarnFreeCoins : HUDBox {
    private static Box_EarnFreeCoins s_Instance=null;
    public static Box_EarnFreeCoins instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_EarnFreeCoins)) as Box_EarnFreeCoins;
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

    public UI_Button btnRateGame;
    public UI_Button btnShareOnMessenger;
    public UI_Button btnShareOnFacebook;
    public UI_Button btnInviteFriends;
    public UI_Button btnWatchVideo;
    public FontSelector txtShareOnFacebook;
    public FontSelector txtInviteFriends;

    /// <summary>
    /// Pending-action flags, set when a Facebook tap had to start a login first; onUserRegistered
    /// clears them and retries the action.
    /// </summary>
    private bool bSharing = false;
    private bool bInviting = false;
    private int friendsInvited;

    protected override void Started()
    {
        btnRateGame.AddEventListener(this.gameObject, "onRateGame", "onSelectionChanged");
        btnShareOnMessenger.AddEventListener(this.gameObject, "onShareOnMessenger", "onSelectionChanged");
        btnShareOnFacebook.AddEventListener(this.gameObject, "onShareOnFacebook", "onSelectionChanged");
        btnInviteFriends.AddEventListener(this.gameObject, "onInviteFriends", "onSelectionChanged");
        btnWatchVideo.AddEventListener(this.gameObject, "onWatchVideo", "onSelectionChanged");
        // The video button is hidden when the network country ISO code is "mm".
        string network = PR_NativeWrapper.NetworkCountryISO;
        if (network == "mm") {
            btnWatchVideo.gameObject.SetActive(false);
        }
    }
    public override void Show()
    {
        base.Show();
        // The localised templates get fixed amounts: 50000 for sharing and 5000 for invites.
        string fbShareText = string.Format(Localisation.instance.GetText("ID_Free_FBShare"), 50000);
        string fbInviteText = string.Format(Localisation.instance.GetText("ID_Free_FBInvite"), 5000);
        txtShareOnFacebook.SetText(fbShareText);
        txtInviteFriends.SetText(fbInviteText);
    }

    protected override void OnScriptEnable()
    {
        base.OnScriptEnable();
        // Paired with the removal in OnScriptDisable, so the handler runs only while enabled and
        // is not added twice.
        PR_Events.onUserRegistered += onUserRegistered;
    }

    protected override void OnScriptDisable()
    {
        base.OnScriptDisable();
        PR_Events.onUserRegistered -= onUserRegistered;
    }
    void onRateGame()
    {
        Application.OpenURL(Config_Links.GetStoreLink());
    }
    void onShareOnMessenger()
    {
        // The texts come in one fixed language regardless of the current one. The share uses
        // shareText as subject and the store link as body.
        string shareText = Localisation.instance.GetText("ID_SharingMessage", ELanguage.Myanmar_Zawgyi);
        string title = Localisation.instance.GetText("ID_Show", ELanguage.Myanmar_Zawgyi);
        string appstoreLink = Config_Links.GetStoreLink();
        new NativeShare().SetSubject(shareText).SetText(appstoreLink).Share();
    }
    void onShareOnFacebook()
    {
        if (Facebook.Unity.FB.IsLoggedIn) {
            FacebookManager.instance.ShareOnFacebook("ID_Show", "ID_SharingMessage");
        } else {
            // The flag is set after the login call; onUserRegistered reads it to repeat this
            // share.
            AldaRex.AldaRex.LoginWithFacebook();
            bSharing = true;
        }

    }
    void onInviteFriends()
    {
        if (Facebook.Unity.FB.IsLoggedIn) {
            FacebookManager.instance.InviteFriends("ID_Show", "ID_SharingMessage");
        } else {
            AldaRex.AldaRex.LoginWithFacebook();
            bInviting = true;
        }

    }
    void onUserRegistered(bool val)
    {
        // Sharing is checked first and returns, so if both flags are set the invite waits for the
        // next registration event. The retry calls the tap handler again, so a user who is still
        // logged out starts another login.
        if (bSharing) {
            bSharing = false;
            onShareOnFacebook();
            return;
        }
        if (bInviting) {
            bInviting = false;
            onInviteFriends();
        }
    }
    void onFillSurvey()
    {
        GlobalVariables.lastMenu = MenuType.DashboardMenu;
        Box_Dashboard.instance.Hide();
        if (MelriviaUserProfile.Username != string.Empty && MelriviaUserProfile.Password != string.Empty)
            Box_MelriviaProfile.instance.Show();
        else
            Box_MelriviaRegistration.instance.Show();
    }
    void onWatchVideo()
    {
        FacebookManager.instance.WatchRewardedAds();
    }

    /// <summary>
    /// Back only hides the box.
    /// </summary>
    protected override void onBack()
    {
        this.Hide();
    }
}
