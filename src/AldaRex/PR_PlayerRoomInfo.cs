/*
 * Holds one player's room record and sends room-join reports and friend-room queries. SetData
 * fills the string fields and the room table from a JObject. The static InformRoomJoinStatus and
 * GetFriendRooms each create a fresh instance and call the matching Internal method. That method
 * builds a Hashtable through AddAppDetails and sends it to "/social/room_info": Post reports a
 * join and Get queries friends' rooms. Callers that pass no callback get callBackDefault.
 */
namespace AldaRex
{
    using System.Collections;
    using System;
	using Newtonsoft.Json.Linq;


	public class PR_PlayerRoomInfo : PR_Resource
	{
		public string player_id;
		public string fb_id;
		public string player_name;
		public string user_id;

		public string environment_type;
		public string game_type;
		public string type;
		public JObject room_info;

		public PR_PlayerRoomInfo() { }

		public PR_PlayerRoomInfo(JObject data) {
			SetData(data);
		}

		public override void SetData(JObject data)
		{
			player_id = PR_Utility.ParseString(data, "player_id", false);
			fb_id = PR_Utility.ParseString(data, "fb_id", false);
			player_name = PR_Utility.ParseString(data, "player_name", false);
			user_id = PR_Utility.ParseString(data, "user_id", false);
			environment_type = PR_Utility.ParseString(data, "environment_type", false);
			game_type = PR_Utility.ParseString(data, "game_type", false);
			type = PR_Utility.ParseString(data, "type", false);

			// room_info is read from the nested "room_info" object, unlike the flat string fields
			// above.
			room_info = PR_Utility.ParseHashtable(data, "room_info");
		}


		public static void InformRoomJoinStatus(string environment_type, string game_type, string type, JObject room_info, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_PlayerRoomInfo info = new PR_PlayerRoomInfo();
			info.InformRoomJoinStatusInternal(environment_type, game_type, type, room_info, callbackFunction);
		}
			
		public static void GetFriendRooms(string environment_type, int page_index, int count_per_page, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_PlayerRoomInfo info = new PR_PlayerRoomInfo();
			info.GetFriendRoomsInternal(environment_type, page_index, count_per_page, callbackFunction);
		}


		public void InformRoomJoinStatusInternal(string environment_type, string game_type, string type, JObject room_info, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);
			ht.Add("environment_type", environment_type);
			ht.Add("game_type", game_type);
			ht.Add("type", type);
			// The room object is flattened to a single JSON string field by JObject.ToString, so a
			// null room_info throws here and no request is sent.
			ht.Add("room_info", room_info.ToString());
			if (callbackFunction == null) {
				Post("/social/room_info", ht, callBackDefault);
			} else {
				Post("/social/room_info", ht, callbackFunction);
			}
		}

		public void GetFriendRoomsInternal(string environment_type, int page_index, int count_per_page, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);

			ht.Add("environment_type", environment_type);
			// Paging values go to the server unchanged, with no range check on this side.
			ht.Add("page_index", page_index);
			ht.Add("count_per_page", count_per_page);

			if (callbackFunction == null) {
				Get("/social/room_info", ht, callBackDefault);
			} else {
				Get("/social/room_info", ht, callbackFunction);
			}
		}
	}
}
