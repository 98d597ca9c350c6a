/*
 * Shows the roll prompt for a dice round after a delay and records the local player as the room's
 * last deciding player in the Photon room properties. When the app pauses on the master client,
 * master status is handed to another player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AldaRex;

public class Box_DiceBet : HUDBox {
	public UI_Button btnRoll;
	
	private static Box_DiceBet s_Instance = null;
	private	bool		bIsTimerStarted;

	public static Box_DiceBet instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType ( typeof(Box_DiceBet) ) as Box_DiceBet;
				if (s_Instance == null)
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene." );
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	override protected void Started()
	{
		base.Started ();
		btnRoll.AddEventListener (gameObject, "onRoll", "onSelectionChanged");
	}

	public void Show(float delay){
		// The room property is written immediately, before the delay, so other clients see it
		// while the box is still hidden.
		PhotonUtility.SetRoomProperties(PhotonEnums.Room.LastDecidingPlayer, PhotonNetwork.player.UserId);
		StartCoroutine (ShowWithDelay (delay));
	}

	IEnumerator ShowWithDelay(float delay)
	{
		yield return new WaitForSeconds (delay);
		base.Show ();
	}

	private void onRoll()
	{
		Hide ();
		bIsTimerStarted = false;
	}

	public override void Hide(){
		base.Hide ();
		bIsTimerStarted = false;
	}

	void OnApplicationPause(bool paused){
		if (paused) {
			if (PhotonNetwork.isMasterClient) {
				// Calls SetMasterClient for each other player in turn; with several players, the
				// last non-local player in playerList gets the final call.
				foreach (PhotonPlayer player in PhotonNetwork.playerList) {
					if (PhotonNetwork.player.UserId != player.UserId) {
						PhotonNetwork.SetMasterClient (player);
					}
				}
			}
		} else {
			
		}
	}
}
