/*
 * Runs a 3-2-1-GO countdown before a new round. Show starts the coroutine only while bActive is
 * false. The coroutine clears chips and leaves for the menu if a quit is pending. Otherwise the
 * master client resets the room state, the local player is marked active, and after GO the master
 * client starts the round.
 */
using System.Collections;
using UnityEngine;

public class Box_RoundRestart : HUDBox {
	static Box_RoundRestart s_Instance = null;
	public static Box_RoundRestart instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_RoundRestart)) as Box_RoundRestart;
				if (s_Instance == null)
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit() {
		s_Instance = null;
	}

    public FontSelector txtTimer;

	public override void Show ()
	{
		// bActive stops a second countdown from starting if Show is called again while the box is
		// up.
		if (!bActive) {
			StartCoroutine (StartRoundTimer ());

			bActive = true;
		}

		base.Show ();
	}

    IEnumerator StartRoundTimer()
    {
        ChipsManager.instance.RemoveChips(Vector3.zero, -1, true);

		bool bAIQuit = AIGameController.instance.AIShouldQuit ();

		// The pending quit flag is cleared here so it acts once. The menu starts loading and the
		// box hides a second later.
		if (GlobalVariables.bQuitOnNextRound || bAIQuit) {
			GlobalVariables.bQuitOnNextRound = false;

			StartCoroutine (Box_Pause.instance.LoadMenu (1));

			yield return new WaitForSeconds (1);

			Hide ();
			yield break;
		}

        Debug.Log("Starting round timer for round restart : " + PhotonNetwork.player.NickName);

		Box_WaitingPlayers.instance.Hide ();
		Box_WaitingNextRound.instance.Hide ();

        if (PhotonNetwork.isMasterClient)
        {
            // Only the master client writes room properties. It clears the cards, marks the game
            // started, sets the current bet to the minimum and sets the round index to 0.
            PhotonUtility.SetRoomPropertiesArray(new string[]{PhotonEnums.Room.Cards, PhotonEnums.Room.GameStarted, PhotonEnums.Room.CurBetAmount, PhotonEnums.Room.CurRoundIndex},
                new object[]{ string.Empty, true, (int)GlobalVariables.MinBetAmount, 0 });
		}

		if ((PhotonNetworkManager.instance != null)) {
			PhotonNetworkManager.instance.ResetIdleTime ();
		}

        txtTimer.SetText("3", false);

        yield return new WaitForSeconds(1);

		// The local bet is reset one second into the countdown, together with marking the player
		// active for the next round.
		GlobalVariables.playerBetMoney = 0;

		PhotonUtility.SetPlayerPropertiesArray (PhotonNetwork.player, new string[]{ PhotonEnums.Player.Active, PhotonEnums.Player.NextRoundIn },
			new object[]{ true, true });

        txtTimer.SetText("2", false);

        yield return new WaitForSeconds(1);

        txtTimer.SetText("1", false);

        yield return new WaitForSeconds(1);

        txtTimer.SetText("GO", false);

        yield return new WaitForSeconds(1);

        Hide();

        // The round starts only after the box hides, and only from the master client.
        if (PhotonNetwork.isMasterClient)
        {
			PhotonNetworkManager.instance.StartRound ();
        }
    }
}
