/// <summary>
/// Backed by a byte with explicit values. No member has value one, so the values are not
/// contiguous: don't index arrays by them or loop from zero to a count. Reordering members is
/// harmless because each value is fixed.
/// </summary>
public enum LobbyType : byte {
      /// <summary>The lobby name is optional and will default to "lobby" but can be set. The Lobby is of type Default. For the most basic case, you don't have to set a lobby name to join (and the server will assign you to the default lobby). For the majority of games, this easiest approach is fine.</summary>
      Default = 0,

      /// <summary>This lobby is based on SQL (sent to the MasterServer). Works like the Default lobby but without any room listing. Rooms must be known by name to be joined. With a Matchmaker, you can use JoinRandom to match players with each other.</summary>
      /// <remarks>А new lobby gets created implicitly when you connect to a name that has never been used. When you are only interested in a specific lobby, connecting to it is actually enough to join. There is no need to listen to JoinedLobby and check the name. If a game version uses the same AppId on the Photon Cloud as another, they can share lobbies.</remarks>
      SqlLobby = 2,

      /// <summary>This lobby supports SQL filters for room properties. It is based on SQL (sent to the MasterServer). Works like the Default lobby and also supports JoinRandom with additional SQL filters for game properties.</summary>
      /// <remarks>Each connected client will receive lobby statistics, which are pushed from the 
      /// server to the clients in fixed intervals. See: LobbyStatistics</remarks>
      AsyncRandomLobby = 3,
  }
