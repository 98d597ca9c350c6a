/*
 * Ten tab values from MyProfile to Promotions, followed by None at 10.
 */
using UnityEngine;

public enum DashboarTabType {MyProfile, FreeCoins, Referrals, PublicChat, Timelines, Socials, Games, News, Clans, Promotions, None};
