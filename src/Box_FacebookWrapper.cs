/*
 * Runs two Facebook actions and pays the player credits for each one that completes: sharing a
 * store link, and inviting friends who do not use the app. If Facebook is not logged in, an action
 * starts the login and sets a pending flag instead, and the registration event later replays the
 * pending action. A completed action passes through a chain of calls: the Facebook result handler
 * checks for cancellation and errors, AddCredits requests the reward, and the credit callback
 * shows either a congratulation or a connection error. Every branch that ends a chain hides the
 * busy indicator.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using Facebook.Unity;
using AldaRex;
      
public class Box_FacebookWrapper:HUDBox {
    /// <summary>
    /// Pending-action flags, set when an action had to start a login first; onUserRegistered clears
    /// them and replays the action.
    /// </summary>
    private bool bSharing = false;
    private bool bInviting = false;
    /// <summary>
    /// Number of recipients from the last successful invite, kept so the credit callback can show
    /// the same reward it requested.
    /// </summary>
    private int friendsInvited = 0;

    //------------------------------------------------------------------------//
    // Partial Function(s)
    //------------------------------------------------------------------------//
    #region Settings
	protected override void OnScriptEnable(){
        base.OnScriptEnable();
        // The handler is subscribed only while the box is enabled and removed again in
        // OnScriptDisable, so a disabled box does not replay pending actions.
        PR_Events.onUserRegistered += onUserRegistered;
	}
    protected override void OnScriptDisable()
    {
        base.OnScriptDisable();
        PR_Events.onUserRegistered -= onUserRegistered;
    }
    #endregion

    #region Listeners
    //------------------- Share on Facebook ----------------------------

    protected void onShareOnFacebook()
    {
        if (FB.IsLoggedIn)
        {
            BusyIndicatorBox.instance.Show();

            string _shareLink = Config_Links.GetStoreLink();
            string _photoLink = Config_Links.Icon_Link;
            string _captionText = Localisation.instance.GetText("ID_Show");
            string _sharingDesc = Localisation.instance.GetText("ID_SharingMessage");

            FB.ShareLink(new System.Uri(_shareLink), _captionText, _sharingDesc, new System.Uri(_photoLink), onShareResult);
        }
        else
        {
            AldaRex.AldaRex.LoginWithFacebook();
            bSharing = true;
        }
    }
    protected void onShareResult(IShareResult result)
    {
        // A reward is paid only when the share was neither cancelled nor returned an error;
        // otherwise the busy indicator opened by the share is closed.
        if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
        {
            AnalyticsManager.instance.AddShareOnFacebook();
            BusyIndicatorBox.instance.Show();
            // The share reward is a fixed 200 credits, the same number that is formatted into the
            // success message.
            PR_PlayerBase.AddCredits(200, "facebook_share", "facebook_share", callbackUpdateCreditsFBShare);
        }
        else
        {
            BusyIndicatorBox.instance.Hide();
        }
    }
    protected int callbackUpdateCreditsFBShare(WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            UI_MessageBox.instance.Show(gameObject, Localisation.instance.GetText("ID_Congratulations"),
                                         string.Format(Localisation.instance.GetText("ID_Reward_ShareFacebook"), 200),
                                         MessageBoxType.OK, -1);
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }

        return 0;
    }

    //------------------- Invite Friends ----------------------------

    protected void onInviteFriends()
    {
        if (FB.IsLoggedIn)
        {
            BusyIndicatorBox.instance.Show();

            string _shareLink = Config_Links.GetStoreLink();
            string _photoLink = Config_Links.Icon_Link;
            string _captionText = Localisation.instance.GetText("ID_Show");
            string _sharingDesc = Localisation.instance.GetText("ID_SharingMessage");
            string[] excludeIds = new string[] { };
            // The app_non_users filter limits the Facebook request dialog to friends who do not
            // use the app yet.
            List<object> _filter = new List<object>() { "app_non_users" };

            FB.AppRequest(_sharingDesc, null, _filter, null, 0, string.Empty, string.Empty, onInviteResult);
        }
        else
        {
            AldaRex.AldaRex.LoginWithFacebook();
            bInviting = true;
        }
    }

    protected void onInviteResult(IAppRequestResult result)
    {
        if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
        {
            AnalyticsManager.instance.AddFacebookFriendsInvited();
            BusyIndicatorBox.instance.Show();
            // Each recipient earns 30 credits, so 4 invited friends give 4 × 30 = 120 credits.
            friendsInvited = result.To.Count();
            PR_PlayerBase.AddCredits(friendsInvited * 30, "facebook_invite", "facebook_invite", callbackUpdateCreditsFBInvite);
        }
        else
        {
            BusyIndicatorBox.instance.Hide();
        }
    }

    protected int callbackUpdateCreditsFBInvite(WWW www)
    {
        BusyIndicatorBox.instance.Hide();
        if (string.IsNullOrEmpty(www.error))
        {
            UI_MessageBox.instance.Show(gameObject, Localisation.instance.GetText("ID_Congratulations"),
                                         string.Format(Localisation.instance.GetText("ID_Reward_ShareFacebook"), friendsInvited * 30),
                                         MessageBoxType.OK, -1);
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }
        return 0;
    }
    #endregion

    #region Events
    void onUserRegistered(bool val)
    {
        // Sharing is checked first, so if both flags were set only the share is replayed and
        // bInviting stays set for a later registration event.
        if (bSharing)
        {
            bSharing = false;
            onShareOnFacebook();
            
        }
        else if (bInviting)
        {
            bInviting = false;
            onInviteFriends();
            return;
        }
    }

    #endregion
}
