/*
 * In-game pause menu. Show fills the room, version, build and bet labels, shows the close-room
 * button only to admins and moderators, and picks the quit wording from the player's active state
 * and the number of active players. Quitting either leaves at once through the LoadMenu coroutine
 * or toggles GlobalVariables.bQuitOnNextRound so the player leaves after the round. LoadMenu tears
 * the game down in a fixed order before returning to the main menu.
 */
using UnityEngine;
using System.Collections;
using AldaRex;

public class Box_Pause : HUDBox {
  public FontSelector txtRoomTitle;
  public FontSelector txtVersion;
  public FontSelector txtBuildCode;
  public FontSelector txtCredits;
  public FontSelector txtQuit;

  public GameObject objCoins;
  public GameObject objGems;

  public UI_Button btnQuitGame;
  public UI_Button btnCloseRoom;

  private static Box_Pause s_Instance = null;

  public static Box_Pause instance {
    get {
      if (s_Instance == null) {
        s_Instance =
          FindObjectOfType(typeof(Box_Pause)) as Box_Pause;
        if (s_Instance == null)
          Debug.Log("Could not locate an MenuManager object. \n" +
            "You have to have exactly one MenuManager in the scene.");
      }
      return s_Instance;
    }
  }

  void OnApplicationQuit() {
    s_Instance = null;
  }

  // Use this for initialization
  protected override void Started() {
    btnQuitGame.AddEventListener(gameObject, "onQuitGame", "onSelectionChanged");
    btnCloseRoom.AddEventListener(gameObject, "onCloseRoom", "onSelectionChanged");
  }

  public override void Show() {
    base.Show();

    // Any role other than admin or moderator hides the close-room button.
    if (GlobalVariables.Player.role != "admin"
      && GlobalVariables.Player.role != "moderator") {
      btnCloseRoom.gameObject.SetActive(false);
    }
    else {
      btnCloseRoom.gameObject.SetActive(true);
    }

    if (PhotonNetwork.room != null) {
      txtRoomTitle.SetText(PhotonNetwork.room.Name);
    }
    // Exactly one of the coin and gem indicators stays on, chosen by bIsCoins.
    objCoins.SetActive(false);
    objGems.SetActive(false);
    if (GlobalVariables.bIsCoins) {
      objCoins.SetActive(true);
    }
    else {
      objGems.SetActive(true);
    }
    txtVersion.SetText("Version : " + AldaRex.PR_NativeWrapper.GetCurAppVersion(), false, ELanguage.English);
    txtBuildCode.SetText("Build Code : " + PR_Config.instance.curBundleVersion, false, ELanguage.English, false);
    txtCredits.SetText(MyUtility.toShortCurrency(GlobalVariables.MinBetAmount, true), true);

    // Quit label rules: outside a room or when inactive, quit now; with a pending leave, offer to
    // cancel it; with more than one active player, leave on the next round; otherwise quit now.
    bool bActive = PhotonUtility.GetPlayerProperties<bool>(PhotonNetwork.player, PhotonEnums.Player.Active);
    if (PhotonNetwork.room != null) {
      if (!bActive) {
        txtQuit.SetText("ID_QuitGame", true);
      }
      else {
        if (GlobalVariables.bQuitOnNextRound) {
          txtQuit.SetText("ID_CancelLeaveOnNextRound", true);
        }
        else if (PhotonNetworkManager.instance != null
          && PhotonNetworkManager.instance.GetNumActivePlayers(null) > 1) {
          txtQuit.SetText("ID_LeaveOnNextRound", true);
        }
        else {
          txtQuit.SetText("ID_QuitGame", true);
        }
      }
    }
    else {
      txtQuit.SetText("ID_QuitGame", true);
    }
  }

  #region Event Handle
  void onQuitGame() {
    if (PhotonNetwork.room != null) {
      bool bActive = PhotonUtility.GetPlayerProperties<bool>(PhotonNetwork.player, PhotonEnums.Player.Active);
      // Mirrors the labels from Show. A pending leave is cancelled, and an inactive player or one
      // with at most one active player quits now. Otherwise the leave is deferred to the next
      // round.
      if (GlobalVariables.bQuitOnNextRound) {
        Hide();
        GlobalVariables.bQuitOnNextRound = false;
      }
      else if (!bActive || PhotonNetworkManager.instance == null
        || PhotonNetworkManager.instance.GetNumActivePlayers(null) <= 1) {
        Hide();
        GlobalVariables.bQuitOnNextRound = false;
        StartCoroutine(LoadMenu());
      }
      else {
        Hide();
        GlobalVariables.bQuitOnNextRound = true;
        ToastBox.instance.Show("ID_WillLeaveGameOnNextRound");
      }
    }
    else {
      Hide();
      StartCoroutine(LoadMenu());
    }
  }

  private void onCloseRoom() {
    PhotonNetworkManager.instance.CloseRoomAndKickPlayers();
  }

  /// <summary>
  /// Tears down the game and returns to the main menu over two waits: delay seconds first, default
  /// 1, then 0.6 seconds before avatars are removed and the room is left.
  /// </summary>
  public IEnumerator LoadMenu(float delay = 1.0f) {
    Debug.Log("Loading Menu");

    yield return new WaitForSeconds(delay);
    Box_RoundRestart.instance.Hide();
    MainMenuManager.instance.DestroyBox();

    BusyIndicatorBox.instance.Show();

    Box_WaitingPlayers.instance.Hide();
    Box_WaitingNextRound.instance.Hide();
    Box_MyAvater.instance.Hide();

    // Chips at the local avatar's position are removed before player properties are reset.
    ChipsManager.instance.RemoveChips(AvaterManager.instance.GetMyAvaterPosition(), -1, true);

    if (PhotonNetworkManager.instance != null) {
      PhotonNetworkManager.instance.ResetPlayerProperties(PhotonNetwork.player);
    }

    // Refunds any temporary credits or gems left from the game, tagged with the current game type.
    if (GlobalVariables.Player.temporary_credits > 0
      || GlobalVariables.Player.temporary_gems > 0) {
      AldaRex.PR_Player.RefundTemporaryCredits("refund_temporary_credits", GlobalVariables.gameType.ToString());
    }

    yield return new WaitForSeconds(0.6f);

    Debug.Log("Removing avaters");
    // Avatars are destroyed and card-game scripts removed before leaving the room.
    AvaterManager.instance.GetAllAvatersLeft();
    AvaterManager.instance.DestroyAllAvaters();
    PhotonRoomInfoManager.instance.RemoveCardGameScripts();

    if (PhotonNetwork.room != null) {
      PhotonNetwork.LeaveRoom(true);
    }
    Box_IngameChat.instance.ClearHistory();
    // Clears the in-game flag before the main menu box is created and the busy indicator shown
    // earlier is hidden.
    GlobalVariables.bInGame = false;

    MainMenuManager.instance.CreateBox(MenuType.MainMenu);
    BusyIndicatorBox.instance.Hide();
  }
  #endregion
}
