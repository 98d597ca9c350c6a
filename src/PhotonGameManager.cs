/*
 * Runs the round flow of the table over Photon RPCs, building on PhotonNetworkManager. StartRound
 * reads the dealer from room properties, resets the current player index and sends GameStartedRPC
 * to every client. EndRound sends the dice scores, which hide the betting box and start
 * RoundEndBehavior. In GameStartedRPC the master clears the bank, and each active client sets its
 * round properties and shows the betting box. Two seconds later the master sums every player's
 * CurBetMoney into BankMoney. On a disconnect, every client frees the seat and only the master
 * resets the player's properties.
 */
using System;
using System.Collections;
using UnityEngine;

using ExitGames.Client.Photon;
using AldaRex;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PhotonGameManager : PhotonNetworkManager
{
    public bool offlineMode = false;
    protected UnityEngine.Random rndNum;
    protected bool bPlacingBet = false;

    protected bool bPlaceBetCompleted = false;
    protected bool bStartPlaceBet = false;

    private AldaRex.PR_Player player = null;

    static private PhotonGameManager s_Instance = null;
    static public PhotonGameManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(PhotonGameManager)) as PhotonGameManager;
                if (s_Instance == null)
                    Debug.Log("Could not locate an PhotonGameManager object. \n You have to have exactly one PhotonGameManager in the scene.");
            }

            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    protected override void Started()
    {
        base.Started();

        // Hides the bottom bar once the base start-up has run.
        Box_BottomBar.instance.Hide();
    }

    public override void StartRound()
    {
        string dealerID = PhotonUtility.GetRoomProperties<string>(PhotonEnums.Room.CurDealer);
        PhotonPlayer startedPlayer = PhotonUtility.GetPhotonPlayerFromID(dealerID);

        PhotonUtility.SetRoomProperties(PhotonEnums.Room.CurPlayerIndex, 0);

        photonView.RPC(PhotonEnums.RPC.GameStartedRPC, PhotonTargets.All, startedPlayer);
    }

    public void EndRound(int[] diceScoresArray)
    {
        photonView.RPC(PhotonEnums.RPC.EndRoundRPC, PhotonTargets.All, diceScoresArray);
    }

    void ResetRoundEndBehaviour()
    {
        // Clears the inherited flag so the round-end behaviour can start again.
        bRoundEndBehaviourStarting = false;
    }

    [PunRPC]
    protected override void RestartGameRoundRPC()
    {
        PhotonNetworkManager.instance.ResetIdleTime();
            
        // The player's current property table is overwritten field by field and then published.
        Hashtable playerProps = PhotonNetwork.player.CustomProperties;
        playerProps[PhotonEnums.Player.CurBetMoney] = 0;
        playerProps[PhotonEnums.Player.TotalBetMoney] = 0;
        playerProps[PhotonEnums.Player.Active] = true;
        playerProps[PhotonEnums.Player.NextRoundIn] = true;
        playerProps[PhotonEnums.Player.Finished] = false;
        playerProps[PhotonEnums.Player.Scores] = 0;
        PhotonNetwork.SetPlayerCustomProperties(playerProps);

        // The round fields are reset even for a player who cannot play the next round; only the
        // restart box depends on CanPlayNextRound.
        if(!CanPlayNextRound())
        {
            return;
        }
        Box_RoundRestart.instance.Show();
    }

    [PunRPC]
    protected virtual void GameStartedRPC(PhotonPlayer startingPlayer)
    {
        PhotonNetworkManager.instance.ResetIdleTime();
        bPlacingBet = false;

        // Only the master client clears the bank, so the room property is written once per round.
        if (PhotonNetwork.isMasterClient)
        {
            PhotonUtility.SetRoomProperties(PhotonEnums.Room.BankMoney, 0);
        }

        if(!CanPlayNextRound())
        {
            return;
        }

        bool isActive = PhotonUtility.GetPlayerProperties<bool>(PhotonNetwork.player, PhotonEnums.Player.Active);
        if(!isActive)
        {
            return;
        }

        Box_WaitingNextRound.instance.Hide();
        PhotonUtility.SetRoomProperties(PhotonEnums.Room.CurCardIndex, 0);

        int myMoney = PlayerUtility.GetPlayerCreditsLeft();

        Hashtable playerProps = PhotonNetwork.player.CustomProperties;
        // Only the property is set here: 5000 credits with a minimum bet of 100 publishes Money
        // 4900 and CurBetMoney 100.
        playerProps[PhotonEnums.Player.Money] = (long)(myMoney - (int)GlobalVariables.MinBetAmount);
        playerProps[PhotonEnums.Player.CurBetMoney] = (int)GlobalVariables.MinBetAmount;
        playerProps[PhotonEnums.Player.TotalBetMoney] = 0;
        playerProps[PhotonEnums.Player.Cards] = string.Empty;
        playerProps[PhotonEnums.Player.NumCards] = 0;
        playerProps[PhotonEnums.Player.Folded] = false;
        playerProps[PhotonEnums.Player.NextRoundIn] = true;
        PhotonNetwork.player.SetCustomProperties(playerProps);

        Box_StartBetting.instance.Show();
		// Every client schedules this call, but SetTotalBankMoney returns at once except on the
		// master.
		Invoke("SetTotalBankMoney", 2);
    }

    void SetTotalBankMoney()
    {
        if (!PhotonNetwork.isMasterClient)
            return;

        int totalBankMoney = 0;
        // The sum covers every player in the room, including those who skipped the round; their
        // CurBetMoney is 0 after RestartGameRoundRPC.
        foreach (PhotonPlayer photonPlayer in PhotonNetwork.playerList)
        {
            totalBankMoney += PhotonUtility.GetPlayerProperties<int>(photonPlayer, PhotonEnums.Player.CurBetMoney);
        }
        PhotonUtility.SetRoomProperties(PhotonEnums.Room.BankMoney, totalBankMoney);
    }

    [PunRPC]
    protected virtual void EndRoundRPC(int[] diceScoresArray)
    {
        Box_StartBetting.instance.Hide();

        StartCoroutine(RoundEndBehavior(diceScoresArray));
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer disconnetedPlayer)
    {
        StartCoroutine(DisconnectedPlayerBehavior(disconnetedPlayer));
    }

    protected virtual IEnumerator DisconnectedPlayerBehavior(PhotonPlayer disconnetedPlayer)
    {
        Hashtable extPlayerCustomProp = disconnetedPlayer.CustomProperties;
        // The slot comes from the departed player's last known properties.
        int playerSlotIndex = PhotonUtility.ParseInt(extPlayerCustomProp, PhotonEnums.Player.SlotIndex);

        string dealerID = PhotonUtility.GetRoomProperties<string>(PhotonEnums.Room.CurDealer);

        AvaterManager.instance.RemoveAvater(playerSlotIndex);

        RemovePlayerFromSlot(playerSlotIndex);
        // Every client removes the avatar and frees the seat, but only the master resets the
        // departed player's properties.
        if (PhotonNetwork.isMasterClient)
        {	
            ResetPlayerProperties(disconnetedPlayer);
        }

        yield break;
    }
}
