// Stand-in of Photon PUN classic's PhotonNetwork (and the small classes its calls take): one local client and
// no real server. Rooms live in PhotonServer (this stand-in's server side). Operations answer on the next frame,
// when the PhotonHandler runs the queued work, with PUN's callbacks sent by name to every active MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
	enum State { Disconnected, Connecting, Connected }

	static PhotonNetwork()
	{
		UnityEngine.StandIn.Engine.Resetting += PhotonServer.Reset;
	}

	static State state = State.Disconnected;
	static Queue<Action> queued = new Queue<Action>();
	static PhotonHandler handler;

	public static PhotonPlayer player { get; private set; } = new PhotonPlayer(true, -1, string.Empty);
	public static Room room { get; private set; }
	public static AuthenticationValues AuthValues { get; set; }
	// Null until a host sets it (no FindFriends here).
	public static List<FriendInfo> Friends { get; set; }
	public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();
	// Prefabs for Instantiate by name, looked up before Resources.Load (a host or test puts prefabs here).
	public static readonly Dictionary<string, GameObject> PrefabCache = new Dictionary<string, GameObject>();

	public static bool connected { get { return state == State.Connected; } }
	public static bool connectedAndReady { get { return state == State.Connected; } }
	public static ConnectionStateName connectionState { get { return new ConnectionStateName(state.ToString()); } }
	public static bool isMasterClient { get { return room != null && room.masterClientId == player.ID; } }
	public static PhotonPlayer[] playerList { get { return room == null ? new PhotonPlayer[0] : room.players.ToArray(); } }

	public static string playerName
	{
		get { return player.NickName; }
		set { player.NickName = value; }
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (state != State.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
			return false;
		}
		state = State.Connecting;
		Enqueue(() =>
		{
			state = State.Connected;
			player.UserId = AuthValues != null && !string.IsNullOrEmpty(AuthValues.UserId) ? AuthValues.UserId : Guid.NewGuid().ToString();
			Send("OnConnectedToMaster");
			Send("OnJoinedLobby");
			Send("OnReceivedRoomListUpdate");
		});
		return true;
	}

	public static void Disconnect()
	{
		if (state == State.Disconnected)
			return;
		Enqueue(() =>
		{
			if (room != null)
			{
				LeaveCurrentRoom();
				Send("OnLeftRoom");
			}
			state = State.Disconnected;
			Send("OnDisconnectedFromPhoton");
		});
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!CanJoin("CreateRoom"))
			return false;
		Enqueue(() =>
		{
			if (roomName != null && PhotonServer.Find(roomName) != null)
			{
				Send("OnPhotonCreateRoomFailed", new object[] { (short)32766, "A game with the specified id already exist." });
				return;
			}
			Room newRoom = new Room(roomName ?? Guid.NewGuid().ToString(), roomOptions ?? new RoomOptions());
			PhotonServer.rooms.Add(newRoom);
			EnterRoom(newRoom);
			Send("OnCreatedRoom");
			Send("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!CanJoin("JoinRoom"))
			return false;
		Enqueue(() =>
		{
			Room found = PhotonServer.Find(roomName);
			if (found == null)
				Send("OnPhotonJoinRoomFailed", new object[] { (short)32758, "Game does not exist" });
			else if (!found.CanBeJoined())
				Send("OnPhotonJoinRoomFailed", new object[] { (short)32765, "Game closed or full" });
			else
			{
				EnterRoom(found);
				Send("OnJoinedRoom");
			}
		});
		return true;
	}

	// Matches only the properties the room lists for the lobby, as Photon's matchmaking does.
	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		if (!CanJoin("JoinRandomRoom"))
			return false;
		Enqueue(() =>
		{
			foreach (Room candidate in PhotonServer.rooms)
			{
				if (candidate.IsVisible && candidate.CanBeJoined() && (expectedMaxPlayers == 0 || candidate.MaxPlayers == expectedMaxPlayers)
					&& candidate.Matches(expectedCustomRoomProperties))
				{
					EnterRoom(candidate);
					Send("OnJoinedRoom");
					return;
				}
			}
			Send("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
		});
		return true;
	}

	public static bool LeaveRoom(bool becomeInactive = true)
	{
		if (room == null)
		{
			Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one.");
			return false;
		}
		Enqueue(() =>
		{
			if (room == null)
				return;
			LeaveCurrentRoom();
			Send("OnLeftRoom");
			Send("OnJoinedLobby");
			Send("OnReceivedRoomListUpdate");
		});
		return true;
	}

	public static void SetPlayerCustomProperties(Hashtable customProperties)
	{
		player.SetCustomProperties(customProperties);
	}

	public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
	{
		if (!isMasterClient || !room.players.Contains(masterClientPlayer))
			return false;
		room.masterClientId = masterClientPlayer.ID;
		Enqueue(() => Send("OnMasterClientSwitched", masterClientPlayer));
		return true;
	}

	// The lobby's view of the visible rooms: only the properties each room lists for the lobby.
	public static RoomInfo[] GetRoomList()
	{
		List<RoomInfo> list = new List<RoomInfo>();
		foreach (Room listed in PhotonServer.rooms)
			if (listed.IsVisible)
				list.Add(listed.LobbyInfo());
		return list.ToArray();
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		GameObject prefab;
		if (!PrefabCache.TryGetValue(prefabName, out prefab))
			prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		if (prefab == null || prefab.GetComponent<PhotonView>() == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder and has a PhotonView.");
			return null;
		}
		GameObject instance = UnityEngine.Object.Instantiate(prefab, position, rotation);
		instance.GetComponent<PhotonView>().ownerId = player.ID;
		return instance;
	}

	static bool CanJoin(string operation)
	{
		if (state == State.Connected && room == null)
			return true;
		Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations.");
		return false;
	}

	static void EnterRoom(Room joined)
	{
		player.ID = joined.nextActorId++;
		joined.Add(player);
		if (joined.players.Count == 1)
			joined.masterClientId = player.ID;
		room = joined;
	}

	static void LeaveCurrentRoom()
	{
		room.Remove(player);
		room = null;
		player.ID = -1;
	}

	internal static void Reset()
	{
		queued.Clear();
		state = State.Disconnected;
		room = null;
		player = new PhotonPlayer(true, -1, string.Empty);
		AuthValues = null;
		Friends = null;
		networkingPeer.RoundTripTime = 0;
		PrefabCache.Clear();
	}

	// Work answered on the next frame; the PhotonHandler runs it.
	internal static void Enqueue(Action work)
	{
		if (handler == null)
		{
			GameObject go = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(go);
			handler = go.AddComponent<PhotonHandler>();
		}
		queued.Enqueue(work);
	}

	internal static void RunQueued()
	{
		for (int count = queued.Count; count > 0 && queued.Count > 0; count--)
			queued.Dequeue()();
	}

	internal static bool InLobby { get { return state == State.Connected && room == null; } }

	// PUN's SendMonoMessage: the named callback on every active MonoBehaviour that has it (any visibility),
	// with the argument when the method takes one.
	internal static void Send(string methodName, object argument = null)
	{
		foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			MethodInfo method = FindMethod(found.GetType(), methodName, null);
			if (method == null)
				continue;
			ParameterInfo[] parameters = method.GetParameters();
			if (parameters.Length > 1 || (parameters.Length == 1 && argument != null && !parameters[0].ParameterType.IsInstanceOfType(argument)))
				continue;
			Invoke(method, found, parameters.Length == 0 ? null : new object[] { argument });
		}
	}

	static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

	// The most derived declaration of the named method (base classes and non-public members included);
	// with an attribute type, only methods carrying it.
	internal static MethodInfo FindMethod(Type type, string methodName, Type attribute)
	{
		string key = type.FullName + "." + methodName + "/" + attribute;
		MethodInfo found;
		if (methodCache.TryGetValue(key, out found))
			return found;
		for (Type t = type; t != null && found == null; t = t.BaseType)
			foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (method.Name == methodName && (attribute == null || method.IsDefined(attribute, true)))
				{
					found = method;
					break;
				}
		methodCache[key] = found;
		return found;
	}

	internal static void Invoke(MethodInfo method, object target, object[] arguments)
	{
		try
		{
			method.Invoke(target, arguments);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
	}
}

// Runs the queued network work once per frame (PUN's PhotonHandler service loop).
internal sealed class PhotonHandler : MonoBehaviour
{
	void Update()
	{
		PhotonNetwork.RunQueued();
	}
}

// PUN's peer: here only the round trip time, which a host may set.
public class NetworkingPeer
{
	public int RoundTripTime { get; set; }
}

// The game keeps its own copy of PUN's ConnectionState enum (src/ConnectionState.cs), which the stand-ins cannot
// name; PhotonNetwork.connectionState is this value, equal to the member of that enum with the same name.
public struct ConnectionStateName
{
	readonly string name;

	internal ConnectionStateName(string name)
	{
		this.name = name;
	}

	public static bool operator ==(ConnectionStateName state, Enum value)
	{
		return value != null && state.name == value.ToString();
	}

	public static bool operator !=(ConnectionStateName state, Enum value)
	{
		return !(state == value);
	}

	public override string ToString()
	{
		return name;
	}
}

public class AuthenticationValues
{
	public AuthenticationValues()
	{
	}

	public AuthenticationValues(string userId)
	{
		UserId = userId;
	}

	public string UserId { get; set; }
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
	public string Name = string.Empty;
}

public class RoomOptions
{
	public byte MaxPlayers;
	public bool IsOpen = true;
	public bool IsVisible = true;
	public bool PublishUserId;
	public string[] CustomRoomPropertiesForLobby = new string[0];
	public Hashtable CustomRoomProperties;
}

public class FriendInfo
{
	public string Name { get; set; }
	public bool IsOnline { get; set; }
	public string Room { get; set; }
	public bool IsInRoom { get { return IsOnline && !string.IsNullOrEmpty(Room); } }
}
