/*
 * Sets up the Photon room for a dice game and moves the menu into the in-game HUD once the player
 * is inside it. The three public entry points fill the shared GlobalVariables.roomOptions and
 * roomData, then create, join or randomly join a room; a failed random join falls back to creating
 * a room with the same options. Creating and joining both end in onCreatedRoom, which reads the
 * bet type and minimum bet back from the room, starts the LoadGame coroutine and, for a lobby
 * owner, publishes the room name over chat. bLoadingGame keeps LoadGame from running twice at
 * once.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using AldaRex;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class RoomInfoManager : MonoBehaviour
{
    private static RoomInfoManager s_Instance = null;
    private int requiredCredits;
    /// <summary>
    /// True from the start of LoadGame until the HUD is prepared; a second start in that time exits
    /// at once.
    /// </summary>
    private bool bLoadingGame;

    /// <summary>
    /// Name of the room this client last created; it is sent to others in the join_room chat
    /// message.
    /// </summary>
    public string curRoomName = string.Empty;

    public static RoomInfoManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(RoomInfoManager)) as RoomInfoManager;
                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an RoomInfoManager object. \n You have to have exactly one RoomInfoManager in the scene.");
                }
            }
            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    protected void OnEnable()
    {
        AldaRex.Photon_Events.onCreatedRoom += onCreatedRoom;
        // Both events go to onCreatedRoom, so a created room and a joined room take the same
        // loading path. Photon raises joined after created for the room's creator, which is why
        // LoadGame guards against a second run.
        AldaRex.Photon_Events.onJoinedRoom += onCreatedRoom;
        AldaRex.Photon_Events.onFailedJoinRandomRoom += onFailedJoinRandomRoom;
    }

    protected void OnDisable()
    {
        AldaRex.Photon_Events.onCreatedRoom -= onCreatedRoom;
        AldaRex.Photon_Events.onJoinedRoom -= onCreatedRoom;
        AldaRex.Photon_Events.onFailedJoinRandomRoom -= onFailedJoinRandomRoom;
    }

    //============================= Public Function =================================

    public void JoinRoom(string roomName)
    {
        BusyIndicatorBox.instance.Show();
        GlobalVariables.gameType = GameType.SixAnimalsDice;
        // The menu box is destroyed before joining; the busy indicator stays up until LoadGame
        // hides it.
        MainMenuManager.instance.DestroyBox();
        PhotonRoomInfoManager.instance.InitialiseCardGameScripts();
        PhotonNetwork.JoinRoom(roomName);
    }

    public void CreatePrivateRoom(GameType gameType, string roomName, bool bGem, int minimumBet, string password)
    {
        BusyIndicatorBox.instance.Show();
        GlobalVariables.gameType = GameType.SixAnimalsDice;
        GlobalVariables.MinBetAmount = minimumBet;
        byte maxPlayer = 6;

        GlobalVariables.roomOptions.MaxPlayers = maxPlayer;
        GlobalVariables.roomOptions.IsOpen = true;
        GlobalVariables.roomOptions.IsVisible = true;
        GlobalVariables.roomOptions.PublishUserId = true;
        // These keys are the room properties listed in the lobby; the private room also lists
        // fb_id, winner_count and max_bank_money.
        GlobalVariables.roomOptions.CustomRoomPropertiesForLobby = new string[] { "fb_id", "locale", "version_code", "game_type", "environment", "slots", "game_started", "winner_count", "max_bank_money", "bank_money", "minimum_bet", "bet_type", "password" };
        // Cleared so keys from an earlier room setup do not carry into this room's properties.
        GlobalVariables.roomData.Clear();
        GlobalVariables.roomData[PhotonEnums.Room.FBID] = GlobalVariables.Player.fb_id;
        GlobalVariables.roomData[PhotonEnums.Room.MinimumBet] = minimumBet;
        GlobalVariables.roomData[PhotonEnums.Room.GameType] = GlobalVariables.gameType;
        GlobalVariables.roomData[PhotonEnums.Room.Password] = password;

        // bIsCoins is set here and set again in onCreatedRoom from the room's own bet type.
        if (bGem)
        {
            GlobalVariables.bIsCoins = false;
            GlobalVariables.roomData[PhotonEnums.Room.BetType] = "gems";
        }
        else
        {
            GlobalVariables.bIsCoins = true;
            GlobalVariables.roomData[PhotonEnums.Room.BetType] = "coins";
        }
        
        GlobalVariables.roomData[PhotonEnums.Room.Locale] = PR_Config.ServerLocale;

        if (GlobalVariables.controllerType == ControllerType.Bot)
        {
            // A bot controller supplies its own bundle code as the room's version code.
            GlobalVariables.roomData[PhotonEnums.Room.VersionCode] = AIGameController.instance.bundle_code;
        }
        else
        {
            GlobalVariables.roomData[PhotonEnums.Room.VersionCode] = PR_Config.instance.curBundleVersion;
        }
        
        GlobalVariables.roomData[PhotonEnums.Room.Environment] = "Private";

        GlobalVariables.roomOptions.CustomRoomProperties = GlobalVariables.roomData;

        curRoomName = roomName;
        PhotonRoomInfoManager.instance.InitialiseCardGameScripts();
        PhotonNetwork.CreateRoom(curRoomName, GlobalVariables.roomOptions, TypedLobby.Default);
    }

    public void JoinRandomRoom(EnvironmentType environmentType, bool bGem = false, int requiredCredits = 0)
    {
        BusyIndicatorBox.instance.Show();
        this.requiredCredits = requiredCredits;
        byte maxPlayer = 6;

        GlobalVariables.roomOptions.MaxPlayers = maxPlayer;
        GlobalVariables.roomOptions.IsOpen = true;
        GlobalVariables.roomOptions.IsVisible = true;
        GlobalVariables.roomOptions.PublishUserId = true;
        // roomData is also passed to JoinRandomRoom as the expected properties, so only rooms
        // whose listed properties match are joined.
        GlobalVariables.roomOptions.CustomRoomPropertiesForLobby = new string[] { "locale", "version_code", "game_type", "environment", "difficulty", "slots", "game_started", "bank_money", "minimum_bet", "bet_type", "password" };
        GlobalVariables.roomData.Clear();
        if (bGem) GlobalVariables.roomData[PhotonEnums.Room.BetType] = "gems";
        else GlobalVariables.roomData[PhotonEnums.Room.BetType] = "coins";
        GlobalVariables.roomData[PhotonEnums.Room.MinimumBet] = (int)GlobalVariables.MinBetAmount;
        // The game type is stored as a string here, while CreatePrivateRoom stores the enum value.
        GlobalVariables.roomData[PhotonEnums.Room.GameType] = GlobalVariables.gameType.ToString();
        GlobalVariables.roomData[PhotonEnums.Room.Locale] = PR_Config.ServerLocale;

        GlobalVariables.roomData[PhotonEnums.Room.VersionCode] = PR_Config.instance.curBundleVersion;

        GlobalVariables.roomData[PhotonEnums.Room.Environment] = environmentType.ToString();

        GlobalVariables.roomOptions.CustomRoomProperties = GlobalVariables.roomData;
        if (GlobalVariables.bLobbyRoomOwner)
        {
            string strGameName = GlobalVariables.gameType.ToString() + "_";
            // Integer Random.Range excludes its upper bound, so the suffix runs from 100 to 9998;
            // game type SixAnimalsDice gives a name like "SixAnimalsDice_4821".
            curRoomName = strGameName + Random.Range(100, 9999);
            PhotonNetwork.CreateRoom(curRoomName, GlobalVariables.roomOptions, TypedLobby.Default);
        }
        else
        {
            // maxPlayer, 6, is also the expected room size for the match.
            PhotonNetwork.JoinRandomRoom(GlobalVariables.roomData, maxPlayer);
        }
    }

    //============================= Private Function =================================

    void onFailedJoinRandomRoom(bool val)
    {
        Debug.Log("Joining random failed! Possible of no room exist and now creating a new room");
        string strGameName = GlobalVariables.gameType.ToString() + "_";
        // Reuses the roomOptions set by the last JoinRandomRoom, so the new room carries the
        // properties the search looked for.
        curRoomName = strGameName + Random.Range(100, 9999);
        PhotonNetwork.CreateRoom(curRoomName, GlobalVariables.roomOptions, TypedLobby.Default);
    }

    void onCreatedRoom(bool val)
    {
        if (PhotonNetwork.player != null)
        {
            // The slot_index player property is cleared on entering a room, so a slot from an
            // earlier room does not carry over.
            PhotonNetworkManager.instance.ClearPlayerProperties(PhotonNetwork.player, "slot_index");
        }

        string betType = PhotonUtility.GetRoomProperties<string>(PhotonEnums.Room.BetType);

        if (betType == "gems")
        {
            GlobalVariables.bIsCoins = false;
        }
        else
        {
            GlobalVariables.bIsCoins = true;
        }
        // Read from the room rather than from local settings, so a player who joined someone
        // else's room uses that room's bet.
        GlobalVariables.MinBetAmount = PhotonUtility.GetRoomProperties<int>(PhotonEnums.Room.MinimumBet);
        
        // Runs on both the created and the joined event; the guard in LoadGame lets only one copy
        // load.
        StartCoroutine(LoadGame());

        //Send the room name if room owner
        if (GlobalVariables.bLobbyRoomOwner)
        {
            // The flags are reset before publishing, so the second event for the same room sends
            // nothing.
            GlobalVariables.bLobbyRoomOwner = false;
            GlobalVariables.bPlayingWithFriends = false;

            Debug.Log("Sending room name : " + curRoomName);

            System.Collections.Generic.Dictionary<string, string> content = new System.Collections.Generic.Dictionary<string, string>();
            content["application"] = PR_Config.instance.appSKU;
            content["type"] = "join_room";
            content["room_name"] = curRoomName;
            content["locale"] = PR_Profile.Locale;
            content["fb_id"] = GlobalVariables.Player.fb_id;
            content["sender_player_id"] = GlobalVariables.Player.my_id;
            content["avaters_data"] = GlobalVariables.avaters_data.toJson();
            content["sender"] = GlobalVariables.Player.toJsonMinify();
            content["message"] = string.Format("Room is now ready and you can join now!", GlobalVariables.Player.name);
            content["created_at"] = System.DateTime.UtcNow.ToString();

            // A failed publish only shows a toast; loading the game continues.
            if (!PhotonChatUI.ChatManager.Instance.PublishMessage(content))
            {
                ToastBox.instance.Show("ID_CreatedRoomMessageFailedToSend", false);
            }
        }
    }

    IEnumerator LoadGame()
    {
        if (bLoadingGame == true)
        {
            yield break;
        }

        // Bet text is assigned each time a load actually starts, before the guard flag is set.
        PhotonRoomInfoManager.instance.AssignBetText();

        bLoadingGame = true;

        MainMenuManager.instance.DestroyBox();
        // For one second no menu box is on screen while the busy indicator stays up.
        yield return new WaitForSeconds(1);

        BusyIndicatorBox.instance.Hide();

        MainMenuManager.instance.CreateBox(MenuType.IngameHUDMenu);

        PhotonNetworkManager.instance.PrepareGame();
        
        // Cleared after PrepareGame so a later room entry can load again.
        bLoadingGame = false;
    }
}
