/*
 * Prompts a download. The main action opens the store link from Config_Links, and a second
 * direct-download button opens Config_Links.DirectLink. That button is shown only when the network
 * country code is "mm", and its visibility is recomputed on each Show.
 */
using UnityEngine;
using AldaRex;
using UnityEngine.UI;

public class Box_Download : HUDBox
{
	public UI_Button btnDirectDownload;

	private static Box_Download		s_Instance	= null;

	public static Box_Download instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType ( typeof(Box_Download) ) as Box_Download;
				if (s_Instance == null)
					Debug.Log ("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene." );
			}
			return s_Instance;
		}
	}

	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	override protected void Started()
	{
		base.Started ();	
		btnDirectDownload.AddEventListener(gameObject, "onDirectDownload", "onSelectionChanged");
	}

	public override void Show()
	{
		base.Show ();
		Debug.Log ("Show Download box!");
		if (PR_NativeWrapper.NetworkCountryISO != "mm") {
			btnDirectDownload.gameObject.SetActive (false);
		} else {
			btnDirectDownload.gameObject.SetActive (true);
		}
	}

	override protected void onEnter(){
		Application.OpenURL (Config_Links.GetStoreLink ());
	}

	void onDirectDownload()
	{
		Application.OpenURL (Config_Links.DirectLink);
	}
}
