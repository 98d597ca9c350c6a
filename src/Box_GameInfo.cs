/*
 * Game-info screen for a room. Show fills fixed amount and ticket labels, and the play button sets
 * the global game type, environment and minimum bet. The next and previous buttons are wired to
 * the listener object rather than to this box.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AldaRex;

public class Box_GameInfo : HUDBox {
  public GameObject listener;

  public FontSelector txtRequiredAmount;
  public FontSelector txtTickets;
  public FontSelector txtTicketStatus;

  public UI_Button btnPlay;
  public UI_Button btnPlayWithTicket;
  public UI_Button btnNext;
  public UI_Button btnPrevious;

  private static Box_GameInfo s_Instance = null;

  public static Box_GameInfo instance {
    get {
      if (s_Instance == null) {
        s_Instance =
          FindObjectOfType(typeof(Box_GameInfo)) as Box_GameInfo;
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

  protected override void Started() {
    base.Started();
    btnPlay.AddEventListener(gameObject, "onPlay", "onSelectionChanged");
    btnPlayWithTicket.AddEventListener(gameObject, "onPlayWithTicket", "onSelectionChanged");
    // Place browsing is handled by listener, which must be assigned before Started runs.
    btnNext.AddEventListener(listener, "onNextPlace", "onSelectionChanged");
    btnPrevious.AddEventListener(listener, "onPreviousPlace", "onSelectionChanged");
  }

  #region Events Handle
  /// <summary>
  /// Returns to the more-rooms menu without calling the base back handler.
  /// </summary>
  protected override void onBack() {
    Hide();
    MainMenuManager.instance.CreateBox(MenuType.MoreRoomsMenu);
  }

  public override void Show() {
    base.Show();

    // The labels get fixed values each time the box opens.
    txtRequiredAmount.SetText("1000");
    txtTickets.SetText("1");
    txtTicketStatus.SetText("You have 0 tickets");
  }

  protected override void OnScriptEnable() {
    base.OnScriptEnable();
  }

  protected override void OnScriptDisable() {
    base.OnScriptDisable();
  }

  private void onPlay() {
    // Shows the busy indicator and sets the globals; nothing in this method hides the indicator.
    BusyIndicatorBox.instance.Show();

    GlobalVariables.gameType = GameType.SixAnimalsDice;
    GlobalVariables.environment = EnvironmentType.Yangon;

    GlobalVariables.MinBetAmount = 1000;
  }

  private void onPlayWithTicket() {

  }
  #endregion
}
