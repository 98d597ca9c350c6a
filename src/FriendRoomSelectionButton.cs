using UnityEngine;
using AldaRex;

/// <summary>
/// Pooled row of Menu_SocialRooms: an online friend and the Photon room it plays in, joined on tap.
/// </summary>
public class FriendRoomSelectionButton : PoolObject
{
	public FontSelector txtName;
	public FontSelector txtRoomName;
	public UI_Button btnJoin;
	public UI_Image imgIcon;
	public Sprite defaultSprite;

	protected FriendInfo friendInfo;
	protected PR_Player player;

	protected override void Started() {
		btnJoin.AddEventListener (gameObject, "onJoin", "onSelectionChanged");
	}

	public void Initialise(FriendInfo friendInfo, PR_Player player) {
		this.friendInfo = friendInfo;
		this.player = player;

		txtName.SetText (player.name, false);
		txtRoomName.SetText (friendInfo.Room, false);

		imgIcon.AssignDefault (defaultSprite);
		if (player.fb_id != string.Empty) {
			imgIcon.LoadImage (player.fb_id, true);
		}

		// Only a friend who is in a room can be followed.
		btnJoin.SetInteractable (friendInfo.IsInRoom);
	}

	protected virtual void onJoin() {
		RoomInfoManager.instance.JoinRoom (friendInfo.Room);
	}
}
