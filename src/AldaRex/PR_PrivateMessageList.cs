/*
 * Maps one private-message record from a JObject onto sender and receiver fields: IDs, names,
 * Facebook IDs, role and name. Every string field starts as an empty string, so an instance built
 * with the parameterless constructor holds no null strings. SetData lets the base class read its
 * part first, then reads each own field by key.
 */
namespace AldaRex
{
	using UnityEngine;
	using System;
	using Newtonsoft.Json.Linq;

	public class PR_PrivateMessageList:PR_Resource{
		private Func<UnityEngine.WWW, int> callbackMiddleware;
		public string player_id_from = string.Empty;
		public string player_id_to = string.Empty;
		public string player_name_from = string.Empty;
		public string player_to_name = string.Empty;
		public string role = string.Empty;
		public string name = string.Empty;
		public string fb_id = string.Empty;
		public string player_to_fb_id = string.Empty;

		public PR_PrivateMessageList() { }

		public PR_PrivateMessageList(JObject data) {
			SetData(data);
		}

		public override void SetData(JObject data)
		{
			// The base fields are filled before this class's own keys are read.
			base.SetData(data);
			player_id_from = PR_Utility.ParseString(data, "player_id_from", false);
			player_id_to = PR_Utility.ParseString(data, "player_id_to", false);
			player_name_from = PR_Utility.ParseString(data, "player_name_from", false);
			player_to_name = PR_Utility.ParseString(data, "player_to_name", false);
			role = PR_Utility.ParseString(data, "role", false);
			name = PR_Utility.ParseString(data, "name", false);
			fb_id = PR_Utility.ParseString(data, "fb_id", false);
			player_to_fb_id = PR_Utility.ParseString(data, "player_to_fb_id", false);
		}
	}
}
