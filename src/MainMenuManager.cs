/*
 * The top-level menu controller for the main scene, built on MenuManager. Awake sets runtime
 * options and starts the native wrapper. Started hides boxes, runs the base setup and, when the
 * user is already authorised, calls CreateMenu one second later. CreateMenu opens the main or
 * login menu and clears leftover table objects. GetActiveObject maps each MenuType to the Menu
 * assigned to its field, and CheckPermissions asks for Android permissions in a fixed order.
 */
using UnityEngine;
using DG.Tweening;
using AldaRex;

public class MainMenuManager : MenuManager
{
    private static MainMenuManager s_Instance = null;

    /// <summary>
    /// The instance is found lazily with FindObjectOfType and cached until quit; if the scene has
    /// none, a message is logged and null is returned.
    /// </summary>
    public static MainMenuManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(MainMenuManager)) as MainMenuManager;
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

    public Menu objMainMenu;
    public Menu objPrivateRoomsMenu;
    public Menu objSocialRoomsMenu;
    public Menu objMenuBank;
    public Menu objMenuGameSelections;
    public Menu objLoginMenu;
    public Menu objLoginWithOthersMenu;
    public Menu objRegisterMenu;
    public Menu objPlayWithFriendsMenu;
    public Menu objTournamentMenu;
    public Menu objLeaderboardsMenu;
    public Menu objAuctionsMenu;
    public Menu objAuctionDetailsMenu;
    public Menu objIngameHUDMenu;
    public Menu objAvatersMenu;
    public Menu objAvaterDetailsMenu;
    public Menu objMyProfileMenu;

    #region Startup

    void Awake()
    {
        // Keeps the game running when the app loses focus and caps the frame rate at 60.
        Application.runInBackground = true;
        Application.targetFrameRate = 60;
        PR_NativeWrapper.Initialise("skm_world2", "SKM World 2");
    }

    protected override void Started()
    {
        DeactivateBoxes();

        Initialise();
        if(GlobalVariables.bAuthorised)
            Invoke("CreateMenu", 1);
    }
    private void CheckPermissions() 
    {
        AndroidPermissions.StatusResponse state = (AndroidPermissions.StatusResponse)PR_NativeWrapper.GetPermissionStatus("android.permission.READ_PHONE_STATE"); 
        // CALL_PHONE is checked only after READ_PHONE_STATE is granted. A request is sent only
        // when the status says one may be asked for, and any other status is only logged.
        if(state != AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED){
            Debug.Log("Requesting a new permission request since it's not granted yet : READ_PHONE_STATE");
            if (state == AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_CAN_REQUEST)
                PR_NativeWrapper.RequestPermission("android.permission.READ_PHONE_STATE");
        }else{
            Debug.Log("READ_PHONE_STATE permission already granted!");

            state = (AndroidPermissions.StatusResponse)PR_NativeWrapper.GetPermissionStatus("android.permission.CALL_PHONE"); 
            if(state != AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED){
                Debug.Log("Requesting a new permission request since it's not granted yet : CALL_PHONE");
                if (state == AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_CAN_REQUEST)
                    PR_NativeWrapper.RequestPermission("android.permission.CALL_PHONE");
            }else{
                Debug.Log("CALL_PHONE permission already granted!");
            }
        }

        // Billing is checked whatever the phone permissions returned, but it is skipped entirely
        // when the network country code is "mm".
        state = (AndroidPermissions.StatusResponse)PR_NativeWrapper.GetPermissionStatus("com.android.vending.BILLING"); 
        string strCode = PR_NativeWrapper.NetworkCountryISO;
        if(strCode != "mm"){
            if(state != AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_GRANTED){
                Debug.Log("Requesting a new permission request since it's not granted yet : BILLING");
                if (state == AndroidPermissions.StatusResponse.PERMISSION_RESPONSE_CAN_REQUEST)
                    PR_NativeWrapper.RequestPermission("com.android.vending.BILLING");
            }else{
                Debug.Log("BILLING permission already granted!");
            }
        }
    }

    private void CreateMenu()
    {
        if (PR_User.LoggedIn)
            CreateBox(MenuType.MainMenu);
        else
            CreateBox(MenuType.LoginMenu);

        // Each call also hides both waiting boxes and removes the card game scripts and the local
        // avatar's chips, whichever menu opened.
        Box_WaitingNextRound.instance.Hide();
        Box_WaitingPlayers.instance.Hide();

        PhotonRoomInfoManager.instance.RemoveCardGameScripts();
        ChipsManager.instance.RemoveChips(AvaterManager.instance.GetMyAvaterPosition(), -1, true);
        Debug.Log("Calling Create Menu");
    }

    #endregion

    #region EventHandlers
    protected override void OnScriptEnable()
    {
        // Subscribes on enable and unsubscribes in onScriptDisable; the two must stay paired, or a
        // disabled instance keeps receiving the event.
        PR_Events.onUserAuthorised += onUserAuthorised;
    }

    protected override void onScriptDisable()
    {
        PR_Events.onUserAuthorised -= onUserAuthorised;
    }

    /// <summary>
    /// The handler is empty, so authorisation events change nothing here.
    /// </summary>
    private void onUserAuthorised(bool authorised)
    {
    }
    #endregion

    private void CreateMainMenu()
    {

    }

    protected override Menu GetActiveObject(MenuType type)
    {
        Menu activeObject = null;
        // Any MenuType without a case here returns null.
        switch (type)
        {
            case MenuType.MainMenu:
                activeObject = objMainMenu;
                break;
            case MenuType.BankMenu:
                activeObject = objMenuBank;
                break;
            case MenuType.PrivateRoomsMenu:
                activeObject = objPrivateRoomsMenu;
                break;
            case MenuType.GameSelectionMenu:
                activeObject = objMenuGameSelections;
                break;
            case MenuType.TournamentMenu:
                activeObject = objTournamentMenu;
                break;
            case MenuType.LeaderboardMenu:
                activeObject = objLeaderboardsMenu;
                break;
            case MenuType.LoginMenu:
                activeObject = objLoginMenu;
                break;
            case MenuType.LoginWithOthersMenu:
                activeObject = objLoginWithOthersMenu;
                break;
            case MenuType.RegisterMenu:
                activeObject = objRegisterMenu;
                break;
            case MenuType.PlayWithFriendsMenu:
                activeObject = objPlayWithFriendsMenu;
                break;
            case MenuType.IngameHUDMenu:
                activeObject = objIngameHUDMenu;
                break;
            case MenuType.AuctionsMenu:
                activeObject = objAuctionsMenu;
                break;
            case MenuType.AuctionDetailsMenu:
                activeObject = objAuctionDetailsMenu;
                break;
            case MenuType.SocialRoomsMenu:
                activeObject = objSocialRoomsMenu;
                break;
            case MenuType.AvatersMenu:
                activeObject = objAvatersMenu;
                break;
            case MenuType.AvaterDetailsMenu:
                activeObject = objAvaterDetailsMenu;
                break;
            case MenuType.MyProfileMenu:
                activeObject = objMyProfileMenu;
                break;
        }

        return activeObject;
    }
}
