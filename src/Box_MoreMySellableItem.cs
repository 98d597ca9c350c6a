/*
 * Action menu for one owned sellable item used as a badge. Show must be called with the item and a
 * listener first, because every button handler reads both. Use sets the badge URL on the Photon
 * player, the profile view and the stored key-value field. Remove deletes the item on the server
 * and messages the listener, and replace opens the item list in badge-choosing mode.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_MoreMySellableItem : HUDBox
{
  public UI_Button btnUse;
  public UI_Button btnRemove;
  public UI_Button btnReplace;

  private PR_MySellableItem mySellableItem;
  private GameObject listener;

  private static Box_MoreMySellableItem s_Instance = null;

  public static Box_MoreMySellableItem instance {
    get {
      if (s_Instance == null) {
        s_Instance =
          FindObjectOfType(typeof(Box_MoreMySellableItem)) as Box_MoreMySellableItem;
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
    btnUse.AddEventListener(gameObject, "onUse", "onSelectionChanged");
    btnRemove.AddEventListener(gameObject, "onRemove", "onSelectionChanged");
    btnReplace.AddEventListener(gameObject, "onReplace", "onSelectionChanged");
  }

  public void Show(GameObject listener, PR_MySellableItem mySellableItem) {
    base.Show();

    this.mySellableItem = mySellableItem;
    this.listener = listener;
  }

  #region Event Handles
  private void onUse() {
    Hide();
    // The badge URL is the item's icon_url_300 image entry. It goes to the Photon player
    // properties, the local profile and the saved player field.
    string badgeurl = PR_Utility.ParseString(mySellableItem.images, "icon_url_300");
    PhotonUtility.SetPlayerProperties(PhotonNetwork.player, PhotonEnums.Player.BadgeURL, badgeurl);
    Box_MyProfileExtended.instance.UpdateBadge(badgeurl);
    AldaRex.PR_PlayerBase.UpdateKeyValueField("badge_url", badgeurl);
  }

  private void onRemove() {
    Hide();

    BusyIndicatorBox.instance.ShowWithoutBackground();
    // callbackDelete hides the busy indicator only on failure; on success it only messages the
    // listener.
    PR_MySellableItem.DeleteItem(mySellableItem.sellable_item_id, callbackDelete);
  }

  private void onReplace() {
    Hide();
    // These globals put Box_MyThings into badge choosing for this item's slot index.
    GlobalVariables.bChoosingBadges = true;
    GlobalVariables.mySellableItemIndex = mySellableItem.index;
    Box_MyThings.instance.Show();
  }
  #endregion

  #region Network Calls
  protected int callbackDelete(WWW www) {
    if (string.IsNullOrEmpty(www.error)) {
      int rt = -1;
      JObject json = PR_Resource.LoadJData(www.text, out rt);
      if (rt == 200) {
        // Notifies the object passed to Show, by message name.
        listener.SendMessage("OnSellableItemDeleted");
      }
      else {
        BusyIndicatorBox.instance.Hide();
        PR_Events.FirePlayerRefreshFailedEvent(true);
      }
    }
    else {
      BusyIndicatorBox.instance.Hide();
    }

    return 0;
  }
  #endregion
}
