/*
 * Manages menu chat on top of ChatManager. When chat connects, it creates or joins a public
 * channel per locale and a social channel for the whole app, each with a new copy of its prefab,
 * and announces the player online once. While enabled, it handles a channel-disconnected event by
 * recreating whichever channel reference is null. Room join and leave reports go to
 * PR_PlayerRoomInfo, and friendRooms keeps each friend's latest room by user ID.
 */
using ExitGames.Client.Photon.Chat;
using Newtonsoft.Json.Linq;
using PhotonChatUI;
using AldaRex;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuChatManager : ChatManager 
{
	public GameObject objChannelPublic;
	public GameObject objChannelSocial;

	private static MenuChatManager s_Instance = null;
 	
	public ChatChannel ingameChatChannel;

	/// <summary>
	/// Finds the scene's MenuChatManager on first access and caches it. If none exists, it logs and
	/// returns null, and it searches again on the next access.
	/// </summary>
	public static MenuChatManager instance
	{
		get{
			if (s_Instance == null) {
				s_Instance = FindObjectOfType (typeof(MenuChatManager)) as MenuChatManager;
				if (s_Instance == null) {
					Debug.Log ("Could not locate an MenuChatManager object. \n You have to have exactly one MenuChatManager in the scene.");
				}
			}
			return s_Instance;
		}
	}

	public SocialChatChannel socialChatChannel;
	public Hashtable friendRooms = new Hashtable();
	/// <summary>
	/// onPhotonChatConnected checks this so a reconnect doesn't announce again. InformOnlineStatus
	/// itself never checks it.
	/// </summary>
	private bool bInformed;

    

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

	protected override void onPhotonChatConnected (bool val)
	{
		UnityEngine.Debug.Log ("Photon chat connected");
		// With appSKU "abc" and locale "en", the name is "abc_public_en". The social name below
		// has no locale, so every locale shares one social channel.
		string channelNamePublic = string.Format("{0}_{1}_{2}", PR_Config.instance.appSKU, "public", PR_Profile.Locale);
		chatChannel = ChatManager.Instance.CreateOrJoinChannel(channelNamePublic, ChatChannelType.Public, 
			joinWhenSubscribed: true, prefab:UnityEngine.Object.Instantiate(objChannelPublic));

		string channelNameSocial = string.Format("{0}_{1}", PR_Config.instance.appSKU, "social");
		socialChatChannel = CreateOrJoinChannel(channelNameSocial, ChatChannelType.Social, 
			joinWhenSubscribed:true, prefab:UnityEngine.Object.Instantiate(objChannelSocial)) as SocialChatChannel;
		// The as cast gives null when the channel isn't a SocialChatChannel, and then no
		// announcement is sent.
		if (socialChatChannel != null && !bInformed) {
			InformOnlineStatus ();
		}
	}

	void OnEnable()
	{
		PR_Events.chatChannelDisconnected += chatChannelDisconnected;
	}

	void OnDisable()
	{
		PR_Events.chatChannelDisconnected -= chatChannelDisconnected;
	}

	/// <summary>
	/// Only null references are recreated. A non-null reference, even to a disconnected channel, is
	/// left alone.
	/// </summary>
	void chatChannelDisconnected(bool val)
	{
		if (chatChannel == null)  {
			string channelNamePublic = string.Format("{0}_{1}_{2}", PR_Config.instance.appSKU, "public", PR_Profile.Locale);
			chatChannel = ChatManager.Instance.CreateOrJoinChannel(channelNamePublic, ChatChannelType.Public, 
				joinWhenSubscribed: true, prefab:UnityEngine.Object.Instantiate(objChannelPublic));			
		}

		if (socialChatChannel == null) {
			string channelNameSocial = string.Format("{0}_{1}", PR_Config.instance.appSKU, "social");
			socialChatChannel = CreateOrJoinChannel(channelNameSocial, ChatChannelType.Social, 
				joinWhenSubscribed:true, prefab:UnityEngine.Object.Instantiate(objChannelSocial)) as SocialChatChannel;
		}
	}

	protected override void onPhotonChatDisconnected (bool val)
	{
        
	}

	public void InformOnlineStatus()
	{
		// With no player set, nothing is published, no push goes out, and bInformed stays false.
		if (GlobalVariables.Player != null) {
			Dictionary<string, string> messageData = new Dictionary<string, string>();
			messageData["application"] = PR_Config.instance.appSKU;
			messageData["type"] = "checkin_online_status";
			messageData["fb_id"] = GlobalVariables.Player.fb_id;
			messageData["player_id"] = GlobalVariables.Player.my_id;
			messageData["player_name"] = GlobalVariables.Player.name;
			messageData["sender_user_id"] = GlobalVariables.Player.user_id;
			messageData["sender_player_id"] = GlobalVariables.Player.my_id;
			messageData["sender"] = GlobalVariables.Player.toJson();
			messageData["message"] = "Hey! I am online now.";
			messageData["created_at"] = DateTime.UtcNow.ToString();
			PublishMessage(socialChatChannel, messageData);
			bInformed = true;

			// The push text fills the ID_PlayerOnline template, fetched for
			// ELanguage.Myanmar_Zawgyi, with the user's name rather than the player's name.
			string msg = string.Format(Localisation.instance.GetText("ID_PlayerOnline", ELanguage.Myanmar_Zawgyi), GlobalVariables.User.name);
			PR_PushNotification.SendPushToFriends(msg, string.Empty, string.Empty, null);
		}
	}

	public void InformJoinRoom(RoomInfo room)
	{
		Newtonsoft.Json.Linq.JObject roomInfo = new Newtonsoft.Json.Linq.JObject ();
		roomInfo ["name"] = room.Name;
		// The password comes from PhotonUtility.GetRoomProperties, not from the room argument.
		roomInfo ["password"] = PhotonUtility.GetRoomProperties<string> (PhotonEnums.Room.Password);
		roomInfo ["player_count"] = room.PlayerCount;
		roomInfo ["max_players"] = (int)room.MaxPlayers;
		roomInfo ["min_bet_amount"] = (int)GlobalVariables.MinBetAmount;

		PR_PlayerRoomInfo.InformRoomJoinStatus(GlobalVariables.gameType.ToString(), GlobalVariables.gameType.ToString(),
			"join", roomInfo, null);
	}

	public void InformLeaveRoom()
	{
		Newtonsoft.Json.Linq.JObject roomInfo = new Newtonsoft.Json.Linq.JObject ();
        
		// A leave sends an empty JSON object, and the game type string fills both of the first two
		// arguments.
		PR_PlayerRoomInfo.InformRoomJoinStatus(GlobalVariables.gameType.ToString(), GlobalVariables.gameType.ToString(),
			"leave", roomInfo, null);
    }

	public void PlayerJoinRoom(string userID, MyRoomInfo roomInfo)
	{
		// Assigning through the indexer adds or overwrites, so a friend joining another room
		// replaces the old entry.
		friendRooms [userID] = roomInfo;
	}

	public void PlayerLeaveRoom(string userID)
	{
		// User IDs that aren't present are ignored.
		if (friendRooms.ContainsKey (userID)) {
			friendRooms.Remove (userID);
		}
	}
}
