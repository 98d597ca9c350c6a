/*
 * Badge showing the unread notification count. It asks the server for the count when it starts and
 * whenever CheckNotifications is called, and it hides itself for logged-out users. On a valid
 * reply it stores the count in the static notificationsCount, updates the label and fires a
 * notifications-updated event.
 */
using UnityEngine;
using System;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_NotificationsCount : HUDBox {
  private static Box_NotificationsCount s_Instance = null;

  /// <summary>
  /// Shared across instances and kept between replies, so a failed parse leaves the previous value.
  /// </summary>
  public static int notificationsCount = 0;
  public FontSelector txtNotificationCount;

  public static Box_NotificationsCount instance {
    get {
      if (s_Instance == null) {
        s_Instance =
          FindObjectOfType(typeof(Box_NotificationsCount)) as Box_NotificationsCount;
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

  #region Events Handle
  protected override void Started() {
    base.Started();

    CheckNotifications();
  }

  public void CheckNotifications() {
    if (PR_User.LoggedIn) {
      PR_Notification.GetNotificationsCount(string.Empty, callbackCount);
    }
    else {
      Hide();
    }
  }
  #endregion

  #region Network Calls
  protected int callbackCount(WWW www) {
    BusyIndicatorBox.instance.Hide();
    if (string.IsNullOrEmpty(www.error)) {
      JObject json = new JObject();

      int code = -1;
      try {
        json = JObject.Parse(www.text);

        // Both counts and code must be present, and code must be 200, before anything is updated.
        if (json != null && json["counts"] != null && json["code"] != null) {
          code = PR_Utility.ParseInt(json, "code");
          if (code == 200) {
            notificationsCount = PR_Utility.ParseInt(json, "counts");
            txtNotificationCount.SetText(notificationsCount.ToString(), false, false);
            PR_Events.FireNotificationsUpdated(notificationsCount);
          }
        }
      }
      catch (Exception) {

      }

      // The badge is visible only for a positive count.
      if (notificationsCount > 0) {
        Show();
      }
      else {
        Hide();
      }
    }
    else {
      ToastBox.instance.Show(www.error);
    }
    return 0;
  }
  #endregion
}
