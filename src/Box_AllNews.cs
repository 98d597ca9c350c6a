/*
 * Loads news items from the server when the box refreshes and shows all of them in the scroller;
 * unlike the games list, no item is filtered out.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class Box_AllNews : DashboardBox
{
	static private Box_AllNews s_Instance = null;
	static public Box_AllNews instance
	{
		get {
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Box_AllNews)) as Box_AllNews;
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
		// GlobalVariables.bDontRefresh is a one-shot skip: it is reset here, so only the next
		// refresh is suppressed and later ones fetch again.
		if (!bCanInitialise || GlobalVariables.bDontRefresh)
		{
			if(GlobalVariables.bDontRefresh)
				GlobalVariables.bDontRefresh = false;

			return;
		}

		
		BusyIndicatorBox.instance.Show ();
		AldaRex.PR_News.GetNews (string.Empty, "posted_at", -1, 0, 20, callbackRequests);
	}

	int	callbackRequests(WWW www) {
		BusyIndicatorBox.instance.Hide ();

		if (string.IsNullOrEmpty (www.error)) {
			int returnedCode = -1;
			JArray jdata = AldaRex.PR_Resource.LoadJDataArray (www.text, out returnedCode); //has to convert data to JArray type
			if(returnedCode == 200) {
				// The old items are cleared only after a 200 response, so a failed request keeps
				// the current list on screen.
				_data.Clear();
				foreach(JObject x in jdata) {
					AldaRex.PR_News news = new AldaRex.PR_News(x);
					
						_data.Add(news);
				}
				
				scroller.ReloadData();
			}
		}
		return 0;
	}
}
