/*
 * Announces the new dealer for two seconds after the dealer changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Box_NewDealer : HUDBox {
  public Text txtNewDealer;

  private static Box_NewDealer s_Instance = null;

  public static Box_NewDealer instance {
    get {
      if (s_Instance == null) {
        s_Instance =
          FindObjectOfType(typeof(Box_NewDealer)) as Box_NewDealer;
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

  #region Event Handle
  public void Show(PhotonPlayer newDealer) {
    base.Show();
    // Compares user IDs so the local player gets its own wording.
    if (newDealer.UserId == PhotonNetwork.player.UserId) {
      txtNewDealer.text = "You're now a new dealer";
    }
    else {
      txtNewDealer.text = string.Format("{0} is the new dealer! GoodLuck!", newDealer.name);
    }

    // Hides itself after two seconds; each call to Show queues another pending Hide.
    Invoke("Hide", 2.0f);
  }
  #endregion
}
