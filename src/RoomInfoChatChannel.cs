/*
 * Chat channel component that turns messages from friends in the same application into
 * online-status popups and into room join and leave updates in the menu chat.
 */
using PhotonChatUI;
using System.Collections.Generic;
using AldaRex;
using UnityEngine;

public class RoomInfoChatChannel : ChatChannel {
    public string _channelName = string.Empty;

    public override string ChannelName
	{
		// The name is fixed, so every instance reports this channel name whatever _channelName
		// holds.
		get { return "room_info_chat_channel"; }
	}

	public override string DisplayName {
		get
		{
			return "RoomInfo";
		}
	}

	public static RoomInfoChatChannel Create(string channelName, GameObject gameObject)
	{
		// A component is added only when no public channel by that name exists yet; otherwise
		// nothing is added and null is returned.
		if (!ChatManager.Instance.ExistsPublicChannel(channelName))
		{
            RoomInfoChatChannel channel = gameObject.AddComponent<RoomInfoChatChannel>();
			channel._channelName = channelName;
			return channel;
		}
		return null;
	}

	public override void OnUpdateMessages(string[] senders, object[] messages)
	{
		// Each element must be a Dictionary<string, string>, because foreach casts it and throws
		// on anything else.
		foreach (Dictionary<string, string> dict in (object[])messages)
		{
			ChatMessage message = new ChatMessage(dict);
            // Messages from another application, from this player or from a non-friend are
            // skipped. Types not listed below fall through the switch unhandled.
            if (message.application != PR_Config.instance.appSKU || message.player_id == PR_Player.Player.my_id || !PR_User.IsFriend(message.sender_user_id)) {
                continue;
            }
            switch (message.type) {
            case "checkin_online_status":
                PR_User playerNew = new PR_User(Newtonsoft.Json.Linq.JObject.Parse(dict.toJson()));
                playerNew.name = message.player_name;
                Box_ShowOnlineStatus.instance.Show(playerNew);
                break;
            case "join_room":
                MenuChatManager.instance.PlayerJoinRoom(message.user_id, message.myRoomInfo);
                break;
            case "leave_room":
                MenuChatManager.instance.PlayerLeaveRoom(message.user_id);
                break;
            }
		}
	}

	public override void OnSubscribed()
    {
        Debug.Log("Subscribed to Social Chat Channel!");
	}

	public override void OnUnsubscribed() {
        Debug.Log("Unsubscribed to Social Chat Channel!");
	}
}
