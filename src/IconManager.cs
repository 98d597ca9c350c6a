/*
 * Keeps inspector-assigned sprite arrays in a scene singleton that is looked up lazily, and maps
 * clan logo names to sprites.
 */
using UnityEngine;
using System;

public class IconManager : MonoBehaviour {

	private static IconManager s_Instance = null;
	public static IconManager instance {
		get {
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType (typeof(IconManager)) as IconManager;
				
				if (s_Instance == null)
					Debug.Log ("Could not locate an IconManager object. \n You have to have exactly one IconManager in the scene.");
			}
			return s_Instance;
		}
	}
	
	
	void OnApplicationQuit() {
		s_Instance = null;
	}
	public Sprite[] Icons;
	public Sprite[] Badges;
	public Sprite[] Gifts;
	public Sprite[] ClanLogos;
	public Sprite[] SaleItems;
	public string iconPath = "SpriteCollection/HUDs/Icons/";

    /// <summary>
    /// Parses the name into ClanLogoType ignoring case, so "ICON_CLAN_J" matches icon_clan_j. A
    /// null or unknown name throws inside the try and leaves the icon_clan_j default. The enum's
    /// integer value is used as the index, so ClanLogos must be ordered by enum value.
    /// </summary>
    public Sprite GetClanLogoFromString(string logoType)
    {
        ClanLogoType logo = ClanLogoType.icon_clan_j;

        try
        {
           logo = (ClanLogoType)Enum.Parse(typeof(ClanLogoType), logoType, true);
        }
        catch(Exception e)
        {

        }

        return ClanLogos[(int)logo];
    }
}
