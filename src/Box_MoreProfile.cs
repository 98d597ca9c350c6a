/*
 * Acts as a menu tab whose buttons each open a different profile-related box after hiding this
 * menu. It also shows a notification badge with the pending count. The count is read from
 * Box_NotificationsCount on Show and updated through PR_Events while the script is enabled.
 * ShowTab maps each MoreProfileType to its box, with My Clan opening either the player's clan or
 * the clan-creation box.
 */
using AldaRex;
using UnityEngine;
using UnityEngine.UI;

public class Box_MoreProfile : BottomTabBox
{
    /// <summary>
    /// Cached singleton, found lazily by the getter and cleared on quit.
    /// </summary>
    static Box_MoreProfile s_Instance = null;
    public static Box_MoreProfile instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = (Box_MoreProfile)FindObjectOfType(typeof(Box_MoreProfile));
                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }

    private void OnApplicationQuit()
    {
        s_Instance = null;
    }

    public UI_Button btnNotes;
    public UI_Button btnMyThings;
    public UI_Button btnMyGifts;
    public UI_Button btnMyTransfers;
    public UI_Button btnMyClan;
    public UI_Button btnClans;
    public UI_Button btnReferrals;
    public UI_Button btnFriends;
    public UI_Button btnSearchPlayers;
    public UI_Button btnBlockedPlayers;
    public UI_Button btnLastEvents;

    /// <summary>
    /// Badge object, shown only while the count is above zero.
    /// </summary>
    public GameObject objNotification;
    public FontSelector txtNotificationCount;

    protected override void Started()
    {
        // Handlers are named by string, so each method name below must match its registration
        // here.
        btnNotes.AddEventListener(base.gameObject, "onNotes", "onSelectionChanged");
        btnMyThings.AddEventListener(base.gameObject, "onMyThings", "onSelectionChanged");
        btnMyGifts.AddEventListener(base.gameObject, "onMyGifts", "onSelectionChanged");
        btnMyTransfers.AddEventListener(base.gameObject, "onMyTransfers", "onSelectionChanged");
        btnMyClan.AddEventListener(base.gameObject, "onMyClan", "onSelectionChanged");
        btnClans.AddEventListener(base.gameObject, "onClans", "onSelectionChanged");
        btnReferrals.AddEventListener(base.gameObject, "onReferrals", "onSelectionChanged");
        btnFriends.AddEventListener(base.gameObject, "onFriends", "onSelectionChanged");
        btnSearchPlayers.AddEventListener(base.gameObject, "onSearchPlayers", "onSelectionChanged");
        btnBlockedPlayers.AddEventListener(base.gameObject, "onBlockedPlayers", "onSelectionChanged");
        btnLastEvents.AddEventListener(base.gameObject, "onLastEvents", "onSelectionChanged");
    }

    public override void Show()
    {
        base.Show();
        // Refreshes the badge from the stored count, since updates raised while the script was
        // disabled were not received.
        onNotificationsUpdated(Box_NotificationsCount.notificationsCount);
    }

    protected override void OnScriptEnable()
    {
        base.OnScriptEnable();

        // Subscribed only while enabled and removed in OnScriptDisable, so a disabled box ignores
        // updates and repeated enable cycles do not stack duplicate handlers.
        PR_Events.onNotificationsUpdated += this.onNotificationsUpdated;
    }

    protected override void OnScriptDisable()
    {
        base.OnScriptDisable();

        PR_Events.onNotificationsUpdated -= this.onNotificationsUpdated;
    }
    /// <summary>
    /// Visibility follows the passed value while the label reads
    /// Box_NotificationsCount.notificationsCount; e.g. val 3 shows the badge with that stored
    /// count, and zero or negative hides it.
    /// </summary>
    private void onNotificationsUpdated(int val)
    {
        objNotification.SetActive(false);
        if (val > 0)
        {
            objNotification.SetActive(true);
            txtNotificationCount.SetText(Box_NotificationsCount.notificationsCount.ToString(), false, false);
        }
        else
        {
            objNotification.SetActive(false);
        }
    }

    void onNotes()
    {
        ShowTab(MoreProfileType.Notes);
    }

    void onMyThings()
    {
        ShowTab(MoreProfileType.MyThings);
    }

    void onMyGifts()
    {
        ShowTab(MoreProfileType.MyGifts);
    }

    void onMyTransfers()
    {
        ShowTab(MoreProfileType.MyTransfers);
    }

    void onMyClan()
    {
        ShowTab(MoreProfileType.MyClan);
    }

    void onClans()
    {
        ShowTab(MoreProfileType.Clans);
    }

    void onReferrals()
    {
        ShowTab(MoreProfileType.Referrals);
    }

    void onFriends()
    {
        ShowTab(MoreProfileType.Friends);
    }

    void onSearchPlayers()
    {
        ShowTab(MoreProfileType.SearchPlayers);
    }

    void onBlockedPlayers()
    {
        ShowTab(MoreProfileType.BlockedPlayers);
    }

    void onLastEvents()
    {
        ShowTab(MoreProfileType.LastEvents);
    }

    /// <summary>
    /// Hides this menu first so the chosen box replaces it; a tab type with no case only hides the
    /// menu.
    /// </summary>
    public void ShowTab(MoreProfileType tabType)
    {
        instance.Hide();

        switch (tabType)
        {
            case MoreProfileType.Notes:
                Box_Notes.instance.Show();
                break;
            case MoreProfileType.MyThings:
                // The badge-choosing flag is cleared before My Things opens from this menu.
                GlobalVariables.bChoosingBadges = false;
                Box_MyThings.instance.Show();
                break;
            case MoreProfileType.MyGifts:
                Box_MyGifts.instance.Show();
                break;
            case MoreProfileType.MyTransfers:
                Box_MyTransfers.instance.Show();
                break;
            case MoreProfileType.MyClan:
                // A clan_id equal to string.Empty opens clan creation; any other value opens the
                // player's clan.
                if (GlobalVariables.Player.clan_id != string.Empty)
                {
                    Box_MyClan.instance.Show();
                }
                else
                {
                    Box_CreateClan.instance.Show();
                }
                break;
            case MoreProfileType.Clans:
                Box_ClanSearch.instance.Show();
                break;
            case MoreProfileType.Referrals:
                Box_Referrals.instance.Show();
                break;
            case MoreProfileType.Friends:
                Box_Social.instance.Show();
                break;
            case MoreProfileType.SearchPlayers:
                Box_SearchPlayers.instance.Show();
                break;
            case MoreProfileType.BlockedPlayers:
                Box_BlockedPlayers.instance.Show();
                break;
            case MoreProfileType.LastEvents:
                Box_GameEvents.instance.Show();
                break;
        }
    }
}
