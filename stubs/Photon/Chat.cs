// Stand-in of Photon Chat (ExitGames.Client.Photon.Chat): ChatClient and its listener over ChatServer, the
// stand-in's own in-process chat server (not part of Photon). Everything a client gets - connection, subscribe
// results, channel and private messages (its own included, as Photon sends them back) - reaches its listener
// when the client's Service() runs. No disconnecting or unsubscribing: nothing in the game asks for it.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon.Chat
{
	public enum ChatState { Uninitialized, ConnectingToFrontEnd, ConnectedToFrontEnd, Disconnected }

	public interface IChatClientListener
	{
		void OnConnected();
		void OnChatStateChange(ChatState state);
		void OnGetMessages(string channelName, string[] senders, object[] messages);
		void OnPrivateMessage(string sender, object message, string channelName);
		void OnSubscribed(string[] channels, bool[] results);
	}

	public class ChatClient
	{
		readonly IChatClientListener listener;
		internal readonly HashSet<string> channels = new HashSet<string>();
		internal readonly Queue<Action> incoming = new Queue<Action>();

		public ChatClient(IChatClientListener listener)
		{
			this.listener = listener;
		}

		public ChatState State { get; private set; }
		public string UserId { get; private set; }
		public bool CanChat { get { return State == ChatState.ConnectedToFrontEnd; } }

		public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
		{
			if (State != ChatState.Uninitialized && State != ChatState.Disconnected)
				return false;
			UserId = authValues != null && !string.IsNullOrEmpty(authValues.UserId) ? authValues.UserId : Guid.NewGuid().ToString();
			SetState(ChatState.ConnectingToFrontEnd);
			incoming.Enqueue(() =>
			{
				ChatServer.clients.Add(this);
				SetState(ChatState.ConnectedToFrontEnd);
				listener.OnConnected();
			});
			return true;
		}

		public void Service()
		{
			for (int count = incoming.Count; count > 0 && incoming.Count > 0; count--)
				incoming.Dequeue()();
		}

		public bool Subscribe(string[] channels)
		{
			if (!CanChat)
				return false;
			foreach (string channel in channels)
				this.channels.Add(channel);
			bool[] results = new bool[channels.Length];
			for (int i = 0; i < results.Length; i++)
				results[i] = true;
			incoming.Enqueue(() => listener.OnSubscribed(channels, results));
			return true;
		}

		public bool PublishMessage(string channelName, object message)
		{
			if (!CanChat)
				return false;
			ChatServer.Publish(channelName, UserId, message);
			return true;
		}

		public bool SendPrivateMessage(string target, object message)
		{
			if (!CanChat)
				return false;
			ChatServer.SendPrivate(UserId, target, message);
			return true;
		}

		void SetState(ChatState state)
		{
			State = state;
			incoming.Enqueue(() => listener.OnChatStateChange(state));
		}

		internal void Receive(Action delivery)
		{
			incoming.Enqueue(delivery);
		}

		internal IChatClientListener Listener { get { return listener; } }
	}

	// Not part of Photon: the stand-in's chat server, for hosts and tests.
	public static class ChatServer
	{
		static ChatServer()
		{
			UnityEngine.StandIn.Engine.Resetting += Reset;
		}

		internal static readonly List<ChatClient> clients = new List<ChatClient>();

		// Every message published or sent privately, in order (target is null for a channel message).
		public static readonly List<ChatServerMessage> messages = new List<ChatServerMessage>();

		// Publishes on a channel as the given sender (another user, when a test calls it).
		public static void Publish(string channelName, string sender, object message)
		{
			messages.Add(new ChatServerMessage { channel = channelName, sender = sender, message = message });
			foreach (ChatClient client in clients.ToArray())
				if (client.channels.Contains(channelName))
				{
					ChatClient receiver = client;
					object received = Copy(message);
					receiver.Receive(() => receiver.Listener.OnGetMessages(channelName, new string[] { sender }, new object[] { received }));
				}
		}

		// A private message goes to the target and back to the sender, on the channel "sender:target".
		public static void SendPrivate(string sender, string target, object message)
		{
			string channelName = sender + ":" + target;
			messages.Add(new ChatServerMessage { channel = channelName, sender = sender, target = target, message = message });
			foreach (ChatClient client in clients.ToArray())
				if (client.UserId == sender || client.UserId == target)
				{
					ChatClient receiver = client;
					object received = Copy(message);
					receiver.Receive(() => receiver.Listener.OnPrivateMessage(sender, received, channelName));
				}
		}

		public static void Reset()
		{
			clients.Clear();
			messages.Clear();
		}

		// Each receiver gets its own copy of a string dictionary, as if it had crossed the network.
		static object Copy(object message)
		{
			Dictionary<string, string> dictionary = message as Dictionary<string, string>;
			return dictionary == null ? message : new Dictionary<string, string>(dictionary);
		}
	}

	public class ChatServerMessage
	{
		public string channel;
		public string sender;
		public string target;
		public object message;
	}
}
