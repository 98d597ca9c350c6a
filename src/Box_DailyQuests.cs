/*
 * Lists daily quests under a bottom tab and counts down to the next quest refresh. Show either
 * reuses quests already loaded or requests them from the server. The response callback rebuilds
 * the item list, caches the raw JSON in GlobalVariables.dataArrayDailyQuests and, on first load,
 * calls ShowQuests, which rebuilds from that cache and starts a once-per-second countdown.
 * CancelInvoke in Show and onBack keeps a single countdown running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_DailyQuests : BottomTabBox
{
	public Transform		parentItems;
	public FontSelector 	txtNextQuest;

	private static	Box_DailyQuests		s_Instance	= null;
	private DateTime remainingTime;
	private List<DailyQuestItem>	itemsList	= new List<DailyQuestItem>();
	/// <summary>
	/// Set after the first successful request; later Shows skip the request and render from the
	/// cache.
	/// </summary>
	private bool		bQuestsLoaded;

	public static Box_DailyQuests instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType ( typeof(Box_DailyQuests) ) as Box_DailyQuests;
				if (s_Instance == null)
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene." );
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	override protected void onBack()
	{
		base.onBack ();
		CancelInvoke ();
	}

	override protected void Started()
	{
		base.Started ();
	}

	override public void Show()
	{
		// Stops a countdown left over from an earlier Show so the InvokeRepeating calls do not
		// stack.
		CancelInvoke ();
		base.Show ();	
		if (bQuestsLoaded) {
			ShowQuests ();
		} else {
			BusyIndicatorBox.instance.Show ();
			PR_DailyQuest.GetQuests ("index", 1, 0, 20, callbackQuests);
		}
	}

	void ShowQuests(){
		// remainingTime holds a target moment, 23:00 today, not a duration; at 14:00 the label
		// would show about nine hours left.
		DateTime now = DateTime.Now.Date;
		DateTime currentDate = new DateTime (now.Year, now.Month, now.Day);
		DateTime nextQuestDateTime = currentDate.AddHours (23);
		remainingTime = nextQuestDateTime;
		if (GlobalVariables.dataArrayDailyQuests.Count > 0) {
			LoadFromCache (GlobalVariables.dataArrayDailyQuests);
		} else {
			BusyIndicatorBox.instance.ShowWithoutBackground ();
			PR_DailyQuest.GetQuests ("index", 1, 0, 20, callbackQuests);
		}
		// Runs at once and then every second until CancelInvoke.
		InvokeRepeating ("ReduceTime", 0, 1);
	}

	void ReduceTime()
	{
		string addText = Localisation.instance.GetText ("ID_NewQuestsAvailableIn");
		txtNextQuest.SetText(string.Format("{0}\n{1}", addText, PR_Extensions.toHumanReadableTimeLeft(remainingTime)), true, ELanguage.None, false);
	}

	virtual protected int callbackQuests(WWW www){
		BusyIndicatorBox.instance.Hide ();
		if (string.IsNullOrEmpty (www.error)) {
			int statusCode = -1;
			// Any status other than 200 shows the raw response text as the error.
			JArray dataArray = PR_Resource.LoadJDataArray (www.text, out statusCode);
			if (statusCode == 200) {
				LoadFromCache (dataArray);
				GlobalVariables.dataArrayDailyQuests = dataArray;
			} else {
				UI_MessageBox.instance.Show (gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
			}
			// Runs whenever the request itself succeeded, whatever the status code.
			if (!bQuestsLoaded) {
				bQuestsLoaded = true;
				ShowQuests ();
			}
		} else {
			if (!PR_Config.bReleaseVersion) {
				Debug.Log (www.error);
			}
			BusyIndicatorBox.instance.Hide ();
			UI_MessageBox.instance.Show (gameObject, "Error", www.error, MessageBoxType.OK, -1, false);
		}
		return 0;
	}

	private void LoadFromCache(JArray dataList){
		// Despawns every previously shown item before building fresh ones, so repeated loads do
		// not duplicate rows.
		foreach (DailyQuestItem item in itemsList) {
			item.DeSpawn ();
		}
		itemsList.Clear ();
		foreach (JObject data in dataList) {
			PR_DailyQuest quest = new PR_DailyQuest (data);
			DailyQuestItem itemObj = SpawnManager.instance.SpawnDailyQuestItem ();
			itemObj.Initialise (quest);
			// Passing false keeps local transforms; position and scale are then reset so a reused
			// item has no leftover offset or size.
			itemObj.transform.SetParent (parentItems, false);
			itemObj.transform.localPosition = Vector3.zero;
			itemObj.transform.localScale = new Vector3 (1, 1, 1);
			itemsList.Add (itemObj);
		}
	}
}
