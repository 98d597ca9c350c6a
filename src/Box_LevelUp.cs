/*
 * Level-up popup that plays the level-up sound each time it is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using AldaRex;

public class Box_LevelUp : HUDBox {
  public Image imgIcon;
  public FontSelector txtDesc;

  private static Box_LevelUp s_Instance = null;

  public static Box_LevelUp instance {
    get {
      if (s_Instance == null) {
        s_Instance =
          FindObjectOfType(typeof(Box_LevelUp)) as Box_LevelUp;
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
  public override void Show() {
    base.Show();

    // Played at the world origin with volume 1.
    SoundManager.instance.PlaySFX(SFXType.SFX_LevelUp, Vector3.zero, 1.0f);
  }
  #endregion
}
