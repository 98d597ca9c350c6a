/*
 * Reports player actions to Unity Analytics as named custom events, each tagged with the current
 * player's ID and name. Every public Add method first gets those two values from
 * GetPlayerIDandName and then sends one event. The purchase variants also attach the amount and
 * store type passed in. Callers reach the single scene instance through the static instance
 * property.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;
using AldaRex;

public class AnalyticsManager : MonoBehaviour 
{
	private static AnalyticsManager s_Instance = null;

	/// <summary>
	/// Searches with FindObjectOfType only while the cached reference is null, then reuses the
	/// result. If the scene has none, it logs a message and returns null, so each caller that
	/// dereferences instance needs one in the scene.
	/// </summary>
	public static AnalyticsManager instance {
		get {
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType (typeof(AnalyticsManager)) as AnalyticsManager;

				if (s_Instance == null)
					Debug.Log ("Could not locate an AnalyticsManager object. \n You have to have exactly one AnalyticsManager in the scene.");
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// Clears the cached reference at quit so a later lookup searches again instead of returning a
	/// destroyed component.
	/// </summary>
	void OnApplicationQuit() {
		s_Instance = null;
	}



	float elapasedTime;
	ArrayList analyticsData;


	#region Sending Analytics Event

	/// <summary>
	/// Sends only player_id and name. With no player loaded both are empty strings, and the event
	/// is still sent.
	/// </summary>
	public void AddShareOnFacebook(){

		string strID,strName;
		GetPlayerIDandName (out strID, out strName);

		Analytics.CustomEvent ("share_on_facebook", new Dictionary<string, object>{
			{"player_id", strID},
			{"name", strName}});
	}

	public void AddFacebookFriendsInvited(){

		string strID,strName;
		GetPlayerIDandName (out strID, out strName);

		Analytics.CustomEvent ("facebook_friends_invited", new Dictionary<string, object>{
			{"player_id", strID},
			{"name", strName}});
	}

	public void AddGalnevioProfileCreated(){

		string strID,strName;
		GetPlayerIDandName (out strID, out strName);

		Analytics.CustomEvent ("galnevio_profile_created", new Dictionary<string, object>{
			{"player_id", strID},
			{"name", strName}});
	}

	public void AddWatchRewardedVideo(){

		string strID,strName;
		GetPlayerIDandName (out strID, out strName);

		Analytics.CustomEvent ("watched_rewarded_video", new Dictionary<string, object>{
			{"player_id", strID},
			{"name", strName}});
	}

	public void AddPlayGameSession(){

		string strID,strName;
		GetPlayerIDandName (out strID, out strName);

		Analytics.CustomEvent ("game_session_played", new Dictionary<string, object>{
			{"player_id", strID},
			{"name", strName}});
	}

	/// <summary>
	/// Adds amount and store_type to the two player fields. For example, AddCoinBought(500, "shop")
	/// sends coins_bought with amount 500 and store_type "shop". The other Bought methods differ
	/// only in the event name.
	/// </summary>
	public void AddCoinBought(int amount, string store_type){

		string strID,strName;
		GetPlayerIDandName (out strID, out strName);

		Analytics.CustomEvent ("coins_bought", new Dictionary<string, object>{
			{"player_id", strID},
			{"name", strName},
			{"amount", amount},
			{"store_type", store_type}});
	}

	public void AddGemBought(int amount, string store_type){

		string strID,strName;
		GetPlayerIDandName (out strID, out strName);

		Analytics.CustomEvent ("gems_bought", new Dictionary<string, object>{
			{"player_id", strID},
			{"name", strName},
			{"amount", amount},
			{"store_type", store_type}});
	}

	public void AddVIPBought(int amount, string store_type){

		string strID,strName;
		GetPlayerIDandName (out strID, out strName);

		Analytics.CustomEvent ("vip_bought", new Dictionary<string, object>{
			{"player_id", strID},
			{"name", strName},
			{"amount", amount},
			{"store_type", store_type}});
	}

	public void AddCarBought(int amount, string store_type){

		string strID,strName;
		GetPlayerIDandName (out strID, out strName);

		Analytics.CustomEvent ("car_bought", new Dictionary<string, object>{
			{"player_id", strID},
			{"name", strName},
			{"amount", amount},
			{"store_type", store_type}});
	}

	public void AddTicketBought(int amount, string store_type){

		string strID,strName;
		GetPlayerIDandName (out strID, out strName);

		Analytics.CustomEvent ("ticket_bought", new Dictionary<string, object>{
			{"player_id", strID},
			{"name", strName},
			{"amount", amount},
			{"store_type", store_type}});
	}

	public void AddExpBought(int amount, string store_type){

		string strID,strName;
		GetPlayerIDandName (out strID, out strName);

		Analytics.CustomEvent ("experience_bought", new Dictionary<string, object>{
			{"player_id", strID},
			{"name", strName},
			{"amount", amount},
			{"store_type", store_type}});
	}
	#endregion


    #region Helper Functions 

	/// <summary>
	/// Falls back to empty strings when GlobalVariables.Player is null, so the Add methods can run
	/// before a player exists without their own null check.
	/// </summary>
	void GetPlayerIDandName(out string strID, out string strName)
	{
		if (GlobalVariables.Player != null)
		{
			strID = GlobalVariables.Player.my_id;
			strName = GlobalVariables.Player.name;
		} else
		{
			strID = string.Empty;
			strName = string.Empty;
		}
	}

	/// <summary>
	/// Uses the same fallback for gender and age, giving an empty string and 0 when PR_User.User is
	/// null.
	/// </summary>
	void GetUserGenderAndAge(out string strGender, out int Age)
	{
		if (PR_User.User != null)
		{
			strGender = PR_User.User.gender;
			Age = PR_User.User.age;
		} else
		{
			strGender = string.Empty;
			Age = 0;
		}
	}
	#endregion
}
