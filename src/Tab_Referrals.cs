/*
 * Referral tab switching between players, transactions and claims panels with toggle buttons; the
 * panel in lastActive is hidden before the chosen one is activated and recorded.
 */
using UnityEngine;

using AldaRex;

public class Tab_Referrals : Tab 
{
	public UI_ToggleButton		togglePlayers;
	public UI_ToggleButton		toggleTransactions;
	public UI_ToggleButton		toggleClaims;
	
	
	public GameObject			objPlayers;
	public GameObject			objTransactions;
	public GameObject			objClaims;
	
	GameObject                  lastActive;
	
	public static Tab_Referrals instance 
	{
		get
		{
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Tab_Referrals)) as Tab_Referrals;
				if (s_Instance == null) 
				{
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
		
	}
	protected static Tab_Referrals s_Instance = null;
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	
	/// <summary>
	/// Each toggle is bound to its handler by method name.
	/// </summary>
	protected override void	Started()
	{
		togglePlayers.AddEventListener(gameObject, "onPlayers", string.Empty);
		toggleTransactions.AddEventListener(gameObject, "onTransactions", string.Empty);
		toggleClaims.AddEventListener(gameObject, "onClaims", string.Empty);
	}
	
	public override void	Show()
	{
		base.Show();
		
		// Players is the default only on the first Show, while lastActive is still null;
		// afterwards the last panel stays.
		if (lastActive == null)
			onPlayers();
	}
	
	void			onPlayers()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objPlayers.SetActive(true);
		lastActive = objPlayers;
	}
	
	void			onTransactions()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objTransactions.SetActive(true);
		lastActive = objTransactions;
	}
	
	void			onClaims()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objClaims.SetActive(true);
		lastActive = objClaims;
	}
}
