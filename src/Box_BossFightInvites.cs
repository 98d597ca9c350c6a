/*
 * Invite step before joining the boss fight. One button opens the clan chat; the other registers
 * participation in the fight stored in GlobalVariables.bossFight and opens game selection. Back
 * returns to the boss fight box only when lastMenu is BossFightMenu; otherwise it just hides.
 */
using UnityEngine;

public class Box_BossFightInvites : HUDBox
{
    public BossFight_FriendItem[] friendItems;
    public UI_Button btnInviteClanMembers;
    public UI_Button btnPlay;

    private static Box_BossFightInvites s_Instance = null;
    public static Box_BossFightInvites instance{
        get{
            if(s_Instance == null){
                s_Instance =  FindObjectOfType(typeof (Box_BossFightInvites)) as Box_BossFightInvites;
                if (s_Instance == null) Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
            }

            return s_Instance;
        }
    }

    void OnApplicationQuit(){
        s_Instance = null;
    }

    protected override void Started()
    {
        base.Started();
        btnInviteClanMembers.AddEventListener(gameObject, "onInviteClanMembers");
        btnPlay.AddEventListener(gameObject, "onPlay");
    }

    protected override void onBack()
    {
        Hide();
        // The boss fight box's Fight button sets lastMenu to BossFightMenu just before opening
        // this box.
        if(GlobalVariables.lastMenu == MenuType.BossFightMenu)
        {
            Box_BossFight.instance.Show();
        }
    }
    
    public override void Show()
    {
        base.Show();
    }

    // The clan members are reached in the clan's chat.
    void onInviteClanMembers()
    {
        Box_ClanChat.instance.Show();
    }

    // Takes part in the boss fight, which is played at a table of the room list.
    void onPlay()
    {
        Hide();
        // Reads GlobalVariables.bossFight, which the boss fight reply and the details box set, so
        // that value must be assigned before this runs.
        AldaRex.PR_BossFight.Participate(GlobalVariables.bossFight.my_id);
        MainMenuManager.instance.CreateBox(MenuType.GameSelectionMenu);
    }
}
