/*
 * Holds only the scene-wide lookup for the rules box. All other behaviour comes from HUDBox.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Box_ShowRules : HUDBox {
	static Box_ShowRules s_Instance = null;
	public static Box_ShowRules instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_ShowRules)) as Box_ShowRules;
				if (s_Instance == null)
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit() {
		s_Instance = null;
	}
}
