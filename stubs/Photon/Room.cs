// Stand-in of Photon PUN classic's RoomInfo, Room and PhotonPlayer, plus PhotonServer: the stand-in's own server
// side (not part of PUN) where a host or test sees the rooms, the RPCs sent, and adds other users.
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class RoomInfo
{
	protected Hashtable customProperties = new Hashtable();
	protected byte maxPlayers;
	protected bool isOpen = true;
	protected bool isVisible = true;
	protected int playerCount;

	public string Name { get; protected set; }
	public int PlayerCount { get { return playerCount; } }
	public byte MaxPlayers { get { return maxPlayers; } }
	public bool IsOpen { get { return isOpen; } }
	public bool IsVisible { get { return isVisible; } }
	public Hashtable CustomProperties { get { return customProperties; } }
}

public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal int masterClientId;
	internal int nextActorId = 1;
	internal string[] propertiesListedInLobby;

	internal Room(string roomName, RoomOptions options)
	{
		Name = roomName;
		maxPlayers = options.MaxPlayers;
		isOpen = options.IsOpen;
		isVisible = options.IsVisible;
		propertiesListedInLobby = options.CustomRoomPropertiesForLobby ?? new string[0];
		if (options.CustomRoomProperties != null)
			customProperties = options.CustomRoomProperties.Copy();
	}

	public new byte MaxPlayers
	{
		get { return maxPlayers; }
		set { maxPlayers = value; }
	}

	public new bool IsOpen
	{
		get { return isOpen; }
		set { isOpen = value; }
	}

	public new bool IsVisible
	{
		get { return isVisible; }
		set { isVisible = value; }
	}

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		customProperties.Merge(propertiesToSet);
		Hashtable changed = propertiesToSet.Copy();
		PhotonNetwork.Enqueue(() => PhotonNetwork.Send("OnPhotonCustomRoomPropertiesChanged", changed));
	}

	internal bool CanBeJoined()
	{
		return isOpen && (maxPlayers == 0 || players.Count < maxPlayers);
	}

	internal bool Matches(Hashtable expected)
	{
		if (expected != null)
			foreach (KeyValuePair<object, object> entry in expected)
				if (System.Array.IndexOf(propertiesListedInLobby, entry.Key) < 0 || !object.Equals(customProperties[entry.Key], entry.Value))
					return false;
		return true;
	}

	internal RoomInfo LobbyInfo()
	{
		return new LobbyRoomInfo(this);
	}

	internal void Add(PhotonPlayer joining)
	{
		players.Add(joining);
		playerCount = players.Count;
	}

	// Removes a player; the room closes when empty, else a leaving master hands over to the lowest actor number.
	internal void Remove(PhotonPlayer leaving)
	{
		players.Remove(leaving);
		playerCount = players.Count;
		if (players.Count == 0)
			PhotonServer.rooms.Remove(this);
		else if (leaving.ID == masterClientId)
		{
			PhotonPlayer master = players[0];
			foreach (PhotonPlayer other in players)
				if (other.ID < master.ID)
					master = other;
			masterClientId = master.ID;
			if (this == PhotonNetwork.room)
				PhotonNetwork.Enqueue(() => PhotonNetwork.Send("OnMasterClientSwitched", master));
		}
	}

	class LobbyRoomInfo : RoomInfo
	{
		public LobbyRoomInfo(Room room)
		{
			Name = room.Name;
			maxPlayers = room.maxPlayers;
			isOpen = room.isOpen;
			isVisible = room.isVisible;
			playerCount = room.players.Count;
			foreach (string key in room.propertiesListedInLobby)
				if (room.customProperties.ContainsKey(key))
					customProperties[key] = room.customProperties[key];
		}
	}
}

public class PhotonPlayer
{
	readonly Hashtable properties = new Hashtable();

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		IsLocal = isLocal;
		ID = actorID;
		NickName = name;
	}

	public int ID { get; internal set; }
	public bool IsLocal { get; private set; }
	public string NickName { get; set; }
	public string UserId { get; internal set; }
	public Hashtable CustomProperties { get { return properties; } }

	public string name
	{
		get { return NickName; }
		set { NickName = value; }
	}

	public Hashtable customProperties
	{
		get { return CustomProperties; }
	}

	// Seen at once in CustomProperties; the room hears of it (OnPhotonPlayerPropertiesChanged) on the next frame.
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		properties.Merge(propertiesToSet);
		if (PhotonNetwork.room != null && PhotonNetwork.room.players.Contains(this))
		{
			object[] playerAndUpdatedProps = new object[] { this, propertiesToSet.Copy() };
			PhotonNetwork.Enqueue(() => PhotonNetwork.Send("OnPhotonPlayerPropertiesChanged", playerAndUpdatedProps));
		}
	}

	public override string ToString()
	{
		return "#" + ID.ToString("00") + " '" + NickName + "'";
	}
}

// Not part of PUN: the stand-in's server side, for hosts and tests.
public static class PhotonServer
{
	// Every room on the server (the lobby lists the visible ones); PhotonNetwork.room is one of them.
	public static readonly List<Room> rooms = new List<Room>();
	// Every PhotonView.RPC call, in order, whatever its targets.
	public static readonly List<PhotonRpc> rpcs = new List<PhotonRpc>();

	// A room made by another user (its master client), listed in the lobby for JoinRoom and JoinRandomRoom.
	public static Room CreateRoom(string roomName, RoomOptions options, string nickName, string userId)
	{
		Room created = new Room(roomName, options);
		created.Add(NewRemotePlayer(created, nickName, userId));
		created.masterClientId = created.players[0].ID;
		rooms.Add(created);
		if (PhotonNetwork.InLobby)
			PhotonNetwork.Enqueue(() => PhotonNetwork.Send("OnReceivedRoomListUpdate"));
		return created;
	}

	// Another user enters the room the local player is in (OnPhotonPlayerConnected on the next frame).
	public static PhotonPlayer JoinRoom(string nickName, string userId, Hashtable properties)
	{
		Room current = PhotonNetwork.room;
		PhotonPlayer joining = NewRemotePlayer(current, nickName, userId);
		if (properties != null)
			joining.CustomProperties.Merge(properties);
		current.Add(joining);
		PhotonNetwork.Enqueue(() => PhotonNetwork.Send("OnPhotonPlayerConnected", joining));
		return joining;
	}

	// Another user leaves the local player's room (OnPhotonPlayerDisconnected, and OnMasterClientSwitched when
	// it was the master client).
	public static void LeaveRoom(PhotonPlayer other)
	{
		PhotonNetwork.Enqueue(() => PhotonNetwork.Send("OnPhotonPlayerDisconnected", other));
		PhotonNetwork.room.Remove(other);
	}

	public static Room Find(string roomName)
	{
		foreach (Room existing in rooms)
			if (existing.Name == roomName)
				return existing;
		return null;
	}

	// Forgets every room, RPC and queued callback, and disconnects the local client.
	public static void Reset()
	{
		rooms.Clear();
		rpcs.Clear();
		PhotonNetwork.Reset();
	}

	static PhotonPlayer NewRemotePlayer(Room target, string nickName, string userId)
	{
		PhotonPlayer remote = new PhotonPlayer(false, target.nextActorId++, nickName);
		remote.UserId = userId;
		return remote;
	}
}

// One PhotonView.RPC call as PhotonServer.rpcs records it.
public class PhotonRpc
{
	public PhotonView view;
	public string methodName;
	public PhotonTargets target;
	public object[] parameters;
}
