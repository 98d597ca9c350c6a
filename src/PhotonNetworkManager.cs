using System.Collections;
using UnityEngine;
using AldaRex;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Base of the table's Photon manager (PhotonGameManager): seats and avatars, the round's RPCs, the chips that
/// every client draws, and an idle timer. Sits on the table's game-scripts object beside its PhotonView, so
/// instance is null while no table is set up.
/// </summary>
public class PhotonNetworkManager : Photon.PunBehaviour
{
	// One seat per slot index; the avatars are parented to these.
	public Transform[] spawnPoints;
	// The avatar prefab's name for PhotonNetwork.Instantiate.
	public string avaterPrefabName = "Avater";
	// A table that hears no round event for this long is restarted by the master client.
	public float maxIdleTime = 30f;

	protected bool bRoundEndBehaviourStarting = false;
	protected float idleTime = 0f;
	protected bool bIdleTimerRunning = false;

	static private PhotonNetworkManager s_Instance = null;
	static public PhotonNetworkManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(PhotonNetworkManager)) as PhotonNetworkManager;
				if (s_Instance == null)
					Debug.Log("Could not locate an PhotonNetworkManager object. \n You have to have exactly one PhotonNetworkManager in the scene.");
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
		Started();
	}

	protected virtual void Started()
	{
	}

	void Update()
	{
		if (!bIdleTimerRunning || PhotonNetwork.room == null)
			return;

		idleTime += Time.deltaTime;
		if (idleTime >= maxIdleTime)
		{
			idleTime = 0f;
			if (PhotonNetwork.isMasterClient)
			{
				RestartGameRound();
			}
		}
	}

	public void ResetIdleTime()
	{
		idleTime = 0f;
		bIdleTimerRunning = true;
	}

	public void StopTimer()
	{
		bIdleTimerRunning = false;
	}

	/// <summary>
	/// Runs once the room is entered and the HUD is up: takes the first free seat, publishes this player's
	/// properties, spawns the avatar there, then the master client starts a round while the others wait for
	/// the running round or for the master.
	/// </summary>
	public void PrepareGame()
	{
		GlobalVariables.bInGame = true;
		ResetIdleTime();

		PR_Player player = GlobalVariables.Player;
		int slotIndex = GetFreeSlotIndex();
		PhotonNetwork.player.NickName = player.name;

		Hashtable playerProps = new Hashtable();
		playerProps[PhotonEnums.Player.SlotIndex] = slotIndex;
		playerProps[PhotonEnums.Player.PlayerID] = player.my_id;
		playerProps[PhotonEnums.Player.UserID] = player.user_id;
		playerProps[PhotonEnums.Player.FacebookID] = player.fb_id;
		playerProps[PhotonEnums.Player.ProfileIconURL] = MyUtility.ProfileIconURL();
		playerProps[PhotonEnums.Player.LevelIndex] = player.level_index;
		playerProps[PhotonEnums.Player.Money] = (long)PlayerUtility.GetPlayerCreditsLeft();
		playerProps[PhotonEnums.Player.Scores] = 0;
		playerProps[PhotonEnums.Player.JoinedGame] = true;
		// Becomes active when the next round restarts.
		playerProps[PhotonEnums.Player.Active] = false;
		PhotonNetwork.player.SetCustomProperties(playerProps);

		GameObject objAvater = PhotonNetwork.Instantiate(avaterPrefabName, Vector3.zero, Quaternion.identity, 0);
		objAvater.transform.SetParent(spawnPoints[slotIndex], false);
		AvaterManager.instance.AssignAvater(slotIndex, objAvater.GetComponent<Avater>());

		if (PhotonNetwork.isMasterClient)
		{
			RestartGameRound();
		}
		else if (PhotonUtility.GetRoomProperties<bool>(PhotonEnums.Room.GameStarted))
		{
			Box_WaitingNextRound.instance.Show();
		}
		else
		{
			Box_WaitingPlayers.instance.Show();
		}
	}

	/// <summary>
	/// The lowest seat that no other player in the room holds.
	/// </summary>
	protected int GetFreeSlotIndex()
	{
		for (int i = 0; i < spawnPoints.Length; i++)
		{
			bool bTaken = false;
			foreach (PhotonPlayer player in PhotonNetwork.playerList)
			{
				if (player != PhotonNetwork.player && i.Equals(player.CustomProperties[PhotonEnums.Player.SlotIndex]))
					bTaken = true;
			}
			if (!bTaken)
				return i;
		}
		return -1;
	}

	/// <summary>
	/// Seated and able to pay the minimum bet.
	/// </summary>
	protected bool CanPlayNextRound()
	{
		return PhotonNetwork.player.CustomProperties[PhotonEnums.Player.SlotIndex] != null
			&& PlayerUtility.GetPlayerCreditsLeft() >= (int)GlobalVariables.MinBetAmount;
	}

	/// <summary>
	/// Frees a seat a player left: its avatar goes, unless a player still in the room sits there (a leaver
	/// that cleared its slot_index reads as seat 0).
	/// </summary>
	protected void RemovePlayerFromSlot(int slotIndex)
	{
		if (slotIndex < 0 || slotIndex >= spawnPoints.Length)
			return;

		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			if (slotIndex.Equals(player.CustomProperties[PhotonEnums.Player.SlotIndex]))
				return;
		}

		foreach (Avater avater in spawnPoints[slotIndex].GetComponentsInChildren<Avater>())
		{
			Destroy(avater.gameObject);
		}
	}

	public int GetNumActivePlayers(PhotonPlayer exceptPlayer)
	{
		int count = 0;
		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			if (player != exceptPlayer && PhotonUtility.GetPlayerProperties<bool>(player, PhotonEnums.Player.Active))
				count++;
		}
		return count;
	}

	public void ClearPlayerProperties(PhotonPlayer player, string key)
	{
		Hashtable playerProps = new Hashtable();
		// A null value removes the property.
		playerProps[key] = null;
		player.SetCustomProperties(playerProps);
	}

	/// <summary>
	/// Takes the player out of the round (leaving, or left).
	/// </summary>
	public void ResetPlayerProperties(PhotonPlayer player)
	{
		PhotonUtility.SetPlayerPropertiesArray(player,
			new string[] { PhotonEnums.Player.Active, PhotonEnums.Player.NextRoundIn, PhotonEnums.Player.Finished, PhotonEnums.Player.Folded,
				PhotonEnums.Player.CurBetMoney, PhotonEnums.Player.TotalBetMoney, PhotonEnums.Player.Cards, PhotonEnums.Player.NumCards, PhotonEnums.Player.Scores },
			new object[] { false, false, false, false, 0, 0, string.Empty, 0, 0 });
	}

	/// <summary>
	/// Master client, between rounds: the round's room state back to its start; bResetAll also forgets the
	/// dealer, the last deciding player and the warnings.
	/// </summary>
	public void ResetRoomProperties(bool bResetAll)
	{
		PhotonUtility.SetRoomPropertiesArray(
			new string[] { PhotonEnums.Room.GameStarted, PhotonEnums.Room.Cards, PhotonEnums.Room.CurBetAmount, PhotonEnums.Room.CurRoundIndex,
				PhotonEnums.Room.CurCardIndex, PhotonEnums.Room.CurPlayerIndex, PhotonEnums.Room.BankMoney },
			new object[] { false, string.Empty, (int)GlobalVariables.MinBetAmount, 0, 0, 0, 0 });

		if (bResetAll)
		{
			PhotonUtility.SetRoomPropertiesArray(
				new string[] { PhotonEnums.Room.CurDealer, PhotonEnums.Room.LastDecidingPlayer, PhotonEnums.Room.WarningCount },
				new object[] { string.Empty, string.Empty, 0 });
		}
	}

	public void RestartGameRound()
	{
		photonView.RPC(PhotonEnums.RPC.RestartGameRoundRPC, PhotonTargets.All);
	}

	public virtual void StartRound()
	{
	}

	[PunRPC]
	protected virtual void RestartGameRoundRPC()
	{
		Box_RoundRestart.instance.Show();
	}

	/// <summary>
	/// Shows the dice (InGameHUDMenu.AssignDices, after which the master client restarts the round); a second
	/// end of round while the dice are showing is ignored.
	/// </summary>
	protected IEnumerator RoundEndBehavior(int[] diceScoresArray)
	{
		if (bRoundEndBehaviourStarting)
			yield break;

		bRoundEndBehaviourStarting = true;
		ResetIdleTime();

		yield return InGameHUDMenu.instance.AssignDices(diceScoresArray);

		bRoundEndBehaviourStarting = false;
	}

	/// <summary>
	/// Sends this player's bet chips to every client; the shared seed lays them out the same everywhere.
	/// </summary>
	public void CreateChips(int slotIndex, int animalIndex, int amount)
	{
		photonView.RPC(PhotonEnums.RPC.CreateChipsRPC, PhotonTargets.All, Random.Range(0, int.MaxValue), slotIndex, animalIndex, amount);
	}

	[PunRPC]
	protected void CreateChipsRPC(int randomSeed, int slotIndex, int animalIndex, int amount)
	{
		StartCoroutine(AnimalsBetManager.instance.CreateChips(randomSeed, slotIndex, animalIndex, amount));
	}

	/// <summary>
	/// Every client shows this player's winnings flying from the dealer to its seat.
	/// </summary>
	public void SendChipsToPlayer(int slotIndex, int amount)
	{
		photonView.RPC(PhotonEnums.RPC.SendChipsToPlayerRPC, PhotonTargets.All, slotIndex, amount);
	}

	[PunRPC]
	protected void SendChipsToPlayerRPC(int slotIndex, int amount)
	{
		StartCoroutine(AnimalsBetManager.instance.SendChipsToPlayer(slotIndex, amount));
	}

	/// <summary>
	/// Closes the room to newcomers and sends everyone in it back to the menu.
	/// </summary>
	public void CloseRoomAndKickPlayers()
	{
		PhotonNetwork.room.IsOpen = false;
		PhotonNetwork.room.IsVisible = false;
		photonView.RPC(PhotonEnums.RPC.KickPlayersRPC, PhotonTargets.All);
	}

	[PunRPC]
	protected void KickPlayersRPC()
	{
		ClearPlayerProperties(PhotonNetwork.player, PhotonEnums.Player.SlotIndex);
		// Run by Box_Pause: LoadMenu turns this object off before it leaves the room.
		Box_Pause.instance.StartCoroutine(Box_Pause.instance.LoadMenu(1));
	}

	public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
	{
		Box_MasterClientChanged.instance.Show(newMasterClient);
	}
}
