/*
 * Chat channel component for the social channel. It filters and dispatches friends' messages into
 * online-status popups and room join and leave updates. Once subscribed, it starts the chat box's
 * custom activation coroutine.
 */
using PhotonChatUI;
using System.Collections.Generic;
using AldaRex;
using UnityEngine;

public class SocialChatChannel : ChatChannel
{
	public string _channelName = string.Empty;

	public override string ChannelName
	{
        // The name is fixed; the _channelName set by Create does not change it.
        get { return "social_chat_channel"; }
	}

	public override string DisplayName {
		get
		{
            return "Social";
		}
	}

	public static SocialChatChannel Create(string channelName, GameObject gameObject)
	{
		if (!ChatManager.Instance.ExistsPublicChannel(channelName))
		{
			SocialChatChannel channel = gameObject.AddComponent<SocialChatChannel>();
			channel._channelName = channelName;
			return channel;
		}
		return null;
	}

	public override void OnUpdateMessages(string[] senders, object[] messages)
	{
		foreach (Dictionary<string, string> dict in (object[])messages)
		{
			ChatMessage message = new ChatMessage(dict);
            // PR_Player.Player is checked first so my_id is never read before a player exists.
            if (PR_Player.Player == null || message.application != PR_Config.instance.appSKU || message.player_id == PR_Player.Player.my_id || !PR_User.IsFriend(message.sender_user_id)) {
                continue;
            }
            switch (message.type) {
            case "checkin_online_status":
                // The raw dictionary is re-parsed as JSON to build the user, and the name is then
                // taken from the message's player name.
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
		// The coroutine runs on this component, so it stops if this GameObject is deactivated or
		// the component is destroyed.
		StartCoroutine(Box_Chat.instance.MakeCustomChatActivate());
	}

	public override void OnUnsubscribed()
    {
        Debug.Log("Unsubscribed to Social Chat Channel!");
	}
}
