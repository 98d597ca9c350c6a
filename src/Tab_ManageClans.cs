/*
 * Clan management tab with four toggle-selected panels: my clan, members, requests and clan
 * search. lastActive holds the open panel, which is hidden before the next one is activated, and
 * the first Show opens My Clan. The create-clan box is also shown or hidden from here.
 */
using UnityEngine;

using AldaRex;

public class Tab_ManageClans : Tab 
{
	public UI_ToggleButton		toggleMyClan;
	public UI_ToggleButton		toggleMembers;
	public UI_ToggleButton		toggleRequests;
	public UI_ToggleButton		toggleSearchClans;
	
	public GameObject			objMyClan;
	public GameObject			objMembers;
	public GameObject			objRequests;
	public GameObject			objSearchClan;
	
	GameObject                  lastActive;
	
	public static Tab_ManageClans instance 
	{
		get
		{
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Tab_ManageClans)) as Tab_ManageClans;
				if (s_Instance == null) 
				{
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
		
	}
	protected static Tab_ManageClans s_Instance = null;
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	
	protected override void	Started()
	{
		toggleMyClan.AddEventListener(gameObject, "onMyClan", string.Empty);
		toggleMembers.AddEventListener(gameObject, "onMembers", string.Empty);
		toggleRequests.AddEventListener(gameObject, "onRequests", string.Empty);
		toggleSearchClans.AddEventListener(gameObject, "onSearchClans", string.Empty);
	}
	
	public override void	Show()
	{
		base.Show();
		
		if (lastActive == null)
			onMyClan();
	}
	
	void			onMyClan()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objMyClan.SetActive(true);
		lastActive = objMyClan;
		
		// A player with a null or empty clan_id gets the create-clan box over the My Clan panel;
		// for a player in a clan it is hidden.
		if (string.IsNullOrEmpty(PR_Player.Player.clan_id))
			Box_CreateClan.instance.Show();
		else Box_CreateClan.instance.Hide();
	}
	
	void			onMembers()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objMembers.SetActive(true);
		lastActive = objMembers;
	}
	
	void			onRequests()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objRequests.SetActive(true);
		lastActive = objRequests;
	}
	
	void			onSearchClans()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objSearchClan.SetActive(true);
		lastActive = objSearchClan;
		
		// Searching hides the create-clan box; Members and Requests leave it as it is.
		Box_CreateClan.instance.Hide();
	}
}
