/*
 * Runs the five-second betting window. Show starts the coroutine only while bActive is false. The
 * coroutine enables betting and leaves for the menu if a quit is pending. Otherwise it resets room
 * and bet state and counts down from 5 to 1. It then closes betting, and the master client ends
 * the round with three random values.
 */
using System.Collections;
using UnityEngine;

public class Box_StartBetting : HUDBox {
	static Box_StartBetting s_Instance = null;
	public static Box_StartBetting instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_StartBetting)) as Box_StartBetting;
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
		if (!bActive) {
			StartCoroutine (StartBetTimer ());

			bActive = true;
		}

		base.Show ();
	}

	IEnumerator StartBetTimer()
    {
        ChipsManager.instance.RemoveChips(Vector3.zero, -1, true);
		// Bets are allowed from this point until the countdown finishes.
		AnimalsBetManager.instance.bCanBet = true;

		bool bAIQuit = AIGameController.instance.AIShouldQuit ();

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
            PhotonUtility.SetRoomPropertiesArray(new string[]{ PhotonEnums.Room.Cards, PhotonEnums.Room.GameStarted, PhotonEnums.Room.CurBetAmount, PhotonEnums.Room.CurRoundIndex },
                new object[]{ string.Empty, true, (int)GlobalVariables.MinBetAmount, 0 });
		}

		if ((PhotonNetworkManager.instance != null)) {
			PhotonNetworkManager.instance.ResetIdleTime ();
		}

		GlobalVariables.playerBetMoney = 0;

		// Shows 5, 4, 3, 2, 1 for one second each, so betting lasts about five seconds.
		for (int i = 5; i > 0; i--)
		{
			txtTimer.SetText(i.ToString(), false);

			yield return new WaitForSeconds(1);
		}

        Hide();
		AnimalsBetManager.instance.bCanBet = false;

        if (PhotonNetwork.isMasterClient)
        {
			// The integer Range excludes its upper bound, so each value is 0 to 5.
			int randBase = UnityEngine.Random.Range (0, 6);
			int randLeft = UnityEngine.Random.Range (0, 6);
			int randRight = UnityEngine.Random.Range (0, 6);

			PhotonGameManager.instance.EndRound (new int[]{randBase, randLeft, randRight});
        }
    }
}
