/*
 * Holds inspector-assigned badge sprites and a resource path string in a scene singleton that is
 * looked up lazily and whose cached reference is cleared at application quit.
 */
using UnityEngine;

public class BadgesIconManager : MonoBehaviour {

	private static BadgesIconManager s_Instance = null;
	public static BadgesIconManager instance {
		get {
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType (typeof(BadgesIconManager)) as BadgesIconManager;
				
				if (s_Instance == null)
					Debug.Log ("Could not locate an BadgesIconManager object. \n You have to have exactly one BadgesIconManager in the scene.");
			}
			return s_Instance;
		}
	}
	
	
	void OnApplicationQuit() {
		s_Instance = null;
	}
	public Sprite[] Badges;
	public string iconPath = "SpriteCollection/HUDs/Badges/";
}
