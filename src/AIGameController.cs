/*
 * Runs an automated client that joins matchmaking rooms when too few people are playing, and makes
 * human clients reconnect. Awake copies the controller type into GlobalVariables, schedules the
 * room list to be built after 5 seconds and, for bots, loads config.json to override the
 * thresholds, game type and environment. Each "RoomInfoUpdated" message drives RoomInfoUpdated.
 * For bots, it tracks disconnection and may pick a room and start JoinRoomBehaviour. bJoiningRoom
 * blocks further joins until ResetJoinRoom clears it 10 seconds later. AIShouldQuit lets other
 * code ask whether a bot should leave a crowded room.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using CodeStage.AntiCheat.ObscuredTypes;
using AldaRex;
using Newtonsoft.Json.Linq;

public class AIGameController : MonoBehaviour {
	
	/// <summary>
	/// Filled lazily by the instance getter and cleared on quit.
	/// </summary>
	private static AIGameController s_Instance = null;

	public ControllerType controllerType;

	public bool bHasDisconnected;
	public double bundle_code;

	PR_RoomInfo roomInfo;
	List<PR_RoomInfo> itemsList = new List<PR_RoomInfo>();

	bool bJoiningRoom;

	int reconnectCount;

	GameType gameType;

	/// <summary>
	/// Defaults used by human clients and by bots whose config cannot be read.
	/// </summary>
	int numPlayersToCheckIn = 2;
	int numPlayersToCheckOut = 3;

	EnvironmentType environmentType = EnvironmentType.Yangon;

	public string device_id = string.Empty;
	public string strUsername = string.Empty;
	public string strPassword = string.Empty;

	// Singleton
	public static AIGameController instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof (AIGameController)) as AIGameController;
				if (s_Instance == null)
					Debug.Log("Could not locate an AIGameController object. \n You have to have exactly one AIGameController in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit() {
		s_Instance = null;
	}

	void Awake() {
		GlobalVariables.controllerType = controllerType;
		// itemsList stays empty until this runs, so RoomInfoUpdated finds no room during the first
		// 5 seconds; the filter uses GlobalVariables.gameType as it is at that moment.
		Invoke ("SetupRoomInfos", 5);

		StartCoroutine (ParseConfig());
	}

	void OnEnable() {
		Messenger<bool>.AddListener("RoomInfoUpdated", RoomInfoUpdated);
	}

	void OnDisable() {
		Messenger<bool>.RemoveListener("RoomInfoUpdated", RoomInfoUpdated);
	}
	private IEnumerator ParseConfig() {
		// Only bots read the config; other controller types keep the field defaults.
		if(controllerType != ControllerType.Bot)
			yield break;
		
		string strPath = "file://" + Application.dataPath + "/config.json";
		WWW data = new WWW (strPath);
		yield return data;

		JObject config = new JObject ();
		if(!string.IsNullOrEmpty(data.error)) {
			ToastBox.instance.Show("Error while loading config file!", false);
		} else {
			try {
				config = JObject.Parse (data.text);

				// If parsing throws, values already assigned above the failing key stay, and the
				// message is shown in a box.
				numPlayersToCheckIn = PR_Utility.ParseInt(config, "players_to_check_in");
				numPlayersToCheckOut = PR_Utility.ParseInt(config, "players_to_check_out");

				bundle_code = PR_Utility.ParseDouble(config, "bundle_code");

				device_id = PR_Utility.ParseString(config, "device_id", false);
				strUsername = PR_Utility.ParseString(config, "username", false);
				strPassword = PR_Utility.ParseString(config, "password", false);

				string strGameType = PR_Utility.ParseString(config, "game_type", false);
				// A missing or unknown game_type leaves gameType unchanged. Matching ignores case.
				try {
					gameType = (GameType)System.Enum.Parse(typeof(GameType), strGameType, true);
				} catch (Exception) { 
				}

				string strEnvironmentType = PR_Utility.ParseString(config, "environment_type", false);
				try {
					// Likewise, a bad environment_type leaves the Yangon default in place.
					environmentType = (EnvironmentType)System.Enum.Parse(typeof(EnvironmentType), strEnvironmentType, true);
				} catch (Exception) { 

				}

				string strPrint = "Check in players count : " + numPlayersToCheckIn + "\n";
				strPrint += "Check out players count : " + numPlayersToCheckOut + "\n";
				strPrint += "Game Type : " + gameType.ToString() + "\n";
				strPrint += "Environment Type : " + environmentType.ToString() + "\n";

				ToastBox.instance.Show(strPrint, false);

			} catch (Exception ex) {
				UI_MessageBox.instance.Show(gameObject, "Warning", ex.Message, MessageBoxType.OK, -1, false);
			}
		}
	}

	void SetupRoomInfos() {
		foreach(JObject jsonObj in MyConfigurationsManager.instance.GetRoomInfos()) {
			PR_RoomInfo roomInfoData = new PR_RoomInfo(jsonObj);
			// Keeps published rooms with no secondary type, or whose secondary type equals the
			// lowercased current game type name.
			if(roomInfoData.published && (roomInfoData.secondary_type == string.Empty || 
			                              roomInfoData.secondary_type == GlobalVariables.gameType.ToString().ToLower())) {
				itemsList.Add(roomInfoData);
			}
		}
	}

	IEnumerator JoinRoomBehaviour() {
		BusyIndicatorBox.instance.Show ();

		// Set before the first yield so that updates arriving during the waits below cannot start
		// a second join.
		bJoiningRoom = true;
		if(PhotonNetwork.room != null) {
			
			yield return new WaitForSeconds(2);
			PhotonNetwork.LeaveRoom(true);
		}

		if (!PhotonNetwork.connected) {
			if(PhotonNetwork.connectionState == ConnectionState.Connected) {
				PhotonNetwork.Disconnect();
			}

			// The reconnect runs in parallel. This coroutine does not wait for it and goes on to
			// request a room.
			StartCoroutine (ReconnectBehaviour());
		}

		int requiredGems = 0;
		int requiredCoins = 0;
		
		// A coin room needs three times the bet. For example, coins 100 gives requiredCoins 300.
		// Below that, the bot waits 2 seconds and is granted 150000 credits.
		if(roomInfo.coins > 0) {
			requiredGems = 0;
			requiredCoins = roomInfo.coins * 3;
			
			GlobalVariables.MinBetAmount = roomInfo.coins;
			
			GlobalVariables.bIsCoins = true;
			if(GlobalVariables.Player.credits < requiredCoins)
			{
				yield return new WaitForSeconds(2);
				PR_PlayerBase.AddCredits(150000, "ai_low_credits", GlobalVariables.gameType.ToString());
			}
		}
		
		// Runs after the coin branch, so a room with both coins and gems ends up configured as a
		// gem room.
		if(roomInfo.gems > 0) {
			requiredCoins = 0;
			requiredGems = roomInfo.gems * 3;
			GlobalVariables.MinBetAmount = roomInfo.gems;
			
			GlobalVariables.bIsCoins = false;
			if(GlobalVariables.Player.gems < requiredGems)
			{
				yield return new WaitForSeconds(2);
				PR_PlayerBase.AddGems(5000, "ai_low_gems", GlobalVariables.gameType.ToString());
			}
		}
		
		// The gem requirement if any, otherwise the coin requirement, for example 300.
		int requiredCredits = requiredCoins;
		if(requiredGems > 0) {
			requiredCredits = requiredGems;
		}

		PhotonRoomInfoManager.instance.InitialiseCardGameScripts ();
		RoomInfoManager.instance.JoinRandomRoom (GlobalVariables.environment, roomInfo.gems > 0, requiredCredits);
	}

	void PlayerReconnectToPhoton() {
		if (!PhotonNetwork.connected) {
			if(PhotonNetwork.connectionState == ConnectionState.Connected) {
				PhotonNetwork.Disconnect();
			}
			
			StartCoroutine (ReconnectBehaviour());
		}
	}

	private IEnumerator ReconnectBehaviour() {
		ToastBox.instance.Show ("ID_Reconnecting", false);
		BusyIndicatorBox.instance.ShowWithoutBackground();

		yield return new WaitForSeconds (2);
		MenuPhotonNetworkManager.instance.Connect();
	}

	/// <summary>
	/// True only for a non-Player controller that is in game, in a room, and sees more players than
	/// numPlayersToCheckOut. With the default 3, four players trigger it.
	/// </summary>
	public bool AIShouldQuit() {
		if(GlobalVariables.bInGame) {
			if(PhotonNetwork.room != null) {
				if(GlobalVariables.controllerType == ControllerType.Player) {
					return false;
				}

				if(PhotonNetwork.playerList.Length > numPlayersToCheckOut) {
					return true;
				}
			}
		}
		return false;
	}

	void RoomInfoUpdated(bool val) {
		// Human players only reconnect and never auto-join.
		if(GlobalVariables.controllerType == ControllerType.Player) {
			PlayerReconnectToPhoton();
			return;
		}

		// The first update while not ready sets bHasDisconnected. Later ones count up, and the
		// third starts a reconnect and resets the count.
		if(!PhotonNetwork.connectedAndReady && bHasDisconnected) {
			reconnectCount++;
			if(reconnectCount >= 3) {
				reconnectCount = 0;
				StartCoroutine (ReconnectBehaviour());
			}
		} else {
			if(PhotonNetwork.connectedAndReady) {
				bHasDisconnected = false;
			} else {
				bHasDisconnected = true;
			}
		}

		// No join while in a game, while not ready, or while an earlier join is still blocking.
		if(GlobalVariables.bInGame || !PhotonNetwork.connectedAndReady || bJoiningRoom)
			return;

		int totalPlayers = PhotonRoomInfoManager.instance.GetPlayersCount(gameType, environmentType);
		// For example, 11 players gives mod 1, which is below the default 2, so the bot joins. 12
		// gives mod 2, so it does not.
		int mod = totalPlayers % 5;
		if(mod < numPlayersToCheckIn) {
			GlobalVariables.gameType = gameType;
			GlobalVariables.environment = environmentType;

			// Scheduled even when no room below matches the environment. In that case joining is
			// simply paused for 10 seconds.
			Invoke("ResetJoinRoom", 10);
			// Takes the first room in list order whose environment matches.
			foreach(PR_RoomInfo roomInfo in itemsList)
			{
				EnvironmentType room_environmentType = roomInfo.environmentType;

				if(room_environmentType == environmentType) {
					this.roomInfo = roomInfo;
					StartCoroutine (JoinRoomBehaviour());
					break;
				}
			}
		}
	}

	private void ResetJoinRoom() {
		bJoiningRoom = false;
	}
}
