/*
 * Shows a player's name and points in a HUD box that closes itself after two seconds.
 */
using UnityEngine;

public class Box_PlayerScore : HUDBox {
	static Box_PlayerScore s_Instance = null;
	public static Box_PlayerScore instance {
		get {
			// The box is found once by scene search and then cached. If no such box exists, this
			// logs a line and returns null.
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(Box_PlayerScore)) as Box_PlayerScore;
				if (s_Instance == null)
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit() {
		s_Instance = null;
	}

	public UnityEngine.UI.Image imgIcon;
	public FontSelector txtName;
	public FontSelector txtPoint;

    public void Show(Sprite icon, string name, int point)
    {
		txtName.SetText (name, false);
		txtPoint.SetText (point.ToString (), false);

        base.Show();

		// Invoke calls Hide by name, so that method name must stay as it is.
		Invoke("Hide", 2);
    }
}
