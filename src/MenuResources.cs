/*
 * A static registry of prefabs loaded from the Resources folder under 2DToolkitResources paths.
 * Awake fills Icons with one prefab per IconType value, and LoadHUDs, LoadCustoms and LoadButtons
 * fill the named fields from their own subfolders. LoadObject and the Check methods share one
 * rule: a missing asset is reported with a print and left as null, so callers must handle null
 * fields. Because the fields are static, every instance shares them and each Awake reloads Icons.
 */
using UnityEngine;

public class MenuResources : MonoBehaviour {

    public static GameObject btnBack;
    public static GameObject GameLogo;
    public static GameObject ChallengeBox;
    public static GameObject HighscoreItem;
    public static GameObject LoadingBox;
    public static GameObject ReadyBox;
    public static GameObject BoostBox;
    public static GameObject SavemeBox;
    public static GameObject ShieldBox;
    public static GameObject CreditsBox;
    public static GameObject SettingsBox;
    public static GameObject MessageBox;
    public static GameObject GameOverBox;
    public static GameObject SummaryBox;
    public static GameObject PauseBox;
    public static GameObject ResumeBox;
    public static GameObject DailyRewardsBox;
    public static GameObject FBLoginBox;
    public static GameObject DailyRewardItem;
    public static GameObject RatingBox;

    public static GameObject Quad_TopLayer;
    public static GameObject PauseBoxMultiplayer;
    public static GameObject BriefingBox;
    public static GameObject MissionsBox;
    public static GameObject MoreGamesBox;
    public static GameObject MoreGameItem;
    public static GameObject GameTutorialBox;
    public static GameObject OptionsBox;
    public static GameObject FriendInfoBox;
    public static GameObject InGameTutorialBox;

    public static GameObject MainMenuBox;
    public static GameObject EnvironmentSelectionsBox;
    public static GameObject LevelSelectionsBox;
    public static GameObject MissionItemA;
    public static GameObject MissionItemB;
    public static GameObject MissionItemC;

    public static GameObject StoreBox;
    public static GameObject StoreItem;
    public static GameObject CoinStoreBox;
    public static GameObject CoinStoreItem;

    public static GameObject EarnFreeCoinsBox;
    public static GameObject EarnFreeCoinItem;

    public static GameObject EnvironmentUnlockBox;

    public static GameObject BoostItemA;
    public static GameObject BoostItemB;
    public static GameObject BoostItemC;

    public static GameObject UpgradeItemA;
    public static GameObject UpgradeItemB;
    public static GameObject UpgradeItemC;

    public static GameObject RobotItemA;
    public static GameObject RobotItemB;
    public static GameObject RobotItemC;

    /// <summary>
    /// Indexed by the integer value of IconType.
    /// </summary>
    public static GameObject[] Icons;
    public static GameObject[] SaleItems;

    public void Awake()
    {
        LoadIcons();
    }

    private void LoadHUDs()
    {
        string path = "2DToolkitResources/HUDs/";
        // Path and name are joined directly, so each path keeps its trailing slash; this one
        // resolves to 2DToolkitResources/HUDs/GameLogo.
        GameLogo = MenuResources.LoadObject(path, "GameLogo");
    }

    private void LoadIcons()
    {
        string path = "2DToolkitResources/Icons/";
        // The size of 83 fixes the range of IconType values loaded to 0 through 82.
        Icons = new GameObject[83];
        for (int i = 0; i < 83; i++)
        {
            // An integer with no named IconType member turns into its digits, so that slot looks
            // for a file named by the number.
            string name = ((IconType)i).ToString();
            Icons[i] = Resources.Load(path + name) as GameObject;
            // A missing icon leaves a null slot and only prints a message; loading carries on with
            // the next index.
            MenuResources.CheckObject(Icons[i], name);
        }
    }

    private void LoadCustoms()
    {
        string path = "2DToolkitResources/Customs/";

        // Each prefab is loaded from the Customs folder under the same name as its field, and a
        // missing one leaves that field null.
        MainMenuBox = MenuResources.LoadObject(path, "MainMenuBox");
        LoadingBox = MenuResources.LoadObject(path, "LoadingBox");
        PauseBox = MenuResources.LoadObject(path, "PauseBox");
        ResumeBox = MenuResources.LoadObject(path, "ResumeBox");
        CreditsBox = MenuResources.LoadObject(path, "CreditsBox");
        MoreGamesBox = MenuResources.LoadObject(path, "MoreGamesBox");
        MoreGameItem = MenuResources.LoadObject(path, "MoreGameItem");
        SummaryBox = MenuResources.LoadObject(path, "SummaryBox");
        MessageBox = MenuResources.LoadObject(path, "MessageBox");
        SettingsBox = MenuResources.LoadObject(path, "SettingsBox");

        ChallengeBox = MenuResources.LoadObject(path, "ChallengeBox");
        HighscoreItem = MenuResources.LoadObject(path, "HighscoreItem");

        EarnFreeCoinsBox = MenuResources.LoadObject(path, "EarnFreeCoinsBox");
        EarnFreeCoinItem = MenuResources.LoadObject(path, "EarnFreeCoinItem");
        
        BoostBox = MenuResources.LoadObject(path, "BoostBox");
        SavemeBox = MenuResources.LoadObject(path, "SavemeBox");
        ShieldBox = MenuResources.LoadObject(path, "ShieldBox");

        EnvironmentSelectionsBox = MenuResources.LoadObject(path, "EnvironmentSelectionsBox");
        MissionsBox = MenuResources.LoadObject(path, "MissionsBox");
        MissionItemA = MenuResources.LoadObject(path, "MissionItemA");
        MissionItemB = MenuResources.LoadObject(path, "MissionItemB");
        MissionItemC = MenuResources.LoadObject(path, "MissionItemC");

        StoreBox = MenuResources.LoadObject(path, "StoreBox");
        StoreItem = MenuResources.LoadObject(path, "StoreItem");

        CoinStoreBox = MenuResources.LoadObject(path, "CoinStoreBox");
        CoinStoreItem = MenuResources.LoadObject(path, "CoinStoreItem");

        BoostItemA = MenuResources.LoadObject(path, "BoostItemA");
        BoostItemB = MenuResources.LoadObject(path, "BoostItemB");
        BoostItemC = MenuResources.LoadObject(path, "BoostItemC");

        UpgradeItemA = MenuResources.LoadObject(path, "UpgradeItemA");
        UpgradeItemB = MenuResources.LoadObject(path, "UpgradeItemB");
        UpgradeItemC = MenuResources.LoadObject(path, "UpgradeItemC");

        RobotItemA = MenuResources.LoadObject(path, "RobotItemA");
        RobotItemB = MenuResources.LoadObject(path, "RobotItemB");
        RobotItemC = MenuResources.LoadObject(path, "RobotItemC");

        FBLoginBox = MenuResources.LoadObject(path, "FBLoginBox");
        EnvironmentUnlockBox = MenuResources.LoadObject(path, "EnvironmentUnlockBox");
    }

    private void LoadButtons()
    {
        string path = "2DToolkitResources/Buttons/";
        MenuResources.btnBack = MenuResources.LoadObject(path, "btnBack");
    }

    public static GameObject LoadObject(string path, string name)
    {
        // The as cast also gives null when the asset exists but is not a GameObject, so a wrong
        // asset type is reported as not loaded.
        GameObject obj = Resources.Load(path + name) as GameObject;
        // Unity's bool conversion treats a null or destroyed object as false.
        if (!obj)
        {
            print(name + " : Not Loaded");
            // Callers get null rather than an exception, so they must check the result before
            // using it.
            return null;
        }
        return obj;
    }
    /// <summary>
    /// Only logs; unlike LoadObject, it neither loads nor returns anything.
    /// </summary>
    public static void CheckObject(GameObject obj, string Name)
    {
        if (!obj)
        {
            print(Name + " : Not Loaded");
        }
    }

    /// <summary>
    /// The same null-or-destroyed check as CheckObject, for a texture.
    /// </summary>
    public static void CheckTexture(Texture obj, string Name)
    {
        if (!obj)
        {
            print(Name + " : Not Loaded");
        }
    }

    /// <summary>
    /// The same check, for a GUISkin.
    /// </summary>
    public static void CheckGUISkins(GUISkin obj, string Name)
    {
        if (!obj)
        {
            print(Name + " : Not Loaded");
        }
    }
}
