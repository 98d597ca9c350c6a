/*
 * Main menu whose two buttons load the NorroVan_Demo and UnicodeConverter scenes by name, so both
 * names must be scenes in the build.
 */
using UnityEngine;

public class Velbetix_MainMenu : MonoBehaviour {
	public UI_Button btnNorroVanMain;
	public UI_Button btnUnicodeConverter;
	
	// Use this for initialization
	void Start () {
		btnNorroVanMain.AddEventListener (gameObject, "onNorroVanMain");
		btnUnicodeConverter.AddEventListener (gameObject, "onUnicodeConverter");
	}

	void onNorroVanMain()
	{
		Application.LoadLevel ("NorroVan_Demo");
	}

	void onUnicodeConverter()
	{
		Application.LoadLevel ("UnicodeConverter");
	}
}
