/*
 * Provides typed static access to locally saved player settings and stats. Each property hands a
 * fixed key string to a typed get or set helper from BaseProfile, chosen by the value's type
 * (bool, float, int or string), and keeps no copy of the value. ClearSavedData wipes Unity's
 * PlayerPrefs and writes a few defaults back.
 */
using System;

using UnityEngine;

public class PlayerProfile : BaseProfile
{
  /// <summary>
  /// Each string is the storage key for its property. Renaming one makes the property read a
  /// different key from the one earlier values were saved under.
  /// </summary>
  static string prefHideAds = "HideAds";
  static string prefHighscores = "Highscores";

  //multiple player highscores
  public static string prefWeeklyScores = "weekly_score";
  public static string prefGlobalScores = "alltime_score";

  static string prefWeeklyDistance = "WeeklyDistance";
  static string prefDailyDistance = "DailyDistance";
  static string prefAllTimeDistance = "AllTimeDistance";

  static string prefLanguage = "Language";
  static string prefLastEnvType = "LastEnvType";
  static string prefLastLevel = "LastLevel";

  static string prefServer = "Server";
  static string prefLocale = "Locale";

  static string prefUnlockCodeActivated = "UnlockCodeActivated";
  static string prefLifeStartTime = "LifeStartTime";
  public  static string prefNickname = "Nickname";
  
  public static string prefMuteMusic = "MuteMusic";
  public static string prefMuteSFX = "MuteSFX";
  
  public static string prefVolumeSFX = "VolumeSFX";
  public static string prefVolumeMusic = "VolumeMusic";

  public static string prefFBAutoPost = "FBAutoPost";

  public static string prefFirstTimeBonus = "FirstTimeBonus";
  public static string prefLastLoginTime = "LastLoginTime";

  public static string prefNeedSync = "NeedSync";

  public static string prefGoldChestPoint = "GoldChestPoint";

  public PlayerProfile() : base()
  {
  }

  /// <summary>
  /// Every get and set goes straight to the helper, so a read always reflects the last write under
  /// that key.
  /// </summary>
  public static bool HideAds
  {
    get { return GetBoolValue(prefHideAds); }
    set { SetBoolValue(prefHideAds, value); }
  }

  /// <summary>
  /// Getter only, so this class never writes the Highscores key.
  /// </summary>
  public static float HighScores
  {
    get { return GetFloatValue(prefHighscores); }
  }

  public static string Language
  {
    get { return GetStringValue(prefLanguage); }
    set { SetStringValue(prefLanguage, value); }
  }

   public static string Server
  {
    get { return GetStringValue(prefServer); }
    set { SetStringValue(prefServer, value); }
  }

   public static string Locale
  {
    get { return GetStringValue(prefLocale); }
    set { SetStringValue(prefLocale, value); }
  }

  /// <summary>
  /// Stored as text; ClearSavedData fills it with the current UTC time.
  /// </summary>
  public static string LifeStartTime
  {
    get { return GetStringValue(prefLifeStartTime); }
    set { SetStringValue(prefLifeStartTime, value); }
  }

  public static string Nickname
  {
    get { return GetStringValue(prefNickname); }
    set { SetStringValue(prefNickname, value); }
  }

  public static bool UnlockCodeActivated
  {
    get { return GetBoolValue(prefUnlockCodeActivated); }
    set { SetBoolValue(prefUnlockCodeActivated, value); }
  }

  public static bool NeedSync
  {
    get { return GetBoolValue(prefNeedSync); }
    set { SetBoolValue(prefNeedSync, value); }
  }

  public static bool MuteMusic
  {
    get { return GetBoolValue(prefMuteMusic); }
    set { SetBoolValue(prefMuteMusic, value); }
  }

  public static bool MuteSFX
  {
    get { return GetBoolValue(prefMuteSFX); }
    set { SetBoolValue(prefMuteSFX, value); }
  }

  public static float VolumeSFX
  {
    get { return GetFloatValue(prefVolumeSFX); }
    set { SetFloatValue(prefVolumeSFX, value); }
  }

  public static float VolumeMusic
  {
    get { return GetFloatValue(prefVolumeMusic); }
    set { SetFloatValue(prefVolumeMusic, value); }
  }

  public static bool FBAutoPost
  {
    get { return GetBoolValue(prefFBAutoPost); }
    set { SetBoolValue(prefFBAutoPost, value); }
  }

  public static bool FirstTimeBonus
  {
    get { return GetBoolValue(prefFirstTimeBonus); }
    set { SetBoolValue(prefFirstTimeBonus, value); }
  }

  public static string LastLoginTime
  {
    get { return GetStringValue(prefLastLoginTime); }
    set { SetStringValue(prefLastLoginTime, value); }
  }

  public static int DailyDistance
  {
    get { return GetIntValue(prefDailyDistance); }
    set { SetIntValue(prefDailyDistance, value); }
  }

  public static int WeeklyDistance
  {
    get { return GetIntValue(prefWeeklyDistance); }
    set { SetIntValue(prefWeeklyDistance, value); }
  }

  //***********  For fun stats
  public static int AllTimeDistance
  {
    get { return GetIntValue(prefAllTimeDistance); }
    set { SetIntValue(prefAllTimeDistance, value); }
  }

  public static int LastLevel
  {
    get { return GetIntValue(prefLastLevel); }
    set { SetIntValue(prefLastLevel, value); }
  }

  public static int GoldChestPoint
  {
    get { return GetIntValue(prefGoldChestPoint); }
    set { SetIntValue(prefGoldChestPoint, value); }
  }

  /// <summary>
  /// Order matters here. The defaults must be written after DeleteAll, or they would be wiped as
  /// well.
  /// </summary>
  public static void ClearSavedData()
  {
    // Deletes every PlayerPrefs key for the app, including ones not listed in this class, such as
    // the two score keys above.
    PlayerPrefs.DeleteAll();

    // DateTime.ToString() with no arguments uses the current culture's format, so this text
    // differs between device locales.
    LifeStartTime = DateTime.UtcNow.ToString();
    // Defaults restored after the wipe are SFX volume 0.8, music volume 0.4 and server "Myanmar".
    // Every other property goes back to whatever its helper returns for a missing key.
    VolumeSFX = 0.8f;
    VolumeMusic = 0.4f;
    Server = "Myanmar";

    // Writes the changes to disk immediately instead of waiting for Unity to save on quit.
    PlayerPrefs.Save();
  }
}
