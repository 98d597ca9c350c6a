/*
 * Form that creates a private room. The name is required. Either password field being filled
 * requires both to match. It then asks RoomInfoManager to create a room using the current game
 * type, the currency, the entry fee slider and the password. When Photon_Events reports the room
 * was created, it opens the dice lobby. The track buttons cycle curTrackIndex with wrap-around.
 */
using UnityEngine;
using AldaRex;

public class CreateNewRoomMenu : Menu {

	public UnityEngine.UI.InputField inputName, inputPassword, inputPasswordConfirm;

	public UI_Slider sliderPlayers;
	public UI_Slider sliderEntryFees;
	public UI_Slider sliderLaps;

	public UnityEngine.UI.Text txtTrackName, txtTrackInfo;

	public UI_Button btnCreateNewRoom;
	public UI_Button btnNextTrack;
	public UI_Button btnPreviousTrack;

	public UnityEngine.UI.Image imgTrack;

	int curTrackIndex;
	int totalTracks;

	protected override void Started() {
		base.Started();

		btnCreateNewRoom.AddEventListener(gameObject, "onCreateNewRoom", "onSelectionChanged");
		btnNextTrack.AddEventListener(gameObject, "onNextTrack", "onSelectionChanged");
		btnPreviousTrack.AddEventListener(gameObject, "onPreviousTrack", "onSelectionChanged");

		sliderLaps.AddEventListener(gameObject, "onLapsChanged");
	}

	public override void SetupMenu() {
		base.SetupMenu();

		UpdateTrackInfo();
	}

	protected override void onBack() {
		MainMenuManager.instance.CreateBox(MenuType.JoinRoomsMenu);
	}

	protected override void OnScriptEnable() {
		base.OnScriptEnable();

		// Subscribed on enable and removed on disable, so a hidden menu does not react to rooms
		// created elsewhere.
		Photon_Events.onCreatedRoom += onCreatedRoom;
	}

	protected override void OnScriptDisable() {
		base.OnScriptDisable();

		Photon_Events.onCreatedRoom -= onCreatedRoom;
	}

	void onCreatedRoom(bool val) {
		MainMenuManager.instance.CreateBox(MenuType.DiceLobbyMenu);
	}

	void onCreateNewRoom() {
		if(string.IsNullOrEmpty(inputName.text) == true) {
			UI_MessageBox.instance.Show(gameObject, "Error!", "You must give a room name to continue", MessageBoxType.OK, -1, false);
			return;
		}
		// Both fields empty means no password. Filling only one fails the match check.
		if(!string.IsNullOrEmpty(inputPassword.text) || !string.IsNullOrEmpty(inputPasswordConfirm.text)) {
			if(inputPassword.text != inputPasswordConfirm.text) {
				UI_MessageBox.instance.Show(gameObject, "Warning!", "Passwords doesn't match", MessageBoxType.OK, -1, false);
				return;
			}
		}

		BusyIndicatorBox.instance.Show ();
		// bIsCoins false selects a gem room. The slider value is truncated to int.
		RoomInfoManager.instance.CreatePrivateRoom(GlobalVariables.gameType, inputName.text, !GlobalVariables.bIsCoins, (int)sliderEntryFees.Value, inputPassword.text);
	}

	void onNextTrack() {
		curTrackIndex++;
		// Wraps forward. For example, with 3 tracks, index 2 goes to 0.
		if(curTrackIndex >= totalTracks) {
			curTrackIndex = 0;
		}

		UpdateTrackInfo();
	}

	void onPreviousTrack() {
		curTrackIndex--;
		if(curTrackIndex < 0) {
			// Wraps backward. Index 0 goes to totalTracks minus 1.
			curTrackIndex = totalTracks-1;
		}

		UpdateTrackInfo();
	}

	void onLapsChanged() {
		UpdateTrackInfo();
	}

	void UpdateTrackInfo() {
	}
}
