/*
 * Lists clan requests. Each Show starts a request, and the callback rebuilds lstData from the
 * response and reloads the scroller, or reports the error in a message box.
 */
using UnityEngine;

public class Box_ClanRequests : HUDBox {
	static private Box_ClanRequests s_Instance = null;
	static public Box_ClanRequests instance
	{
		get {
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Box_ClanRequests)) as Box_ClanRequests;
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

	protected override void Started() {
	}
	public override void Show()
	{
		base.Show ();

		BusyIndicatorBox.instance.ShowWithoutBackground ();
		AldaRex.PR_Clan.GetClanRequests (callbackRequests);
	}

	/// <summary>
	/// The busy indicator is hidden first so it clears on every path. A non-200 code shows the raw
	/// response text; a connection error shows the ID_ConnectionError message.
	/// </summary>
	int	callbackRequests(WWW www) {
		
		BusyIndicatorBox.instance.Hide ();
		if (string.IsNullOrEmpty (www.error)) {
			int returnedCode = -1;
			Newtonsoft.Json.Linq.JArray jdata = AldaRex.PR_Resource.LoadJDataArray (www.text, out returnedCode); //has to convert data to JArray type
			if(returnedCode == 200) {
				// The list is cleared only after a 200, so a failed reload keeps the previous
				// entries.
				lstData.Clear();
				foreach(Newtonsoft.Json.Linq.JObject x in jdata) {
					AldaRex.PR_ClanRequest DataContainer = new AldaRex.PR_ClanRequest(x);
					
					lstData.Add(DataContainer);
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
