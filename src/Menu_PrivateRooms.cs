using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The private rooms (MenuType.PrivateRoomsMenu): the lobby's rooms that RoomInfoManager.CreatePrivateRoom
/// made, each a RoomSelectionButton to join, and a button that opens Box_CreateNewPrivateRoom, whose back
/// returns here.
/// </summary>
public class Menu_PrivateRooms : Menu {
	public RectTransform parent;
	public UI_Button btnCreateRoom;

	List<RoomSelectionButton> roomsList = new List<RoomSelectionButton>();

	protected override void Started() {
		base.Started();
		btnCreateRoom.AddEventListener(gameObject, "onCreateRoom", "onSelectionChanged");
	}

	public override void SetupMenu() {
		base.SetupMenu();

		foreach (RoomSelectionButton item in roomsList) {
			item.DeSpawn();
		}
		roomsList.Clear();

		foreach (RoomInfo roomInfo in PhotonNetwork.GetRoomList()) {
			if (PhotonUtility.GetRoomProperties<string>(roomInfo, PhotonEnums.Room.Environment) == "Private") {
				RoomSelectionButton item = SpawnManager.instance.SpawnRoomSelectionButton(Vector3.zero);
				item.Initialise(roomsList.Count, roomInfo);
				item.transform.SetParent(parent, false);
				item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				roomsList.Add(item);
			}
		}
	}

	void onCreateRoom() {
		DestroyMenu();
		Box_CreateNewPrivateRoom.instance.Show();
	}
}
