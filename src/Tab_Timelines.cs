/*
 * Timeline tab switching between own timeline, friends timeline and notifications panels with
 * toggle buttons, hiding the previous lastActive panel each time.
 */
using UnityEngine;

using AldaRex;

public class Tab_Timelines : Tab 
{
	public UI_ToggleButton		toggleTimeline;
	public UI_ToggleButton		toggleFriendsTimeline;
	public UI_ToggleButton		toggleNotifications;
	
	
	public GameObject			objTimeline;
	public GameObject			objFriendsTimeline;
	public GameObject			objNotifications;
	
	GameObject                  lastActive;
	
	public static Tab_Timelines instance 
	{
		get
		{
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Tab_Timelines)) as Tab_Timelines;
				if (s_Instance == null) 
				{
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
		
	}
	protected static Tab_Timelines s_Instance = null;
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	
	protected override void	Started()
	{
		toggleTimeline.AddEventListener(gameObject, "onTimeline", string.Empty);
		toggleFriendsTimeline.AddEventListener(gameObject, "onFriendsTimeline", string.Empty);
		toggleNotifications.AddEventListener(gameObject, "onNotifications", string.Empty);
	}
	
	public override void	Show()
	{
		base.Show();
		
		// The default panel on the first Show is the friends timeline, not the own timeline; later
		// Shows keep the last choice.
		if (lastActive == null)
			onFriendsTimeline();
	}
	
	void			onTimeline()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objTimeline.SetActive(true);
		lastActive = objTimeline;
	}
	
	void			onFriendsTimeline()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objFriendsTimeline.SetActive(true);
		lastActive = objFriendsTimeline;
	}
	
	void			onNotifications()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objNotifications.SetActive(true);
		lastActive = objNotifications;
	}
	
}
