using UnityEngine;
using AldaRex;

/// <summary>
/// The menu's Photon connection: connects as the signed-in player and turns Photon's lobby and room callbacks
/// into Photon_Events, the "RoomInfoUpdated" message and the friends' room info.
/// </summary>
public class MenuPhotonNetworkManager : MonoBehaviour
{
	private static MenuPhotonNetworkManager s_Instance = null;

	public static MenuPhotonNetworkManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(MenuPhotonNetworkManager)) as MenuPhotonNetworkManager;
				if (s_Instance == null)
				{
					Debug.Log("Could not locate an MenuPhotonNetworkManager object. \n You have to have exactly one MenuPhotonNetworkManager in the scene.");
				}
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	void Start()
	{
		if (!PhotonNetwork.connected)
		{
			Connect();
		}
	}

	/// <summary>
	/// The Photon user id is the player's user id, which friends look each other up by.
	/// </summary>
	public void Connect()
	{
		if (GlobalVariables.Player != null)
		{
			PhotonNetwork.AuthValues = new AuthenticationValues(GlobalVariables.Player.user_id);
			PhotonNetwork.playerName = GlobalVariables.Player.name;
		}
		PhotonNetwork.ConnectUsingSettings(PR_Config.instance.curVersion);
	}

	void OnJoinedLobby()
	{
		if (Photon_Events.onPhotonNetworkConnected != null)
		{
			Photon_Events.onPhotonNetworkConnected(true);
		}
	}

	void OnReceivedRoomListUpdate()
	{
		Messenger<bool>.Invoke("RoomInfoUpdated", true);
	}

	void OnCreatedRoom()
	{
		if (Photon_Events.onCreatedRoom != null)
		{
			Photon_Events.onCreatedRoom(true);
		}
	}

	void OnJoinedRoom()
	{
		if (MenuChatManager.instance != null)
		{
			MenuChatManager.instance.InformJoinRoom(PhotonNetwork.room);
		}

		if (Photon_Events.onJoinedRoom != null)
		{
			Photon_Events.onJoinedRoom(true);
		}
	}

	void OnPhotonRandomJoinFailed(object[] codeAndMsg)
	{
		if (Photon_Events.onFailedJoinRandomRoom != null)
		{
			Photon_Events.onFailedJoinRandomRoom(true);
		}
	}

	void OnLeftRoom()
	{
		if (MenuChatManager.instance != null)
		{
			MenuChatManager.instance.InformLeaveRoom();
		}
	}
}
