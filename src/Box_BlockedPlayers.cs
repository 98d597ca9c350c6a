/*
 * Shows the players the current user has blocked. Opening the box starts a request, and the
 * callback rebuilds the inherited lstData list and reloads the scroller.
 */
using UnityEngine;
using System.Collections;

public class Box_BlockedPlayers : HUDBox
{
	public Transform spawnPointUsers;

	private ArrayList userList = new ArrayList();

	static private Box_BlockedPlayers s_Instance = null;
	static public Box_BlockedPlayers instance
	{
		get {
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Box_BlockedPlayers)) as Box_BlockedPlayers;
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
	
	/// <summary>
	/// Every Show issues a fresh request, so the list is reloaded from the server each time the box
	/// opens; the arguments 30 and 0 are passed as given.
	/// </summary>
	public override void Show()
	{
		base.Show ();

		BusyIndicatorBox.instance.ShowWithoutBackground ();
		AldaRex.PR_User.GetBlockedUsers (30, 0, callbackFindUsers);
	}
	
	/// <summary>
	/// Going back opens Box_MoreProfile after the base handling has run.
	/// </summary>
	protected override void onBack() {
		base.onBack ();
		Box_MoreProfile.instance.Show ();
	}

	int	callbackFindUsers(WWW www) {
		BusyIndicatorBox.instance.Hide ();
		if (string.IsNullOrEmpty (www.error)) {
			int returnedCode = -1;
			Newtonsoft.Json.Linq.JArray jdata = AldaRex.PR_Resource.LoadJDataArray (www.text, out returnedCode); //has to convert data to JArray type
			if(returnedCode == 200) {
				lstData.Clear();
				foreach(Newtonsoft.Json.Linq.JObject x in jdata) {
					AldaRex.PR_User DataContainer = new AldaRex.PR_User(x);
					// A record whose my_id equals that of PR_User.User is skipped, so the user
					// never appears in their own list.
					if(DataContainer.my_id != AldaRex.PR_User.User.my_id)
					{
						lstData.Add(DataContainer);
					}
				}

				scroller.ReloadData();
			}
		}
		return 0;
	}
}
