/*
 * Lists online Photon friends as buttons that are spawned under a parent transform. SetupMenu
 * collects the online entries of PhotonNetwork.Friends into a table keyed by name, shows a busy
 * indicator and requests those users' player records. callbackFriends hides the indicator,
 * despawns the previous buttons and spawns one button per returned player whose user_id matches a
 * stored friend name. dataFriend is cleared and refilled on every SetupMenu, so the callback
 * matches against the most recent setup.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Menu_SocialRooms : Menu {
	public RectTransform parent;
	public UI_Button btnRefresh;

	/// <summary>
	/// Holds the spawned buttons so the next successful reply can despawn them before building the
	/// new list.
	/// </summary>
	ArrayList roomsList = new ArrayList();
	/// <summary>
	/// Maps a friend's Photon name to its FriendInfo; the callback looks players up here by
	/// user_id, so names and user IDs must be the same strings to match.
	/// </summary>
	Hashtable dataFriend = new Hashtable();

	protected override void Started() {
		base.Started();
		// The method names are passed as strings, so renaming onRefresh breaks the binding without
		// a compile error.
		btnRefresh.AddEventListener(gameObject, "onRefresh", "onSelectionChanged");
	}

// Functions //
	public override void SetupMenu() {
		base.SetupMenu();
		List<string> friendList = new List<string>();
		dataFriend.Clear();
		// When Friends is null, no request is sent and the existing buttons stay.
		if (PhotonNetwork.Friends != null) {
			foreach(FriendInfo friendInfo in PhotonNetwork.Friends) {
				if (friendInfo.IsOnline) {
					friendList.Add(friendInfo.Name);
					dataFriend[friendInfo.Name] = friendInfo;
				}
			}
			BusyIndicatorBox.instance.ShowWithoutBackground();
			// The reply is handled by callbackFriends, which also hides the busy indicator.
			PR_Player.GetPlayersFromUserIDs(friendList, 15, string.Empty, 1, callbackFriends);
		}
	}

	protected override void onBack() {
		DestroyMenu();
		MainMenuManager.instance.CreateBox(MenuType.MainMenu);
	}

	// Networking //
	
	private void onRefresh() {
		
	}
	
	private int callbackFriends(WWW www) {
		BusyIndicatorBox.instance.Hide();
		// A network error, a missing code or any code other than 200 leaves the current buttons
		// untouched.
		if (String.IsNullOrEmpty(www.error)) {
			int errorCode = -1;
			JObject jsonReply;
			jsonReply = JObject.Parse(www.text);
			if (jsonReply != null && jsonReply["code"] != null) {
				errorCode = PR_Utility.ParseInt(jsonReply, "code");
				if (errorCode == 200) {
					JArray players = PR_Utility.ParseArray(jsonReply, "players", 0);
					
					// Delete data
					foreach (FriendRoomSelectionButton item in roomsList) {
				   		item.DeSpawn();
				    }
					roomsList.Clear();
					
					// Add list
					foreach (JObject jsonResult in players) {
						PR_Player player = new PR_Player(jsonResult);
						FriendInfo friendInfo = GetFriendInfoFromPlayerID(player.user_id);
						// A player whose user_id is not an online friend from the last setup gets
						// no button.
						if (friendInfo != null) {
							FriendRoomSelectionButton roomsListItem = SpawnManager.instance.SpawnFriendRoomSelectionButton();
							roomsListItem.Initialise(friendInfo, player);
							roomsListItem.transform.SetParent(parent, false);
							// Scale and position are reset after parenting so each button starts
							// at unit scale at the parent's origin.
							roomsListItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
							roomsListItem.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
							roomsList.Add(roomsListItem);
						}
					}
				}
			}
		}
		// The return value is always 0.
		return 0;
	}

	/// <summary>
	/// Returns null for an ID not in dataFriend.
	/// </summary>
	FriendInfo GetFriendInfoFromPlayerID(string playerUserID) {
		if (dataFriend.Contains(playerUserID)) {
			return (FriendInfo)dataFriend[playerUserID];
		}
		return null;
	}

}
