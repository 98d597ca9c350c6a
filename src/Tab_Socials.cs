/*
 * Social tab with friends, requests, Facebook and search panels, one chosen at a time through
 * toggle buttons. Each handler hides the lastActive panel, activates its own and records it, and
 * the first Show opens Friends.
 */
using UnityEngine;

using AldaRex;

public class Tab_Socials : Tab 
{
	public UI_ToggleButton		toggleFriends;
	public UI_ToggleButton		toggleRequests;
	public UI_ToggleButton		toggleFacebook;
	public UI_ToggleButton		toggleSearch;
	
	
	public GameObject			objFriends;
	public GameObject			objRequests;
	public GameObject			objFacebook;
	public GameObject			objSearch;
	
	/// <summary>
	/// Null until the first choice; a destroyed object also tests false in the checks below, so no
	/// hide is tried on it.
	/// </summary>
	GameObject                  lastActive;
	
	public static Tab_Socials instance 
	{
		get
		{
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Tab_Socials)) as Tab_Socials;
				if (s_Instance == null) 
				{
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
		
	}
	protected static Tab_Socials s_Instance = null;
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	
	protected override void	Started()
	{
		toggleFriends.AddEventListener(gameObject, "onFriends", string.Empty);
		toggleRequests.AddEventListener(gameObject, "onRequests", string.Empty);
		toggleFacebook.AddEventListener(gameObject, "onFacebook", string.Empty);
		toggleSearch.AddEventListener(gameObject, "onSearch", string.Empty);
	}
	
	public override void	Show()
	{
		base.Show();
		
		// Later Shows keep whichever panel was last opened.
		if (lastActive == null)
			onFriends();
	}
	
	void			onFriends()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objFriends.SetActive(true);
		lastActive = objFriends;
	}
	
	void			onRequests()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objRequests.SetActive(true);
		lastActive = objRequests;
	}
	
	void			onFacebook()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objFacebook.SetActive(true);
		lastActive = objFacebook;
	}
	
	void			onSearch()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objSearch.SetActive(true);
		lastActive = objSearch;
	}
}
