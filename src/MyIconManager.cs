/*
 * Holds Inspector-assigned sprite arrays for avatars, badges, cars and places behind a singleton
 * that is looked up in the scene on demand, and returns an avatar sprite for an enum value.
 */
using UnityEngine;
using AldaRex;

#region MyIconManager.cs

public class MyIconManager : MonoBehaviour
{
	private static MyIconManager s_Instance = null;

	public static MyIconManager instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(MyIconManager)) as MyIconManager;
				if (s_Instance == null)
					Debug.Log("Could not locate an MyIconManager object. \n You have to have exactly one MyIconManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	public Sprite[] Avaters;
	public string avaterPath = "Images/Avaters/";
	public Sprite[] Badges;
	public Sprite[] Cars;
	public Sprite[] Places;

	public Sprite GetAvaterSprite(AvaterType avaterType)
	{
		// The enum value is used directly as the index, so AvaterType order must match Avaters. A
		// value at or past the array length throws IndexOutOfRangeException.
		return Avaters[(int)avaterType];
	}
}
#endregion MyIconManager.cs
