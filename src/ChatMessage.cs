using System;
using System.Collections.Generic;
using AldaRex;
using Newtonsoft.Json.Linq;

/// <summary>
/// A Photon Chat message as received: the Dictionary&lt;string, string&gt; the sender published, read into
/// fields. Keys the sender left out read as empty (false for the flags, null for sender and myRoomInfo).
/// </summary>
public class ChatMessage
{
	public string type = string.Empty;
	public string application = string.Empty;
	public string locale = string.Empty;
	public string fb_id = string.Empty;
	public string player_id = string.Empty;
	public string player_name = string.Empty;
	public string user_id = string.Empty;
	public string sender_user_id = string.Empty;
	public string sender_player_id = string.Empty;
	public string receiver_player_id = string.Empty;
	public string room_name = string.Empty;
	public string message = string.Empty;
	public string sticker_id = string.Empty;
	public string sticker_url = string.Empty;
	public string badge_url = string.Empty;
	public string avater_content_urls = string.Empty;
	public string created_at = string.Empty;
	public bool accepted;
	public bool is_owner;

	// Player id to avatar content urls of the players in the sender's lobby room.
	public JObject avaters_data = new JObject();
	// The sending player ("sender" holds PR_Player.toJson()).
	public PR_Player sender;
	// The room a "join_room" message announces.
	public MyRoomInfo myRoomInfo;

	public ChatMessage(Dictionary<string, string> data)
	{
		type = Read(data, "type");
		application = Read(data, "application");
		locale = Read(data, "locale");
		fb_id = Read(data, "fb_id");
		player_id = Read(data, "player_id");
		player_name = Read(data, "player_name");
		user_id = Read(data, "user_id");
		sender_user_id = Read(data, "sender_user_id");
		sender_player_id = Read(data, "sender_player_id");
		receiver_player_id = Read(data, "receiver_player_id");
		room_name = Read(data, "room_name");
		message = Read(data, "message");
		sticker_id = Read(data, "sticker_id");
		sticker_url = Read(data, "sticker_url");
		badge_url = Read(data, "badge_url");
		avater_content_urls = Read(data, "avater_content_urls");
		created_at = Read(data, "created_at");
		bool.TryParse(Read(data, "accepted"), out accepted);
		bool.TryParse(Read(data, "is_owner"), out is_owner);

		if (Read(data, "avaters_data") != string.Empty)
		{
			avaters_data = JObject.Parse(data["avaters_data"]);
		}
		if (Read(data, "sender") != string.Empty)
		{
			sender = new PR_Player(JObject.Parse(data["sender"]));
		}
		if (room_name != string.Empty)
		{
			myRoomInfo = new MyRoomInfo(room_name);
		}
	}

	/// <summary>
	/// The same message as the chat list shows it.
	/// </summary>
	public PR_ChatMessage toPR_ChatMessage()
	{
		PR_ChatMessage chat = new PR_ChatMessage(type, room_name);
		chat.user_id = sender_user_id;
		chat.player_id = sender_player_id;
		chat.player_name = sender != null ? sender.name : player_name;
		chat.fb_id = fb_id;
		chat.message = message;
		chat.sticker_id = sticker_id;
		chat.sticker_url = sticker_url;
		chat.badge_url = badge_url;
		DateTime createdAt;
		if (DateTime.TryParse(created_at, out createdAt))
		{
			chat.created_at = createdAt;
			chat.updated_at = createdAt;
		}
		return chat;
	}

	private static string Read(Dictionary<string, string> data, string key)
	{
		string value;
		if (data.TryGetValue(key, out value) && value != null)
		{
			return value;
		}
		return string.Empty;
	}
}
