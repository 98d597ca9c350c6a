/*
 * Details box for one leaderboard that shows its banner, title and description; going back returns
 * to the leaderboard menu.
 */
using UnityEngine;
using AldaRex;

public class Box_LeaderboardInfo : HUDBox {
  public Sprite defaultBanner;
  public UI_Image imgBanner;
  public FontSelector txtTitle;
  public FontSelector txtDetails;

  private static Box_LeaderboardInfo s_Instance = null;

  public static Box_LeaderboardInfo instance {
    get {
      if (s_Instance == null) {
        s_Instance =
          FindObjectOfType(typeof(Box_LeaderboardInfo)) as Box_LeaderboardInfo;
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
  protected override void onBack() {
    Hide();
    MainMenuManager.instance.CreateBox(MenuType.LeaderboardMenu);
  }

  public void Show(PR_Leaderboard leaderboard) {
    base.Show();

    // Sets the default sprite before starting the load from the banner_url_300 image entry, so the
    // banner starts with the default sprite.
    imgBanner.AssignDefault(defaultBanner);
    imgBanner.LoadImage(PR_Utility.ParseString(leaderboard.images, "banner_url_300"));
    // Title and description come from the leaderboard's localised fields.
    txtTitle.SetText(leaderboard.localised_title, true);
    txtDetails.SetText(leaderboard.localised_description, true);
  }
  #endregion
}
