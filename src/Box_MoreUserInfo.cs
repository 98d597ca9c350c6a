/*
 * Shows a pop-up of actions for another user or player and carries them out through server calls.
 * Each Show overload turns its source (a Photon player, either kind of chat message, a player
 * record or raw ids) into a PR_User, and the player-record overload also keeps the PR_Player; the
 * buttons, wired in Started, read these two fields. Friend, block and report actions send requests
 * whose callbacks parse the reply, refresh user data and report the outcome in a message box. Hide
 * clears the held player and user, so the handlers read them before hiding the box.
 */
using UnityEngine;
using System.Collections;
using AldaRex;

public class Box_MoreUserInfo : HUDBox
{
    private static Box_MoreUserInfo s_Instance = null;
    /// <summary>
    /// Finds the scene's Box_MoreUserInfo on first use and caches it; if none is found it logs and
    /// returns null, and the lookup is tried again on the next access.
    /// </summary>
    public static  Box_MoreUserInfo instance
    {
        get
        {
            if( s_Instance == null ) 
            {
                s_Instance = FindObjectOfType(typeof(Box_MoreUserInfo)) as Box_MoreUserInfo;
                if ( s_Instance == null )
                {
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }
    /// <summary>
    /// Drops the cached instance when the application quits.
    /// </summary>
    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    public UI_Button btnViewProfile;
    public UI_Button btnTransferCredits;
    public UI_Button btnSendPM;
    public UI_Button btnAddToGroupChat;
    public UI_Button btnRemoveFromFriend;
    public UI_Button btnBlock;
    public UI_Button btnReport;

    string strPlayerID = string.Empty;
    /// <summary>
    /// Set only by Show(PR_Player); the profile, credit transfer and report actions use it in
    /// preference to user.
    /// </summary>
    PR_Player player;
    PR_User user;
    /// <summary>
    /// Set by Show(PR_User) from the friend check and decides whether the friend button removes or
    /// adds.
    /// </summary>
    bool bFriend;

    string player_id;

    protected override void Started()
    {
        // Handlers are bound by their method names as strings, so these names must match the
        // methods below.
        btnViewProfile.AddEventListener(gameObject, "onViewProfile", "onSelectionChanged");
        btnTransferCredits.AddEventListener(gameObject, "onTransferCredits", "onSelectionChanged");
        btnSendPM.AddEventListener(gameObject, "onSendPM", "onSelectionChanged");
        btnAddToGroupChat.AddEventListener(gameObject, "onAddToGroupChat", "onSelectionChanged");
        btnRemoveFromFriend.AddEventListener(gameObject, "onRemoveFromFriend", "onSelectionChanged");
        btnBlock.AddEventListener(gameObject, "onBlock", "onSelectionChanged");
        btnReport.AddEventListener(gameObject, "onReport", "onSelectionChanged");

        // These four start hidden; the Show overloads later toggle only the friend, group chat and
        // report buttons, so PM and block stay hidden.
        btnAddToGroupChat.gameObject.SetActive(false);
        btnReport.gameObject.SetActive(false);
        btnSendPM.gameObject.SetActive(false);
        btnBlock.gameObject.SetActive(false);
    }

    public void Show(PhotonPlayer photonPlayer, Vector3 position)
    {
        base.Show();
        // The Photon player becomes a PR_User and takes the user path, so this box gets the friend
        // button and no report button.
        Show(photonPlayer.toPRUser(), position);
    }

    public void Show(PR_ChatMessage prChatMessage,Vector3 position)
    {
        base.Show();
        // A chat message carries only ids: its player_id becomes the user's player_id and its
        // user_id becomes the user's my_id.
        PR_User user = new PR_User();
        user.player_id = prChatMessage.player_id;
        user.my_id = prChatMessage.user_id;
        Show(user, position);
    }

    public void Show(ChatMessage chatMessage, Vector3 position)
    {
        base.Show();
        PR_User user = new PR_User();
        user.player_id = chatMessage.sender_player_id;
        user.my_id = chatMessage.sender_user_id;
        Show(user, position);
    }

    public void Show(PR_Player player, Vector3 position)
    {
        base.Show();

        // The names cross over: the player's my_id is stored as the user's player_id and the
        // player's user_id as the user's my_id; onViewProfile maps them back the same way.
        PR_User user = new PR_User();
        user.player_id = player.my_id;
        user.my_id = player.user_id;
        this.user = user;
        this.player = player;
        // A player view hides the friend button and shows report instead; bFriend is left as it
        // was.
        btnRemoveFromFriend.gameObject.SetActive(false);
        btnAddToGroupChat.gameObject.SetActive(false);
        btnReport.gameObject.SetActive(true);
    }

    public void Show(string player_id, string user_id)
    {
        base.Show();

        PR_User user = new PR_User();
        user.player_id = player_id;
        user.my_id = user_id;
        // Same button layout as the player view, but built from raw ids and without setting
        // player.
        this.user = user;
        btnRemoveFromFriend.gameObject.SetActive(false);
        btnAddToGroupChat.gameObject.SetActive(false);
        btnReport.gameObject.SetActive(true);
    }

    public void Show(PR_User user, Vector3 position)
    {
        base.Show();
        this.user = user;
        // Friend status picks both the label and the bFriend flag that onRemoveFromFriend branches
        // on; for example, a friend gets the remove label and bFriend true.
        if (PR_User.IsFriend(user))
        {
            btnRemoveFromFriend.SetText("ID_RemoveFromFriend");
            bFriend = true;
        }
        else
        {
            btnRemoveFromFriend.SetText("ID_AddAsFriend");
            bFriend = false;
        }
        btnRemoveFromFriend.gameObject.SetActive(true);
        btnAddToGroupChat.gameObject.SetActive(false);
        btnReport.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clearing player and user means a later Show starts fresh and handlers must not use them
    /// after hiding.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        player = null;
        user = null;
    }

    /// <summary>
    /// A cancelled touch closes the box.
    /// </summary>
    protected override void OnCancelledOnScreen3D(TouchInfo3D touchInfo)
    {
        Hide();
    }

    void onViewProfile()
    {
        // A box shown for a user holds no player: the profile is asked for by the user's ids.
        if (player == null)
        {
            player = new PR_Player();
            player.my_id = user.player_id;
            player.user_id = user.my_id;
        }
        Box_OtherPlayerProfile.instance.Show(player);
        Hide();
    }

    void onTransferCredits()
    {
        if (player != null)
        {
            // A held player is passed by player.my_id with false; a user alone is passed by
            // user.my_id with true.
            Box_CreditsTransfer.instance.Show(player.my_id, false);
        }
        else if (user != null) 
        {
            Box_CreditsTransfer.instance.Show(user.my_id, true);
        
        }
        Hide();
    }

    void onSendPM()
    {
        Hide();
    }

    void onAddToGroupChat()
    {

    }

    void onRemoveFromFriend()
    {
        if (bFriend)
        {
            // user.my_id is read here, before Hide below clears user; the busy indicator shown
            // after Hide is closed by the add or remove callback.
            PR_Friend.RemoveFriend(user.my_id, callbackRemoveFriend);
        }
        else
        {
            PR_Friend.AddFriend(user.my_id, callbackAddFriend);

            // The push is sent only when the local player has a name, which is formatted into the
            // localised request text; it goes out alongside the friend request, not after its
            // reply.
            if (!string.IsNullOrEmpty(GlobalVariables.Player.name))
            {
                string msg = string.Format(Localisation.instance.GetText("ID_NewFriendRequestMessage"), GlobalVariables.Player.name);
                PR_PushNotification.SendPushToPlayer(user.my_id, msg, string.Empty, string.Empty, null);
            }
        }
        Hide();
        
        BusyIndicatorBox.instance.Show();
    }

    void onBlock()
    {
        // Unlike the other actions, the box stays open until the reply arrives;
        // callbackBlockFriend hides it on success.
        PR_User.BlockUser(user.my_id, callbackBlockFriend);
    }

    void onReport()
    {
        if (player != null)
        {
            // Reporting needs a held player, so a box opened without a player record does nothing
            // here; the reason text is fixed.
            PR_Player.ReportPlayer(player.my_id, "He's cheating the game!", callbackReport);
            Hide();
            BusyIndicatorBox.instance.Show();
        }
    }

    /// <summary>
    /// Every callback follows one pattern: with no transport error the reply is parsed for a
    /// status, 200 means success and any other status shows the raw reply text, while a transport
    /// error shows the localised connection error. The return value is always 0.
    /// </summary>
    int callbackBlockFriend(WWW www)
    {

        if( string.IsNullOrEmpty( www.error ))
        {
            int status = -1;
            Hashtable res = PR_Resource.LoadData(www.text, out status);

            if (status == 200)
            {
                Hide();
                PR_User.RefreshUserData();
                UI_MessageBox.instance.Show(gameObject, "Successful", "You've successfully blocked your friend.", MessageBoxType.OK, -1, false);
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }
        
        return 0;
    }

    int callbackAddFriend(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int status = -1;
            Hashtable res = PR_Resource.LoadData(www.text, out status);

            if (status == 200)
            {
                Hide();
                PR_User.RefreshUserData();
                UI_MessageBox.instance.Show(gameObject, "Successful", "Friend request sent!", MessageBoxType.OK, -1, false);
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }
        
        return 0;
    }

    int callbackRemoveFriend(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if (string.IsNullOrEmpty(www.error))
        {
            int status = -1;
            Hashtable res = PR_Resource.LoadData(www.text, out status);

            if (status == 200)
            {
                UI_MessageBox.instance.Show(gameObject, "Successful", "Friend removed!", MessageBoxType.OK, -1, false);
                PR_User.RefreshUserData();
                Hide();
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }
        return 0;
    }

    int callbackReport(WWW www)
    {
        BusyIndicatorBox.instance.Hide();

        if ( string.IsNullOrEmpty( www.error ) )
        {
            int status = -1;
            Hashtable res = PR_Resource.LoadData(www.text, out status);

            if ( status == 200 )
            {
                Hide();
                PR_User.RefreshUserData();
                // This success message uses localisation ids, unlike the literal texts of the
                // other callbacks.
                UI_MessageBox.instance.Show(gameObject, "ID_Successful", "ID_PlayerReported", MessageBoxType.OK, -1, false);
            }
            else
            {
                UI_MessageBox.instance.Show(gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
            }
        }
        else
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, 1, true);
        }
        return 0;
    }
}
