/*
 * Lobby row for one room price tier. It shows whether the room costs coins or gems and keeps the
 * live player count current through a Messenger event. A click goes through a rooted-device check,
 * then a Photon connection check with an automatic reconnect and retry. Next comes a balance check
 * that needs three times the stake. Last, it sets the global match settings and joins a random
 * room. The two flags hold state between calls: bConnectingToPhotonNetwork links the reconnect
 * coroutine to the connect event, and bAllowRootPhone keeps a server's root approval for later
 * clicks.
 */
using UnityEngine;
using System;
using System.Collections;
using AldaRex;
using Newtonsoft.Json.Linq;

public class RoomInfoItem : PoolObject
{
	public Sprite defaultSprite;
	public UI_Image imgIcon;
	public UI_Button btnItem;
	public GameObject objCoin;
	public GameObject objGem;
    public FontSelector txtAmount;
    public FontSelector txtPlayers;

	private PR_RoomInfo roomInfo;
	private EnvironmentType environmentType;
	private bool bConnectingToPhotonNetwork;
    private int requiredCoins;
    private int requiredGems;
	private bool bAllowRootPhone;

	protected override void Started () {
		base.Started ();
		btnItem.AddEventListener (gameObject, "onItemClicked", "onSelectionChanged");
	}

	/// <summary>
	/// Subscriptions last only while the row is enabled. OnDisable removes both, so pooled rows
	/// that are switched off get no events.
	/// </summary>
	private void OnEnable() {
		Photon_Events.onPhotonNetworkConnected += onPhotonNetworkConnected;
		Messenger<bool>.AddListener ("RoomInfoUpdated", RoomInfoUpdated);
	}

	private void OnDisable() {
		Photon_Events.onPhotonNetworkConnected -= onPhotonNetworkConnected;
		Messenger<bool>.RemoveListener ("RoomInfoUpdated", RoomInfoUpdated);
	}

	/// <summary>
	/// Ignores its argument. The count comes for the global game type and this row's environment.
	/// </summary>
	private void RoomInfoUpdated(bool val) {
		txtPlayers.SetText (PhotonRoomInfoManager.instance.GetPlayersCount (GlobalVariables.gameType, environmentType).ToString (), true);
	}

	/// <summary>
	/// Acts only when this row started a reconnect. The flag is cleared before the retry, so the
	/// coroutine's own later check does not retry a second time.
	/// </summary>
	private void onPhotonNetworkConnected(bool val) {
        if (bConnectingToPhotonNetwork)
        {
            bConnectingToPhotonNetwork = false;
            onItemClicked();
        }
	}

	public void Initialise(PR_RoomInfo roomInfo) {
		// While the global controller type is Bot, the room cannot be picked.
		if (GlobalVariables.controllerType == ControllerType.Bot) {
			btnItem.SetInteractable (false);
		}
		else {
			btnItem.SetInteractable (true);
		}
		this.roomInfo = roomInfo;
		this.environmentType = roomInfo.environmentType;
        objCoin.SetActive(false);
        objGem.SetActive(false);

        string minString = Localisation.instance.GetText("ID_Minimum");

        // A gem price wins for display. Otherwise the coin icon and coin amount show, even if
        // coins is zero.
        if (roomInfo.gems > 0)
        {
            objGem.SetActive(true);
            txtAmount.SetText(MyUtility.toShortCurrency(roomInfo.gems, true), true);
        }
        else
        {
            objCoin.SetActive(true);
            txtAmount.SetText(MyUtility.toShortCurrency(roomInfo.coins, true), true);
        }


        string allPlayers = Localisation.instance.GetText("ID_Players");
		// This placeholder is replaced at once by the RoomInfoUpdated call at the end of
		// Initialise.
		txtPlayers.SetText ("----", true);

		imgIcon.AssignDefault (defaultSprite);
		imgIcon.LoadImage (roomInfo.image_url, false);

		RoomInfoUpdated (true);
	}

	private void onItemClicked() {
        // On a rooted device, the server is asked for an exclusion first. callbackCheckRootPhones
        // calls this method again once approval sets bAllowRootPhone.
        if (PR_NativeWrapper.IsDeviceRooted() && !bAllowRootPhone) {
            PR_PlayerBase.CheckRootExclusions(callbackCheckRootPhones);
            return;
        }

        // A client that is not ready but still reports the Connected state is disconnected before
        // the reconnect. The return leaves the rest of the click to the retry.
        if (!PhotonNetwork.connected) {
            if (PhotonNetwork.connectionState == ConnectionState.Connected) {
                PhotonNetwork.Disconnect ();
            }

			    StartCoroutine (ReconnectBehaviour ());
            return;
        }

        // Entry needs three times the stake. For coins = 1000, requiredCoins = 3000, and a player
        // with 2500 credits sees the warning. Code 3 makes onMessageBoxOKClicked open the coin
        // store.
        if (roomInfo.coins > 0)
        {
            requiredGems = 0;
            requiredCoins = roomInfo.coins * 3;
            if (GlobalVariables.Player.credits < requiredCoins)
            {
                string title = Localisation.instance.GetText("ID_Warning");
                string desc = string.Format(Localisation.instance.GetText("ID_NotEnoughCreditsForRoom"), requiredCoins);
                UI_MessageBox.instance.Show(gameObject, title, desc, MessageBoxType.OK_CANCEL, 3);
                return;
            }
        }

        // A room priced in both coins and gems ends with requiredCoins reset to 0 and only the gem
        // requirement kept. Code 4 leads to the gem store.
        if (roomInfo.gems > 0)
        {
            requiredCoins = 0;
            requiredGems = roomInfo.gems * 3;
            if (GlobalVariables.Player.gems < requiredGems)
            {
                string title = Localisation.instance.GetText("ID_Warning");
                string desc = string.Format(Localisation.instance.GetText("ID_NotEnoughGemsForRoom"), requiredGems);
                UI_MessageBox.instance.Show(gameObject, title, desc, MessageBoxType.OK_CANCEL, 4);
                return;
            }
        }

        BusyIndicatorBox.instance.Show();


        GlobalVariables.environment = roomInfo.environmentType;
		GlobalVariables.tournament_id = roomInfo.tournament_id;
		GlobalVariables.clanwar_id = roomInfo.clanwar_id;
        GlobalVariables.secondary_type = roomInfo.secondary_type;
        // The minimum bet prefers coins when coins > 0. The display in Initialise prefers gems.
        if (roomInfo.coins > 0)
        {
            GlobalVariables.MinBetAmount = roomInfo.coins;
            GlobalVariables.bIsCoins = true;
        }
        else
        {
            GlobalVariables.MinBetAmount = roomInfo.gems;
            GlobalVariables.bIsCoins = false;
        }

        PhotonRoomInfoManager.instance.InitialiseCardGameScripts();
        // requiredAmount is the gem requirement when there is one, otherwise the coin requirement.
        int requiredAmount = requiredCoins;
        if (requiredGems > 0)
            requiredAmount = requiredGems;

        // The badge URL is written to the local Photon player's properties before the join
        // request.
        string badgeURL = GlobalVariables.Player.key_value_data.ParseString("badge_url", false);
        PhotonUtility.SetPlayerProperties(PhotonNetwork.player, PhotonEnums.Player.BadgeURL, badgeURL);
        // The second argument is true for a gem room.
        RoomInfoManager.instance.JoinRandomRoom (GlobalVariables.environment, (roomInfo.gems > 0), requiredAmount);
	}

	/// <summary>
	/// Shows a toast and a busy indicator, then waits 2 s before connecting. After 3 s more it
	/// retries the click only if the connect event has not already done so and Photon reports
	/// Connected. If neither holds, bConnectingToPhotonNetwork stays set, so a later connect event
	/// still retries.
	/// </summary>
	private IEnumerator ReconnectBehaviour() {
        ToastBox.instance.Show("ID_Reconnecting", false);

        bConnectingToPhotonNetwork = true;
        BusyIndicatorBox.instance.ShowWithoutBackground();
		yield return new WaitForSeconds (2);
		MenuPhotonNetworkManager.instance.Connect ();
		yield return new WaitForSeconds (3);
		if (bConnectingToPhotonNetwork && PhotonNetwork.connectionState == ConnectionState.Connected) {
			onItemClicked ();
		}
    }

    /// <summary>
    /// Maps the codes passed to UI_MessageBox in onItemClicked: 3 opens the coin store and 4 opens
    /// the gem store.
    /// </summary>
    private void onMessageBoxOKClicked(int returnedCode) {
        if (returnedCode == 3) {
            Box_BottomBar.instance.GoToStore(ShopItemType.Coins);
        }
        else if (returnedCode == 4) {
            Box_BottomBar.instance.GoToStore(ShopItemType.Gems);
        }
    }

	/// <summary>
	/// Only a reply with both message and code keys counts. A success code allows this row's later
	/// clicks and retries at once. Any other code shows the rooted-phone warning. Parse errors are
	/// swallowed, and the method returns 0 in every case.
	/// </summary>
	private int callbackCheckRootPhones(WWW www) {
		JObject data = new JObject ();
		int code = -1;
		try {
			data = JObject.Parse (www.text);
			if (data != null) {
				if ((data ["message"] != null) && (data ["code"] != null)) {
					code = data.ParseInt ("code");
					if (code == (int)HttpCode.KEY_SUCCESS) {
						bAllowRootPhone = true;
						onItemClicked ();
					}
					else {
						bAllowRootPhone = false;
						UI_MessageBox.instance.Show (gameObject, "ID_Warning", "ID_PhoneRootedMessage", MessageBoxType.OK, -1, true);
					}

				}
			}

		} catch (Exception) {
		}

		return 0;
	}
}
