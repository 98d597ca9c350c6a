/*
 * Asks for a room password before joining a password-protected room. The box holds either a Photon
 * RoomInfo or a PR_PlayerRoomInfo, and each Show clears the other so onSubmit knows which to read.
 * On submit the stored password is compared with the typed text; a match shows the busy indicator,
 * joins the room by name and hides the box, while a mismatch shows a warning and keeps it open.
 */
using UnityEngine;
using AldaRex;
using UnityEngine.UI;

public class Box_Password : HUDBox
{
    private static Box_Password s_Instance = null;

    /// <summary>
    /// Looked up in the scene on first use and cached; null and logged when absent.
    /// </summary>
    public static Box_Password instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(Box_Password)) as Box_Password;
                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
                }
            }
            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    public InputField inputPassword;
    public UI_Button btnSubmit;

    RoomInfo roomInfo;
    PR_PlayerRoomInfo playerRoomInfo;

    protected override void Started()
    {
        btnSubmit.AddEventListener(gameObject, "onSubmit", "onSelectionChanged");
    }

    protected override void OnScriptEnable()
    {
    }

    protected override void OnScriptDisable()
    {
    }


    public void Show(RoomInfo roomInfo)
    {
        playerRoomInfo = null;
        this.roomInfo = roomInfo;
        base.Show();
    }

    public void Show(PR_PlayerRoomInfo playerRoomInfo)
    {
        roomInfo = null;
        this.playerRoomInfo = playerRoomInfo;
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
        // Clearing the field keeps a typed password from showing the next time the box opens.
        inputPassword.text = string.Empty;
    }

    void onSubmit()
    {
        // The password comes from the room properties for a RoomInfo, or is parsed out of the
        // room_info text for a player room; the cast below expects a string.
        object pass = roomInfo != null ? PhotonUtility.GetRoomProperties(roomInfo, PhotonEnums.Room.Password) : PR_Utility.ParseString(playerRoomInfo.room_info, PhotonEnums.Room.Password, false);
        if ((string)pass != inputPassword.text)
        {
            UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_PasswordWrong", MessageBoxType.OK, 0, true);
        }
        else
        {
            BusyIndicatorBox.instance.Show();
            if (roomInfo != null)
            {
                RoomInfoManager.instance.JoinRoom(roomInfo.Name);
            }
            else
            {
                RoomInfoManager.instance.JoinRoom(PR_Utility.ParseString(playerRoomInfo.room_info, "name",false));
            }

            Hide();
        }
    }
}
