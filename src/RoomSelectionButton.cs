/*
 * Lists one Photon room as a pooled row with its name, player count, lock state, bet currency,
 * bank money and minimum bet. Join checks the player's balance against three times the minimum
 * bet. It then shows a password box for locked rooms or joins directly by room name.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomSelectionButton : PoolObject
{
	public FontSelector txtName;
	public FontSelector txtNumPlayers;
	public FontSelector txtBankMoney;
	public FontSelector txtMinimumBet;
	public UI_Button btnJoin;

	public UI_Image imgIcon;
	public Sprite defaultSprite;
	public GameObject objLock;
	public GameObject objUnlock;
	public GameObject objCoins;
	public GameObject objGems;

	protected RoomInfo roomInfo;
	protected UnityEngine.Networking.Match.MatchInfoSnapshot matchInfo;
	protected int minBet;

	/// <summary>
	/// Unlike most rows, this override does not call base.Started.
	/// </summary>
	protected override void Started() {
		btnJoin.AddEventListener (gameObject, "onJoin", "onSelectionChanged");
	}

	public void Initialise(int index, RoomInfo roomInfo) {
		this.roomInfo = roomInfo;
		objGems.SetActive (false);
		objCoins.SetActive (false);
		objLock.SetActive (false);
		objUnlock.SetActive (false);

		// txtName may be left unassigned. Every other text field is used without a check.
		if (txtName != null) {
			txtName.SetText (roomInfo.Name, false);
		}

		txtNumPlayers.SetText (string.Format ("Players : {0}/{1}", roomInfo.PlayerCount, roomInfo.MaxPlayers), false);
		string password = PhotonUtility.ParseString (roomInfo.CustomProperties, "password");
        if (!string.IsNullOrEmpty (password)) {
			objLock.SetActive (true);
		}
		else {
			objUnlock.SetActive (true);
		}

		string betType = PhotonUtility.GetRoomProperties<string> (roomInfo, PhotonEnums.Room.BetType);
		// Any bet type other than "gems" shows the coin icon.
		if (betType == "gems") {
			objGems.SetActive (true);
		}
		else {
			objCoins.SetActive (true);
		}

		int maxBankMoney = PhotonUtility.GetRoomProperties<int> (roomInfo, PhotonEnums.Room.MaxBankMoney);

        minBet = PhotonUtility.GetRoomProperties<int>(roomInfo, PhotonEnums.Room.MinimumBet);
		txtBankMoney.SetText (maxBankMoney.ToString (), false);
        txtMinimumBet.SetText ("Min Bet : " + minBet.ToString(), false);

		string roomFbId = PhotonUtility.GetRoomProperties<string> (roomInfo, PhotonEnums.Room.FBID);
		imgIcon.AssignDefault (defaultSprite);
		if (roomFbId != string.Empty) {
			imgIcon.LoadImage (roomFbId, true);
		}
	}

	protected virtual void onJoin() {
        // The global minimum bet is set before the balance check, so it stays changed even when
        // the join is refused.
        GlobalVariables.MinBetAmount = minBet;
        if (!CanJoinRoom ()) { return; }

		object password = PhotonUtility.GetRoomProperties (roomInfo, PhotonEnums.Room.Password);
		// A null or empty password joins at once by room name.
		if (password != null && !string.IsNullOrEmpty ((string)password)) {
			Box_Password.instance.Show (roomInfo);
		}
		else {
			RoomInfoManager.instance.JoinRoom (roomInfo.Name);
		}
	}

	/// <summary>
	/// The balance is in gems for a gems room and in credits otherwise. With a minimum bet of 500,
	/// a player needs at least 1500 to join.
	/// </summary>
	private bool CanJoinRoom() {
		int max_bet = 3;
		var cp = GlobalVariables.Player;
		int need_credits = (int)GlobalVariables.MinBetAmount * max_bet;
        int credits = (int)(PhotonUtility.GetRoomProperties<string> (roomInfo, PhotonEnums.Room.BetType) == "gems" ? cp.gems : cp.credits);

		if (credits < need_credits) {
			ToastBox.instance.Show ("ID_NotEnoughCredits", true);
			return false;
		}
		return true;
	}
}
