/*
 * Fills one row of a multiplayer player list from a Photon player's name and custom properties:
 * current car, wins, losses and ready status.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;

public class PlayerInfo : PoolObject
{
	public Image imgProfile;
	public FontSelector txtName;
	public FontSelector txtCurrentCar;
	public FontSelector txtNoWon;
	public FontSelector txtNoLost;
	public FontSelector txtStatus;


	/// <summary>
	/// The override has an empty body, so the base Started never runs for this row.
	/// </summary>
	protected override void Started () {
	}

	public void Initialise(PhotonPlayer player) {
		ExitGames.Client.Photon.Hashtable data = player.customProperties;

		txtName.SetText (player.name, false);
		txtCurrentCar.SetText (PhotonUtility.ParseString (data, "current_car"), false);
		txtNoWon.SetText (PhotonUtility.ParseInt (data, "no_of_won").ToString (), false);
		txtNoLost.SetText (PhotonUtility.ParseInt (data, "no_of_lost").ToString (), false);
		string status = PhotonUtility.ParseString (data, "status");
		// Only the exact value "ready" shows as a green localised Ready. Any other status shows as
		// a red Pending. Either text is uppercased before display.
		if (status != "ready") {
			status = Localisation.instance.GetText ("ID_Pending");
			txtStatus.SetColor (Color.red);
		}
		else {
			status = Localisation.instance.GetText ("ID_Ready");
			txtStatus.SetColor (Color.green);
		}
		txtStatus.SetText (status.ToUpper (), false);
	}
}
