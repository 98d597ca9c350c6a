/*
 * Builds player-data and leaderboard requests on top of PR_Resource, and holds one parsed
 * player-data record. Each request method starts from an empty Hashtable and lets AddAppDetails
 * add the shared fields. It then adds its own parameters and hands the table to Get or Post, with
 * either the caller's callback or callBackDefault. The static GetProfileData and UpdateData create
 * a throwaway instance, so callers need no object of their own. SetData fills type and data from a
 * response table, and the Hashtable constructor also reaches it.
 */
namespace AldaRex
{
	using System.Collections;
	using System.Collections.Generic;
	using System;

	public class PR_PlayerData : PR_Resource
	{
		/// <summary>
		/// Holds the nested "data" table from a response and stays null until SetData runs.
		/// </summary>
		public Hashtable data;
		public string type = string.Empty;

		public PR_PlayerData() { }

		public PR_PlayerData(Hashtable data) {
			SetData(data);
		}

		public override void SetData(Hashtable data)
		{
			type = PR_Utility.ParseString(data, "type");
			this.data = PR_Utility.ParseHashtable(data, "data");
		}

		public static void GetProfileData(string type, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_PlayerData playerData = new PR_PlayerData();
			playerData.GetProfileDataInternal(type, callbackFunction);
		}

		public static void UpdateData(string type, string val_type, string key, object val, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			PR_PlayerData playerData = new PR_PlayerData();
			playerData.UpdateDataInternal(type, val_type, key, val, callbackFunction);
		}

		/// <summary>
		/// The type argument names the record that the request sends as "type".
		/// </summary>
		public void AddOrUpdateData(string type, Hashtable new_data, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);
			ht.Add("type", type);
			// The nested table goes over as one JSON string under "data", not as separate fields.
			ht.Add("data", new_data.toJson());
			if (callbackFunction == null) {
				Post("/player_data/add", ht, callBackDefault);
			} else {
				Post("/player_data/add", ht, callbackFunction);
			}
		}


		public void UpdateDataInternal(string type, string val_type, string key, object val, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);
			ht.Add("type", type);
			ht.Add("key", key);
			ht.Add("val_type", val_type);

			// A null val throws at this first GetType call. Floating values end the call here with
			// only a log line, so no request is sent and the callback is never invoked.
			if(val.GetType() == typeof(double) || val.GetType() == typeof(float)){
				UnityEngine.Debug.Log("Only integer is supported for now!");
				return;
			}

			// Exactly one value field is sent, chosen by the runtime type of val: val_string,
			// val_number or val_bool.
			if (val.GetType() == typeof(string))
				ht.Add ("val_string", (string)val);
			else if (val.GetType() == typeof(int))
				ht.Add ("val_number", (int)val);
			else if (val.GetType() == typeof(bool))
				ht.Add ("val_bool", (bool)val);
			else if(val.GetType() == typeof(int[]) || val.GetType() == typeof(bool[])) {
				var builder = new System.Text.StringBuilder();
				// The cast follows val_type rather than the array's runtime type, so val_type must
				// match the element type. If val_type names neither array kind, the builder stays
				// empty and val_string is sent as "".
				if(val_type == SyncVariableType.IntArray) {
					var intArray = (int[]) val;
					foreach(int value in intArray) {
						builder.Append(value+",");
					}
				}
				else if(val_type == SyncVariableType.BoolArray) {
					var boolArray = (bool[]) val;
					foreach(bool value in boolArray) {
						builder.Append(value+",");
					}
				}
				// Each element was followed by a comma, so the last one is trimmed. For example
				// {1,2,3} gives "1,2,3" and {true,false} gives "True,False", while an empty array
				// stays "".
				string str = builder.ToString();
				if (str.Length > 0)
					str = str.Remove(str.Length-1);
				ht.Add("val_string", str);
			}
			else
				ht.Add("val_string", (string)val);
			
			if (callbackFunction == null) {
				Post("/player_data", ht, callBackDefault);
			} else {
				Post("/player_data", ht, callbackFunction);
			}
		}

		public void GetProfileDataInternal(string type, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);
			ht.Add("type", type);
			if (callbackFunction == null) {
				Get("/player_data", ht, callBackDefault);
			} else {
				Get("/player_data", ht, callbackFunction);
			}
		}

		/// <summary>
		/// Every score type issues a request with the parameters built for it.
		/// </summary>
		public void LoadLeaderboard(ScoreType type, string strFBIDs, int pageNo = 1, int numPerPage = 10, Func<UnityEngine.WWW, int> callbackFunction = null)
		{
			Hashtable ht = new Hashtable();
			AddAppDetails(ref ht);

			// Global and Local each map to a country code. Any other score type adds none unless
			// FB IDs are given.
			if (type == ScoreType.Global) {
				ht.Add("country_code", "all");
			}
			if (type == ScoreType.Local) {
				ht.Add("country_code", "en");
			}
			// The indexer overwrites or adds the code, so a non-empty ID list always sends "all";
			// Local plus IDs sends "all" rather than "en".
			if (!string.IsNullOrEmpty(strFBIDs)) {
				ht["country_code"] = "all";
				ht.Add("fb_ids", strFBIDs);
			}
			// Pages default to index 1 with 10 entries each.
			ht.Add("page_index", pageNo);
			ht.Add("count_per_page", numPerPage);
			if (callbackFunction == null) {
				Get("/leaderboard/datas", ht, callBackDefault);
			} else {
				Get("/leaderboard/datas", ht, callbackFunction);
			}
		}
	}
}
