/*
 * News tab with four toggle-selected panels: all, local, international and customise. Each handler
 * hides the panel in lastActive, activates its own and records it; the first Show opens All, and
 * later Shows keep the last panel.
 */
using UnityEngine;

using AldaRex;

public class Tab_News : Tab
{
	public UI_ToggleButton		toggleAll;
	public UI_ToggleButton		toggleLocal;
	public UI_ToggleButton		toggleInternational;
	public UI_ToggleButton		toggleCustomise;
	
	
	public GameObject			objAll;
	public GameObject			objLocal;
	public GameObject			objInternational;
	public GameObject			objCustomise;
	
	/// <summary>
	/// Null until a panel is chosen; Show relies on this to open the default only once.
	/// </summary>
	GameObject                  lastActive;
	
	public static Tab_News instance 
	{
		get
		{
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Tab_News)) as Tab_News;
				if (s_Instance == null) 
				{
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
		
	}
	protected static Tab_News s_Instance = null;
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	
	protected override void	Started()
	{
		toggleAll.AddEventListener(gameObject, "onAll", string.Empty);
		toggleLocal.AddEventListener(gameObject, "onLocal", string.Empty);
		toggleInternational.AddEventListener(gameObject, "onInternational", string.Empty);
		toggleCustomise.AddEventListener(gameObject, "onCustomise", string.Empty);
	}
	
	public override void	Show()
	{
		base.Show();
		
		if (lastActive == null)
			onAll();
	}
	
	/// <summary>
	/// onLocal, onInternational and onCustomise below repeat this pattern for their own panels.
	/// </summary>
	void			onAll()
	{
		// The Unity object test is false for null or a destroyed object, so no hide is tried on
		// either.
		if (lastActive)
			lastActive.SetActive(false);
		
		objAll.SetActive(true);
		lastActive = objAll;
	}
	
	void			onLocal()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objLocal.SetActive(true);
		lastActive = objLocal;
	}
	
	void			onInternational()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objInternational.SetActive(true);
		lastActive = objInternational;
	}
	
	void			onCustomise()
	{
		if (lastActive)
			lastActive.SetActive(false);
		
		objCustomise.SetActive(true);
		lastActive = objCustomise;
	}
}
