/*
 * Eleven profile sections, from Notes at 0 through LastEvents at 10.
 */
using UnityEngine;

public enum MoreProfileType {Notes, MyThings, MyGifts, MyTransfers, MyClan, Clans, Referrals, Friends, SearchPlayers, BlockedPlayers, LastEvents}
