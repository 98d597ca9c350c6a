/*
 * Shows a status text in a box that hides itself after two seconds. The text is set before the box
 * is shown.
 */
using UnityEngine;

public class Box_Status : HUDBox {
	static Box_Status s_Instance = null;
	public static Box_Status instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_Status)) as Box_Status;
				if (s_Instance == null)
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit() {
		s_Instance = null;
	}

	public FontSelector txtStatus;

	public void Show(string strStatus)
	{
		txtStatus.SetText (strStatus, false);

		base.Show ();

		Invoke ("Hide", 2);
	}
}
