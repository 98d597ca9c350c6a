/*
 * Fetches a list of games from the server on refresh, keeps only the ones not yet installed in the
 * inherited _data list and reloads the scroller. A lazily cached scene lookup gives other code
 * access to the box.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class Box_AllGames : DashboardBox
{
	static private Box_AllGames s_Instance = null;
	static public Box_AllGames instance
	{
		get {
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Box_AllGames)) as Box_AllGames;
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

	protected override void	onRefresh() {
		if (!bCanInitialise)
			return;

		BusyIndicatorBox.instance.Show ();
		AldaRex.PR_Game.GetGames (string.Empty, "updated_at", -1, 0, 20, callbackRequests);
	}

	/// <summary>
	/// The busy indicator is hidden first so it clears on every path. A connection error or any
	/// code other than 200 leaves _data as it was and shows no message.
	/// </summary>
	int	callbackRequests(WWW www) {
		BusyIndicatorBox.instance.Hide ();

		if (string.IsNullOrEmpty (www.error)) {
			int returnedCode = -1;
			JArray jdata = AldaRex.PR_Resource.LoadJDataArray (www.text, out returnedCode); //has to convert data to JArray type
			if(returnedCode == 200) {
				_data.Clear();
				foreach(JObject x in jdata) {
					AldaRex.PR_Game WagerAndGo = new AldaRex.PR_Game(x);
					if(!WagerAndGo.IsInstalled) {
						_data.Add(WagerAndGo);
					}
				}

				scroller.ReloadData();
			}
		}
		return 0;
	}
}
