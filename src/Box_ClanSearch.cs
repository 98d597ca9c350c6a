/*
 * Lets the player browse or search clans. Opening the box requests all clans, and the search
 * button requests either all clans or matches for the typed text. Both requests feed the same
 * callback, which refills lstData and the scroller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Box_ClanSearch : HUDBox 
{
	public InputField	inputFieldSearch;
	public UI_Button 	btnSearch;

	static private Box_ClanSearch s_Instance = null;
	static public Box_ClanSearch instance
	{
		get {
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Box_ClanSearch)) as Box_ClanSearch;
				if (s_Instance == null) 
				{
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit ()
	{	
		s_Instance = null;
	}
	
	/// <summary>
	/// The handler is named as a string, so renaming onSearch breaks the button without a compile
	/// error.
	/// </summary>
	protected override void Started() {
		btnSearch.AddEventListener(base.gameObject, "onSearch", "onSelectionChanged");
	}
	public override void Show()
	{
		base.Show ();
		
		BusyIndicatorBox.instance.ShowWithoutBackground ();
		AldaRex.PR_Clan.GetAllClans (0, 10, callbackRequests);
	}

	protected override void onBack() {
		base.onBack ();
		Box_MoreProfile.instance.Show ();
	}

	/// <summary>
	/// An empty search box falls back to the unfiltered list, with the same 0 and 10 arguments that
	/// Show uses.
	/// </summary>
	void onSearch()
	{
		BusyIndicatorBox.instance.ShowWithoutBackground ();
		if (string.IsNullOrEmpty (inputFieldSearch.text)) {
			AldaRex.PR_Clan.GetAllClans (0, 10, callbackRequests);
		} 
		else 
		{
			AldaRex.PR_Clan.FindClans(inputFieldSearch.text, 0, 10, callbackRequests);
		}
	}

	int	callbackRequests(WWW www) {
		
		BusyIndicatorBox.instance.Hide ();
		if (string.IsNullOrEmpty (www.error)) {
			int returnedCode = -1;
			Newtonsoft.Json.Linq.JArray jdata = AldaRex.PR_Resource.LoadJDataArray (www.text, out returnedCode); //has to convert data to JArray type
			if(returnedCode == 200) {
				lstData.Clear();
				foreach(Newtonsoft.Json.Linq.JObject x in jdata) {
					AldaRex.PR_Clan DataContainer = new AldaRex.PR_Clan(x);

					lstData.Add(DataContainer);
				}

				// An empty result still clears lstData and reloads the scroller, so the previous
				// results disappear while the warning is shown.
				if(jdata.Count <= 0)
				{
					UI_MessageBox.instance.Show(base.gameObject, "Warning!", "No clans exist yet!",MessageBoxType.OK, -1, false);
				}

				scroller.ReloadData();
			} else {
				UI_MessageBox.instance.Show(base.gameObject, "Error", www.text, MessageBoxType.OK, -1, false);
			}
		} else {
			UI_MessageBox.instance.Show(base.gameObject, "ID_Error", "ID_ConnectionError", MessageBoxType.OK, -1, true);
		}
		return 0;
	}
}
