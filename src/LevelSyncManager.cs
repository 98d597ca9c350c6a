/*
 * Copies the current player's key-value data into PlayerPrefs and then saves. Each value is stored
 * as an int when its text parses as one ("42"), and as a string otherwise ("1.5").
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using AldaRex;

public class LevelSyncManager
{
	public static void SyncPlayerProfile()
	{
		// GlobalVariables.Player is overwritten first, so it is set to null when there is no
		// current player.
		GlobalVariables.Player = AldaRex.PR_Player.Player;

		if (GlobalVariables.Player == null) {
			return;
		}

		JObject key_value_data = GlobalVariables.Player.key_value_data;
		foreach (KeyValuePair<string, JToken> kvp in key_value_data)
		{
			string key = kvp.Key;//names
			string value = kvp.Value.ToString();//values
			int intValue = 0;
			if(int.TryParse(value, out intValue))
			{
				PlayerPrefs.SetInt(key, intValue);
			}else
			{
				PlayerPrefs.SetString(key, value);
			}
		}

        PlayerPrefs.Save();
    }
}
