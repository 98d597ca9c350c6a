/*
 * Keeps actions that must reach the server as JSON lines in local cache files and replays them
 * once a connection is available. It also stores per-URL data files under the persistent data
 * path. AddToOfflineCache appends an entry on a background thread unless a stored line already
 * contains it. SyncAllOfflineCaches checks connectivity, and its callback sends each cached entry
 * to the matching score, key-value or advertisement call, then empties each listed file. ClearData
 * empties the known files, and the url-based methods build a file name by decoding the URL; every
 * path comes from GetApplicationPath.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AldaRex{
	public class PR_OfflineCacheManager : MonoBehaviour
	{
		private static PR_OfflineCacheManager s_Instance;
		/// <summary>
		/// Shared static path that each method overwrites before use; the async writer uses its own
		/// copy of the path instead.
		/// </summary>
		private static string filePath = string.Empty;
		private Hashtable profileCacheMap;


		/// <summary>
		/// Cache files that ClearData and the sync callback walk, each relative to
		/// GetApplicationPath; as a public serialized field, a value set in the Inspector replaces
		/// this initializer.
		/// </summary>
		public string[] fileNames =new string[]{
			"level-caches.data",
			"event-caches.data",
			"ads-caches.data",
			"player-key-value-caches.data",
		};


		public static PR_OfflineCacheManager instance
		{
			get
			{
				// Searches the scene only while nothing is cached; when no object exists the
				// getter logs and returns null, so callers must check for null.
				if (s_Instance == null)
				{
					s_Instance = FindObjectOfType(typeof(PR_OfflineCacheManager)) as PR_OfflineCacheManager; 
					if (s_Instance == null)
						Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene."); 
				}

				return s_Instance; 
			}
		}

		void OnApplicationQuit() {
			s_Instance = null;
		}

		int scale = 1;

		public static void ClearData()
		{
			// Without a scene instance the file list cannot be reached, so nothing is cleared.
			if (instance == null)
				return;

			// Each known cache file in the data directory is emptied.
			foreach (string strName in instance.fileNames)
			{
				filePath = GetApplicationPath() + "/" + strName;
				// Writing an empty string creates the file if it is absent, so every listed file
				// exists afterwards.
				File.WriteAllText(filePath, string.Empty);
			}
		}

		public static void AddToOfflineCache( string fileName, string strData )
		{
			string cachePath = GetApplicationPath() + "/" + fileName;
			filePath = cachePath;
			// The duplicate check and the append run off the main thread, so this method returns
			// before the entry is on disk and a sync started straight after may not see it.
			Loom.RunAsync (()=>{
				if(!PR_Config.bReleaseVersion)
					Debug.Log("Caching data to file : "+cachePath);

				if(IsFileExist(cachePath))
				{
					Debug.Log("File Already exist "+cachePath);
					StreamReader reader = new StreamReader(cachePath);
					string line = string.Empty;
					while ((line = reader.ReadLine()) != null)
					{
						// Each stored line ends with the comma added at write time; dropping the
						// last character gives back the entry, e.g. the line
						// {"cache_type":"level_scores"}, becomes {"cache_type":"level_scores"}.
						string strJsonValue = line.Remove(line.Length-1 , 1);
						if(!string.IsNullOrEmpty(strJsonValue))
						{
							// Duplicates are found by substring match, so the new entry is skipped
							// when any stored entry contains its whole text.
							if(strJsonValue.Contains(strData))
							{
								Debug.Log("Field already in there! "+strJsonValue+" : "+strData);
								reader.Close();
								return;
							}
						}
					}
					reader.Close();
				}

				Debug.Log("Writing new field! "+strData);
				using (FileStream fs = new FileStream(cachePath, FileMode.Append, FileAccess.Write)) {
						using (StreamWriter writer = new StreamWriter(fs))
					{
						// One entry per line with a trailing comma, the format that both the
						// duplicate scan and the sync callback strip.
						writer.WriteLine(strData+",");
						writer.Close();
					}
				}
			});
		}

		public void SyncAllOfflineCaches()
		{
			// Runs only when the profile is flagged for sync and a user is logged in; otherwise no
			// indicator is shown and no request is made.
			if (PlayerProfile.NeedSync && PR_User.LoggedIn) {
			
				BusyIndicatorBox.instance.Show();
			
				PR_Resource.CheckInternetConnection (CallBackSyncOfflineCachesCheckInternet);
			}
		}



		public static bool HasDataExist(string url)
		{
			
			// The file name is the decoded URL's string form plus ".data", the same rule
			// SaveDataToFile and LoadDataFromFile use, so all three refer to one file per URL.
			url = UrlShortener.Decode(url).ToString () + ".data";
			string clientPath = GetApplicationPath() + "/" + url;

			if(IsFileExist(clientPath))
			{
				return true;
			}

			return false;
		}

		public static void SaveDataToFile(string url, string data)
		{
			url = UrlShortener.Decode(url).ToString () + ".data";

			File.WriteAllText(GetApplicationPath() + "/" + url, data);
		}

		public static string LoadDataFromFile(string url)
		{
			url = UrlShortener.Decode (url).ToString () + ".data";

			string clientPath = GetApplicationPath() + "/" + url;
			if(IsFileExist(clientPath))
			{
				return File.ReadAllText(clientPath, System.Text.Encoding.UTF8);
			}
			else{
				if(!PR_Config.bReleaseVersion)
					Debug.Log("Requested file not existed : "+clientPath);
			}
			
			// A missing file gives an empty string, the same result as an existing empty file.
			return string.Empty;
		}

		protected virtual int CallBackSyncOfflineCachesCheckInternet(WWW www)
		{
			// Entries are replayed only when the connectivity check reports no error; on failure
			// NeedSync stays set, so a later SyncAllOfflineCaches call tries again.
			if (string.IsNullOrEmpty (www.error)) {

				string strLine;
				foreach(string strName in fileNames)
				{
					filePath = GetApplicationPath() + "/" + strName;
					if(IsFileExist(filePath))
					{
						StreamReader reader = new StreamReader (filePath);

						while ((strLine = reader.ReadLine ()) != null) {
							string strJsonValue = strLine.Remove (strLine.Length - 1, 1);
							if (!string.IsNullOrEmpty (strJsonValue)) {
								// Each stored entry is parsed as a JSON object and routed on its
								// cache_type; any other type falls to default and is lost when the
								// file is emptied.
								JObject jsonCaches = JObject.Parse (strJsonValue);
								string strCacheType = PR_Utility.ParseString(jsonCaches, "cache_type",false);
								switch (strCacheType) {
								// Both score types are replayed the same way: the data object
								// becomes a PR_LevelScore whose update is sent with no callback.
								case "level_scores":
									JObject jsonDataField = PR_Utility.ParseHashtable(jsonCaches, "data");
									PR_LevelScore tmpLevelScore = new PR_LevelScore (jsonDataField);
									tmpLevelScore.UpdateScoreWithCustomData(false, null);
									break;
								case "level_scores_custom":
									JObject jsonCustom = PR_Utility.ParseHashtable(jsonCaches, "data");
									PR_LevelScore tmpLevelScoreCustom = new PR_LevelScore(jsonCustom);
									tmpLevelScoreCustom.UpdateScoreWithCustomData(false, null);
									break;
								case "player_key_value":
									JObject jsonKeyValueData = PR_Utility.ParseHashtable(jsonCaches, "data");
									// Inside the entry's data object, key_value_data_field names
									// the field and data holds its new value.
									string strKeyValueField = PR_Utility.ParseString(jsonKeyValueData, "key_value_data_field",false);
									string strValue = PR_Utility.ParseString(jsonKeyValueData, "data",false);
									PR_PlayerBase.UpdateKeyValueField(strKeyValueField, strValue, null);
									break;
								case "interstitial_view_count":
									string advertisementId = PR_Utility.ParseString(jsonCaches, "advertisement_id",false);
									PR_Advertisement.IncreaseInterstitialViewCount(advertisementId, null);
									break;
								case "interstitial_click_count":
									string advertisementId1 = PR_Utility.ParseString(jsonCaches, "advertisement_id",false);
									PR_Advertisement.IncreaseInterstitialClickCount(advertisementId1, null);
									break;

								default:
									break;
								}
							}
							else{
								Debug.Log("Cache parsing error");
							}
						}
						reader.Close ();
					}
					// The file is emptied as soon as its lines are dispatched, without waiting for
					// the replayed requests; a file that did not exist is created empty here.
					File.WriteAllText(filePath, string.Empty);
				}
				// After all files are processed, the player's scores are requested and the sync
				// flag is cleared before the indicator is hidden.
				PR_LevelScore.GetPlayerScores(callbackPlayerScores);
				PlayerProfile.NeedSync = false;

				BusyIndicatorBox.instance.Hide ();
			} else {
				BusyIndicatorBox.instance.Hide ();
				Debug.Log("No internet connection!");
			}
			
			return 0;
		}
		
		protected virtual int callbackPlayerScores(WWW www)
		{
			if (string.IsNullOrEmpty(www.error))
			{
				int statusCode = -1;
				
				// statusCode starts at -1 and is set by LoadDataArray from the response text; only
				// 200 enters the branch.
				ArrayList profileArray = PR_Resource.LoadDataArray(www.text, out statusCode);
				if(statusCode == 200)
				{
				}
			}
			return 0;
		}

		public static bool IsFileExist(string filePath)
		{
			return File.Exists(filePath);
		}
		
		/// <summary>
		/// Every cache and data file sits directly under Application.persistentDataPath.
		/// </summary>
		public static string GetApplicationPath()
		{
			string filePath = string.Empty;
			
                filePath = Application.persistentDataPath;
			
			return filePath;
		}
	}

	/// <summary>
	/// Subclass that replaces only the player-score callback and inherits all cache handling
	/// unchanged.
	/// </summary>
	public class PR_OfflineCacheManagerExtended : PR_OfflineCacheManager
	{
		protected override int callbackPlayerScores(WWW www)
		{
			if (string.IsNullOrEmpty(www.error))
			{
				int statusCode = -1;
				
				ArrayList profileArray = PR_Resource.LoadDataArray(www.text, out statusCode);
				if(statusCode == 200)
				{
					foreach(Hashtable player in profileArray)
					{
					}
				}
			}
			return 0;
		}
	}
}
