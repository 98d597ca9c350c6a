using PhotonChatUI;
using AldaRex;

/// <summary>
/// Handler of the lobby's public channel (MenuChatManager.objChannelPublic): passes the channel's messages and
/// subscription on through PhotonChat_Events, where Box_Chat listens.
/// </summary>
public class PublicChatChannel : ChatChannel
{
	public override string ChannelName
	{
		get { return "public_chat_channel"; }
	}

	public override string DisplayName
	{
		get { return "Public"; }
	}

	public override void OnUpdateMessages(string[] senders, object[] messages)
	{
		PhotonChat_Events.FireUpdateMessagesEvent(senders, messages);
	}

	public override void OnSubscribed()
	{
		PhotonChat_Events.FireChannelSubscribed(this);
	}

	public override void OnUnsubscribed()
	{
		PhotonChat_Events.FireChannelUnsubscribed(this);
	}
}
