/*
 * Leaderboard scopes: Global is 0, Friends is 1, None is 2.
 */
using UnityEngine;

public enum LeaderboardType { Global, Friends, None}
