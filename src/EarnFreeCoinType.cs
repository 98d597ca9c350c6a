/*
 * Four free-coin earning kinds, from ShareOnFacebook at 0 to WatchVideo at 3.
 */
using UnityEngine;

public enum EarnFreeCoinType { ShareOnFacebook, InviteFriends, FillSurvey, WatchVideo};
