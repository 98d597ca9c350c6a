/*
 * Twenty-one icon identifiers numbered by declaration order, Icon_About at 0 through the last at
 * 20, with no trailing count member.
 */
using UnityEngine;

public enum PR_IconType
{
    Icon_About, Icon_Achievements, Icon_Challenge, Icon_Coin, Icon_CoinDouble, Icon_CoinMultiple, Icon_Credits, Icon_Difficulty, Icon_NorroVan, Icon_Facebook, Icon_GameSessions,
    Icon_Gifts, Icon_Leaderboards, Icon_Logout, Icon_MPT, Icon_MyProfile, Icon_Ooredoo, Icon_Profile, Icon_Rankings, Icon_Refresh, Icon_Belverex
}
