using AldaRex;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Reads and writes the Photon custom properties of players and rooms under the PhotonEnums keys. A missing
/// value reads as the type's default, and a missing string as string.Empty.
/// </summary>
public static class PhotonUtility
{
	public static PhotonPlayer GetPhotonPlayerFromID(string userID)
	{
		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			if (player.UserId == userID)
			{
				return player;
			}
		}
		return null;
	}

	public static T GetPlayerProperties<T>(PhotonPlayer player, string key)
	{
		return Parse<T>(player.CustomProperties, key);
	}

	public static void SetPlayerProperties(PhotonPlayer player, string key, object value)
	{
		SetPlayerPropertiesArray(player, new string[] { key }, new object[] { value });
	}

	/// <summary>
	/// keys and values are paired by index and sent in one update.
	/// </summary>
	public static void SetPlayerPropertiesArray(PhotonPlayer player, string[] keys, object[] values)
	{
		player.SetCustomProperties(ToHashtable(keys, values));
	}

	/// <summary>
	/// Reads the room the local player is in.
	/// </summary>
	public static T GetRoomProperties<T>(string key)
	{
		return GetRoomProperties<T>(PhotonNetwork.room, key);
	}

	public static T GetRoomProperties<T>(RoomInfo roomInfo, string key)
	{
		return Convert<T>(GetRoomProperties(roomInfo, key));
	}

	/// <summary>
	/// The raw value, null when missing or when there is no room.
	/// </summary>
	public static object GetRoomProperties(RoomInfo roomInfo, string key)
	{
		if (roomInfo == null)
		{
			return null;
		}
		return roomInfo.CustomProperties[key];
	}

	public static void SetRoomProperties(string key, object value)
	{
		SetRoomPropertiesArray(new string[] { key }, new object[] { value });
	}

	public static void SetRoomPropertiesArray(string[] keys, object[] values)
	{
		PhotonNetwork.room.SetCustomProperties(ToHashtable(keys, values));
	}

	public static int ParseInt(Hashtable data, string key)
	{
		return Parse<int>(data, key);
	}

	public static string ParseString(Hashtable data, string key)
	{
		return Parse<string>(data, key);
	}

	/// <summary>
	/// The player as the profile screens show it, from the properties PhotonNetworkManager.PrepareGame sets.
	/// </summary>
	public static PR_Player toPRPlayer(this PhotonPlayer photonPlayer)
	{
		PR_Player player = new PR_Player();
		player.my_id = GetPlayerProperties<string>(photonPlayer, PhotonEnums.Player.PlayerID);
		player.user_id = GetPlayerProperties<string>(photonPlayer, PhotonEnums.Player.UserID);
		player.fb_id = GetPlayerProperties<string>(photonPlayer, PhotonEnums.Player.FacebookID);
		player.level_index = GetPlayerProperties<int>(photonPlayer, PhotonEnums.Player.LevelIndex);
		player.name = photonPlayer.NickName;
		return player;
	}

	public static PR_User toPRUser(this PhotonPlayer photonPlayer)
	{
		PR_User user = new PR_User();
		user.my_id = GetPlayerProperties<string>(photonPlayer, PhotonEnums.Player.UserID);
		user.player_id = GetPlayerProperties<string>(photonPlayer, PhotonEnums.Player.PlayerID);
		user.fb_id = GetPlayerProperties<string>(photonPlayer, PhotonEnums.Player.FacebookID);
		user.name = photonPlayer.NickName;
		return user;
	}

	private static T Parse<T>(Hashtable data, string key)
	{
		return Convert<T>(data[key]);
	}

	// Numbers are stored as int or long, so a value of another type is converted (e.g. Money set as long,
	// read as int).
	private static T Convert<T>(object value)
	{
		if (value == null)
		{
			return typeof(T) == typeof(string) ? (T)(object)string.Empty : default(T);
		}
		if (value is T)
		{
			return (T)value;
		}
		return (T)System.Convert.ChangeType(value, typeof(T));
	}

	private static Hashtable ToHashtable(string[] keys, object[] values)
	{
		Hashtable data = new Hashtable();
		for (int i = 0; i < keys.Length; i++)
		{
			data[keys[i]] = values[i];
		}
		return data;
	}
}
