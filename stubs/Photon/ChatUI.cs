// Stand-in of the "Photon Chat UI" asset (namespace PhotonChatUI) in the game's modified form: its manager is
// ChatManager (base of the game's MenuChatManager) and ChatChannel the base of the game's channel handlers.
// The game's ChatChannelType enum lives in src, which this assembly cannot name, so CreateOrJoinChannel takes
// it as an Enum and reads its name ("Private" channels are private chats with the user of that name).
using System;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon.Chat;

namespace PhotonChatUI
{
	public class ChatManager : MonoBehaviour, IChatClientListener
	{
		static ChatManager current;

		public ChatChannel chatChannel;
		public ChatClient chatClient;

		AuthenticationValues authValues;
		readonly Dictionary<string, ChatChannel> channels = new Dictionary<string, ChatChannel>();
		readonly HashSet<string> privateChannels = new HashSet<string>();

		public static ChatManager Instance
		{
			get
			{
				if (current == null)
					current = FindObjectOfType(typeof(ChatManager)) as ChatManager;
				return current;
			}
		}

		public ChatState State
		{
			get { return chatClient == null ? ChatState.Uninitialized : chatClient.State; }
		}

		public bool Connect(AuthenticationValues authValues)
		{
			this.authValues = authValues;
			if (chatClient == null)
				chatClient = new ChatClient(this);
			return chatClient.Connect(string.Empty, "1.0", authValues);
		}

		// Connects as the last user given to Connect, else as PUN's user.
		public void ConnectToChatServer()
		{
			Connect(authValues ?? PhotonNetwork.AuthValues ?? new AuthenticationValues(PhotonNetwork.player.NickName));
		}

		void Update()
		{
			if (chatClient != null)
				chatClient.Service();
		}

		// Publishes on chatChannel; false when there is none or the client cannot chat.
		public bool PublishMessage(object message)
		{
			return chatChannel != null && chatClient != null && Publish(chatChannel, message);
		}

		public void PublishMessage(ChatChannel channel, object message)
		{
			if (channel != null && chatClient != null)
				Publish(channel, message);
		}

		// The channel handler is the ChatChannel on the given prefab instance; it hears the channel's messages
		// once subscribed.
		public ChatChannel CreateOrJoinChannel(string channelName, Enum type, bool joinWhenSubscribed, GameObject prefab)
		{
			ChatChannel channel;
			if (channels.TryGetValue(channelName, out channel) && channel != null)
				return channel;
			channel = prefab.GetComponent<ChatChannel>();
			channels[channelName] = channel;
			if (type.ToString() == "Private")
				privateChannels.Add(channelName);
			else if (chatClient != null)
				chatClient.Subscribe(new string[] { channelName });
			return channel;
		}

		public bool ExistsPublicChannel(string channelName)
		{
			return channels.ContainsKey(channelName) && !privateChannels.Contains(channelName);
		}

		protected virtual void onPhotonChatConnected(bool val)
		{
		}

		protected virtual void onPhotonChatDisconnected(bool val)
		{
		}

		bool Publish(ChatChannel channel, object message)
		{
			foreach (KeyValuePair<string, ChatChannel> entry in channels)
				if (entry.Value == channel)
					return privateChannels.Contains(entry.Key) ? chatClient.SendPrivateMessage(entry.Key, message) : chatClient.PublishMessage(entry.Key, message);
			return false;
		}

		ChatChannel Channel(string channelName)
		{
			ChatChannel channel;
			channels.TryGetValue(channelName, out channel);
			return channel;
		}

		// Channels made before the connection came up are subscribed now.
		void IChatClientListener.OnConnected()
		{
			List<string> publicChannels = new List<string>();
			foreach (string channelName in channels.Keys)
				if (!privateChannels.Contains(channelName))
					publicChannels.Add(channelName);
			if (publicChannels.Count > 0)
				chatClient.Subscribe(publicChannels.ToArray());
			onPhotonChatConnected(true);
		}

		void IChatClientListener.OnChatStateChange(ChatState state)
		{
		}

		void IChatClientListener.OnGetMessages(string channelName, string[] senders, object[] messages)
		{
			ChatChannel channel = Channel(channelName);
			if (channel != null)
				channel.OnUpdateMessages(senders, messages);
		}

		// Goes to the private channel named after the other user.
		void IChatClientListener.OnPrivateMessage(string sender, object message, string channelName)
		{
			string otherUser = sender == chatClient.UserId ? channelName.Substring(channelName.IndexOf(':') + 1) : sender;
			ChatChannel channel = privateChannels.Contains(otherUser) ? Channel(otherUser) : null;
			if (channel != null)
				channel.OnUpdateMessages(new string[] { sender }, new object[] { message });
		}

		void IChatClientListener.OnSubscribed(string[] channelNames, bool[] results)
		{
			for (int i = 0; i < channelNames.Length; i++)
			{
				ChatChannel channel = Channel(channelNames[i]);
				if (results[i] && channel != null)
					channel.OnSubscribed();
			}
		}
	}

	// Gets its channel's messages: each element of messages is what the sender published (the game sends
	// Dictionary<string, string>).
	public abstract class ChatChannel : MonoBehaviour
	{
		public virtual string ChannelName { get { return name; } }
		public virtual string DisplayName { get { return ChannelName; } }

		public virtual void OnUpdateMessages(string[] senders, object[] messages)
		{
		}

		public virtual void OnSubscribed()
		{
		}

		public virtual void OnUnsubscribed()
		{
		}
	}
}
