/*
 * Shows a short-lived notice with a player's name: Show sets the text, opens the box and schedules
 * Hide two seconds later.
 */
using UnityEngine;



public class Box_PlayerConnected : HUDBox 
{
	#region 	Singleton: Box_PlayerConnected
	
	private static Box_PlayerConnected 		s_Instance = null;
	
	public static Box_PlayerConnected instance 
	{
		get 
		{ 
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof (Box_PlayerConnected)) as Box_PlayerConnected;
				if (s_Instance == null)
				{
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			
			return s_Instance;
		}
	}

	void OnApplicationQuit() 
	{
		s_Instance = null;
	}

	#endregion //class-variables
	public FontSelector txtName;

	public	void	Show(string name)
	{
		txtName.SetText (name, false);
		base.Show ();

		// Invoke finds Hide by its name, so renaming Hide breaks the auto-close. A second Show
		// within two seconds adds another pending Hide.
		Invoke("Hide", 2.0f);
	}
}
