/*
 * Box shown while a player waits for the next round, with two actions. Inviting friends needs a
 * Facebook login. When logged in, it sends an app request limited to non-users, and onInviteResult
 * grants 50 credits per recipient through PR_PlayerBase.AddCredits; that call's callback hides the
 * busy indicator and reports the reward or a connection error. When not logged in, it starts a
 * Facebook login instead. Leaving sends moderators and admins to the pause box and asks everyone
 * else to confirm; confirm code 2 clears slot_index, leaves the room, fades and loads the menu.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using AldaRex;

public class Box_WaitingNextRound : HUDBox
{
	public static Box_WaitingNextRound instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(Box_WaitingNextRound)) as Box_WaitingNextRound;

				if (s_Instance == null)
				{
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
	}
	private static Box_WaitingNextRound s_Instance = null;

	void OnApplicationQuit()
	{
		s_Instance = null;
    }

    public override void Show()
    {
        base.Show();
        
        Debug.Log("Showing Waiting next round box");
    }

    public UI_Button btnInviteFriends;
    public UI_Button btnLeaveGame;

    bool bSharing = false;

    int iInviteCredits = 0;


    protected override void Started()
    {
        btnInviteFriends.AddEventListener(this.gameObject, "onInviteFriends", "onSelectionChanged");
        btnLeaveGame.AddEventListener(this.gameObject, "onLeaveGame", "onSelectionChanged");
    }

    void onInviteFriends()
    {
        if (FB.IsLoggedIn == true)
        {
            // Hidden again either in onInviteResult on cancel or error, or in
            // callbackUpdateCreditsFBInvite after the credit request.
            BusyIndicatorBox.instance.Show();

            string link = Config_Links.GetStoreLink();

            string photolink = Config_Links.Icon_Link;
            string caption = Localisation.instance.GetText("ID_Show");
            string name = Localisation.instance.GetText("ID_SharingMessage");

            string[] recipientsArray = {

            };

            string data = string.Empty;

            // Limits the request dialog to friends who do not yet use the app.
            List<object> filtersList = new List<object>() { "app_non_users" };

            FB.AppRequest(
                name,
                null,
                filtersList,
                null,
                0,
                data,
                string.Empty,
                onInviteResult
            );
        }
        else
        {
            // This branch sends no request; it only starts the login, and bSharing records that it
            // was started from here.
            AldaRex.AldaRex.LoginWithFacebook();

            bSharing = true;
        }
    }

    void onInviteResult(IAppRequestResult result)
    {
        if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
        {
            AnalyticsManager.instance.AddFacebookFriendsInvited();

            System.Collections.Generic.IEnumerable<string> itemsList = result.To;

            int count = itemsList.Count();

            // Worked example: a request sent to 3 friends gives 150 credits. The total is kept in
            // iInviteCredits so the reward message can show it.
            iInviteCredits = 50 * count;

            PR_PlayerBase.AddCredits((50 * count), "facebook_invite", "facebook_invite", callbackUpdateCreditsFBInvite);
        }
        else
        {
            // On cancel or error no credit request follows, so the busy indicator has to be hidden
            // here.
            BusyIndicatorBox.instance.Hide();
        }
    }

    int callbackUpdateCreditsFBInvite(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            UI_MessageBox.instance.Show(this.gameObject, Localisation.instance.GetText("ID_Congratulations"), string.Format(Localisation.instance.GetText("ID_Reward_ShareFacebook"), iInviteCredits),
                MessageBoxType.OK, -1, false);
        }
        else
        {
            UI_MessageBox.instance.Show(this.gameObject, "ID_Error", "ID_ConnectionError"
                , MessageBoxType.OK, 1, true);
        }

        return 0;
    }

    void onLeaveGame()
    {
        // Moderators and admins get the pause box instead of the disconnect confirm.
        if (GlobalVariables.Player.role == "moderator" || GlobalVariables.Player.role == "admin")
        {
            Box_Pause.instance.Show();
        }
        else
        {
            UI_MessageBox.instance.Show(this.gameObject, "ID_Warning", "ID_DisconnectConfirm", MessageBoxType.OK_CANCEL, 2);
        }
    }

    void onMessageBoxOKClicked(int returnedCode)
    {
        if (returnedCode == 2)
        {
            // Both null checks let the leave path run even when the player or room is already
            // gone.
            if (PhotonNetwork.player != null)
            {
                PhotonNetworkManager.instance.ClearPlayerProperties(PhotonNetwork.player, "slot_index");
            }

            if (PhotonNetwork.room != null)
            {
                PhotonNetwork.LeaveRoom(true);
            }
            FadeManager.instance.FadeIn();

            GlobalVariables.bShowAds = true;

            StartCoroutine(Box_Pause.instance.LoadMenu(1f));
        }
    }
}
