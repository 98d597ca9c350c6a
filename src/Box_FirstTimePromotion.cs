/*
 * Offers a gem promotion that depends on how many purchases the player has made, read from
 * bought_count in the player's custom data. Show picks the message, and buying sets the matching
 * promotion flag before opening the gem store.
 */
using AldaRex;
using UnityEngine;
using UnityEngine.UI;

public class Box_FirstTimePromotion : HUDBox {
  public FontSelector txtDescription;
  public UI_Button btnBuy;

  private int boughtCount;

  private static Box_FirstTimePromotion s_Instance = null;

  public static Box_FirstTimePromotion instance {
    get {
      if (s_Instance == null) {
        s_Instance =
          FindObjectOfType(typeof(Box_FirstTimePromotion)) as Box_FirstTimePromotion;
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

    btnBuy.AddEventListener(gameObject, "onBuy", "onSelectionChanged");
  }

  public override void Show() {
    base.Show();

    boughtCount = PR_Utility.ParseInt(GlobalVariables.Player.custom_data, "bought_count");
    // A count of 0 gives the double-gems text and 1 gives the 50 percent text; any other count
    // leaves the text unchanged.
    if (boughtCount == 0) {
      txtDescription.SetText("ID_DoubleGemsPromotoion", true);
    }
    else if (boughtCount == 1) {
      txtDescription.SetText("ID_50PercentGemsPromotoion", true);
    }
  }

  #region Event Handle
  private void onBuy() {
    // The flag follows the boughtCount read in Show. With any other count no flag is set, but the
    // store still opens.
    if (boughtCount == 0) {
      GlobalVariables.usingFirstTimePromotion = true;
    }
    else if (boughtCount == 1) {
      GlobalVariables.usingSecondTimePromotion = true;
    }
    Box_BottomBar.instance.GoToStore(ShopItemType.Gems);
    Hide();
  }
  #endregion
}
