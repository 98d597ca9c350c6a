/*
 * Game events tab that, each time it is shown, puts up the busy indicator and calls
 * PR_GameEvent.GetGameEvents, whose callback only hides the indicator again and returns 0.
 */
using UnityEngine;
using System.Collections;

using AldaRex;

public class Tab_GameEvents : Tab 
{
	public Transform			spawnPoint;
	
	bool						bInitialised;
	
	ArrayList					gameEventsList = new ArrayList();
	
	public static Tab_GameEvents instance 
	{
		get
		{
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Tab_GameEvents)) as Tab_GameEvents;
				if (s_Instance == null) 
				{
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
		
	}
	protected static Tab_GameEvents s_Instance = null;
	
	void 		OnApplicationQuit()
	{
		s_Instance = null;
	}
	
	public override void		Show()
	{
		base.Show();
		
		InitialiseGameEvents();
	}
	
	void						InitialiseGameEvents()
	{
		BusyIndicatorBox.instance.Show();
		
		PR_GameEvent.GetGameEvents(0, 10, callbackRequests);
	}
	
	int							callbackRequests(WWW www)
	{
		BusyIndicatorBox.instance.Hide();
		return 0;
	}
	
	/// <summary>
	/// Message box handler: return code 1 switches the dashboard to the Socials tab; any other code
	/// does nothing.
	/// </summary>
	void						onMessageBoxOKClicked(int returnedCode)
	{
		if (returnedCode == 1)
		{
			Box_Dashboard.instance.ShowTab(DashboarTabType.Socials);
		}
	}
}
