/*
 * Gives scene code a lazily found single instance of this invites box, located once with
 * FindObjectOfType, logged when absent, and cleared when the application quits.
 */
using UnityEngine;

using AldaRex;

public class Box_Invites : HUDBox
{
	public static Box_Invites instance 
	{
		get
		{
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Box_Invites)) as Box_Invites;
				if (s_Instance == null) 
				{
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
		
	}
	protected static Box_Invites s_Instance = null;
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
}
