/*
 * Promotions tab that activates its single promotions object every time it is shown; this class
 * never deactivates it.
 */
using UnityEngine;

using AldaRex;

public class Tab_Promotions : Tab
{
	public GameObject			objPromotions;
	
	public static Tab_Promotions instance 
	{
		get
		{
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Tab_Promotions)) as Tab_Promotions;
				if (s_Instance == null) 
				{
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
		
	}
	protected static Tab_Promotions s_Instance = null;
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	
	public override void	Show()
	{
		base.Show();
		objPromotions.SetActive(true);
	}
}
