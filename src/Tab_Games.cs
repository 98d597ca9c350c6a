/*
 * Games tab that shows one of three content objects, my games, all games or promoted games, chosen
 * with toggle buttons. Each handler hides the object stored in lastActive, activates its own and
 * stores it, so every switch hides the previous choice. On the first Show nothing is stored yet
 * and My Games opens; later Shows keep the last choice.
 */
using UnityEngine;

using AldaRex;

public class Tab_Games : Tab
{
	public UI_ToggleButton		toggleMyGames;
	public UI_ToggleButton		toggleAllGames;
	public UI_ToggleButton		togglePromotedGames;
	
	public GameObject			objMyGames;
	public GameObject			objAllGames;
	public GameObject			objPromotedGames;
	
	/// <summary>
	/// Null until the first selection; Show uses this to pick the default.
	/// </summary>
	GameObject                  lastActive;
	
	public static Tab_Games instance 
	{
		get
		{
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Tab_Games)) as Tab_Games;
				if (s_Instance == null) 
				{
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
		
	}
	protected static Tab_Games s_Instance = null;
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	protected override void	Started()
	{
		toggleMyGames.AddEventListener(gameObject, "onMyGames", string.Empty);
		toggleAllGames.AddEventListener(gameObject, "onAllGames", string.Empty);
		togglePromotedGames.AddEventListener(gameObject, "onPromotedGames", string.Empty);
	}
	
	public override void	Show()
	{
		base.Show();
		
		if (lastActive == null)
			onMyGames();
	}
	
	void			onMyGames()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objMyGames.SetActive(true);
		lastActive = objMyGames;
	}
	
	void			onAllGames()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objAllGames.SetActive(true);
		lastActive = objAllGames;
	}
	
	void			onPromotedGames()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objPromotedGames.SetActive(true);
		lastActive = objPromotedGames;
	}
}
