/*
 * Shows a box of pending clan requests when there are any. About a second after the HUDBox start
 * hook, it asks PR_Clan for the requests. The callback parses the JSON array; on an OK status with
 * at least one entry, it shows the box, refills lstData with one PR_ClanRequest per element and
 * reloads the scroller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Net;
using Newtonsoft.Json.Linq;
using AldaRex;

public class Box_CheckClanRequests : HUDBox {

	private static Box_CheckClanRequests s_Instance = null;
	public static Box_CheckClanRequests instance {
		get {
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType (typeof(Box_CheckClanRequests)) as Box_CheckClanRequests;

				if (s_Instance == null)
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}
	
	
	void OnApplicationQuit() {
		s_Instance = null;
	}


	private bool bInitialised;

	#region RALRIREN_PLUGIN_FUNCTIONS
	protected override void Started()
	{
		// Invoke calls the method by its name, so renaming CheckRequest without changing this
		// string stops the request from being made.
		Invoke ("CheckRequest", 1.0f);
	}

	private void CheckRequest()
	{		
		PR_Clan.GetClanRequests(callbackRequests);
	}


	public override void Show ()
	{
		base.Show ();
	}
	#endregion

	#region CALLBACK_FUNCTIONS
	int callbackRequests(WWW www)
	{		
		BusyIndicatorBox.instance.Hide();

		if (string.IsNullOrEmpty(www.error))
		{
			int status = -1;

			JArray jArray = PR_Resource.LoadJDataArray( www.text, out status);

			if (status == (int)HttpStatusCode.OK)
			{
				if (jArray.Count > 0)
				{
					Show ();

					lstData.Clear();

					foreach (JObject jRequest in jArray)
					{
						PR_ClanRequest clanRequest = new PR_ClanRequest(jRequest);
						lstData.Add(clanRequest);
					}

					scroller.ReloadData();

					bInitialised = true;
				}
			}else
			{
				if (jArray != null)
					jArray.Clear();
			}
		}
				
		return 0;
	}
	#endregion

}
