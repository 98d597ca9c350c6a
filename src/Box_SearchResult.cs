/*
 * Holds only the scene-wide lookup for this box. Showing and hiding come from HUDBox.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using AldaRex;
using UnityEngine;

public class Box_SearchResult : HUDBox {
	static Box_SearchResult s_Instance = null;
	public static Box_SearchResult instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_SearchResult)) as Box_SearchResult;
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
