/*
 * Settings panel that restores saved volumes, language and server choice from PlayerProfile when
 * started, then writes each change back. Language buttons call Localisation. Server buttons update
 * PlayerProfile.Server and PR_Profile.Locale and fire a server-changed event. Clearing caches goes
 * through a confirmation box whose OK code comes back to onMessageBoxOKClicked.
 */
using UnityEngine;
using AldaRex;

public class SettingsBox : HUDBox {
	
	public UI_Slider sliderSFX;
	public UI_Slider sliderMusic;

	public UI_ToggleButton btnMyanmar;
	public UI_ToggleButton btnEnglish;
	public UI_ToggleButton btnThailand;
	public UI_ToggleButton btnMalaysia;

	public UI_ToggleButton btnGlobalServer;
	public UI_ToggleButton btnLocalServer;

	public UI_Button btnRate;
	public UI_Button btnClearCaches;
	public UI_Button btnUpdateConfig;


	// Singleton HUD
	private static SettingsBox s_Instance = null;
	// This defines a static instance property that attempts to find the manager object in the scene and
	// returns it to the caller.
	public static SettingsBox instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof (SettingsBox)) as SettingsBox;
				if (s_Instance == null)
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
			}
			return s_Instance;
		}
	}
	void OnApplicationQuit() {
		s_Instance = null;
	}

	protected override void Started () {
		base.Started();

		btnMyanmar.AddEventListener(gameObject, "onMyanmar");
		btnEnglish.AddEventListener(gameObject, "onEnglish");
		btnThailand.AddEventListener(gameObject, "onThailand");
		btnMalaysia.AddEventListener(gameObject, "onMalaysia");

		btnGlobalServer.AddEventListener(gameObject, "onGlobalServer");
		btnLocalServer.AddEventListener(gameObject, "onLocalServer");
		
		btnRate.AddEventListener(gameObject, "onRate", "onSelectionChanged");
		btnClearCaches.AddEventListener(gameObject, "onClearCaches", "onSelectionChanged");
		btnUpdateConfig.AddEventListener(gameObject, "onUpdateConfig", "onSelectionChanged");

		// Slider listeners are attached only further down, after the saved volumes have been
		// applied.
		sliderSFX.Value = PlayerProfile.VolumeSFX;
		sliderMusic.Value = PlayerProfile.VolumeMusic;

		// Any saved language other than "Myanmar" highlights the English toggle, Thai and Malay
		// included.
		if(PlayerProfile.Language == "Myanmar")
		{
			btnMyanmar.ToggleOnOff(true);
		} else {
			btnEnglish.ToggleOnOff(true);
		}

		// Both Local and Myanmar saved values light the local toggle.
		if(PlayerProfile.Server == ServerType.Global.ToString()) {
			btnGlobalServer.ToggleOnOff(true);
		} else if(PlayerProfile.Server == ServerType.Local.ToString() || 
		          PlayerProfile.Server == ServerType.Myanmar.ToString()) {
			btnLocalServer.ToggleOnOff(true);
		}

		sliderSFX.AddEventListener(gameObject, "onSliderSFX");
		sliderMusic.AddEventListener(gameObject, "onSliderMusic");
	}

	public override void Show ()
	{
		base.Show ();

		// Re-syncs the server toggle each time the box opens, checking only the Global and Local
		// values.
		if(PlayerProfile.Server == ServerType.Global.ToString()) {
			btnGlobalServer.ToggleOnOff(true);
		} else if(PlayerProfile.Server == ServerType.Local.ToString()) {
			btnLocalServer.ToggleOnOff(true);
		}
	}
	protected override void onBack()
	{
		base.onBack ();

		MainMenuManager.instance.CreateMenu(MenuType.MainMenu);
	}

	void onMyanmar() {
		Localisation.instance.ChangeLanguage (ELanguage.Myanmar);
	}

	void onEnglish() {
		Localisation.instance.ChangeLanguage (ELanguage.English);
	}

	void onThailand() {
		Localisation.instance.ChangeLanguage (ELanguage.Thailand);
	}

	void onMalaysia() {
		Localisation.instance.ChangeLanguage (ELanguage.Malaysia);
	}


	void onGlobalServer() {
		// The event fires before PlayerProfile.Server is written, so listeners that read it still
		// see the old server.
		if (PlayerProfile.Server != ServerType.Global.ToString ()) {
			PR_Events.FireOnServerChanged(ServerType.Global);
		} 

		PR_Profile.Locale = "global";
		PlayerProfile.Server = ServerType.Global.ToString ();
	}

	void onLocalServer() {
		if(PlayerProfile.Server != ServerType.Local.ToString())
		{
			PR_Events.FireOnServerChanged(ServerType.Local);
		}

		// Stores Myanmar with locale "mm". The check above compares against Local, so later
		// presses still fire the event.
		PlayerProfile.Server = ServerType.Myanmar.ToString();
		PR_Profile.Locale = "mm";
	}

	void onMyanmarServer() {
		if(PlayerProfile.Server != ServerType.Myanmar.ToString())
		{
			PR_Events.FireOnServerChanged(ServerType.Myanmar);
		}

		PR_Profile.Locale = "mm";
		PlayerProfile.Server = ServerType.Myanmar.ToString();
	}

	void onRate() {
		Application.OpenURL (Config_Links.GetStoreLink());
	}

	void onClearCaches() {
		// Code 4 lets onMessageBoxOKClicked tell this confirmation apart from code 1.
		UI_MessageBox.instance.Show(gameObject, "ID_Warning", "ID_ClearCachesConfirm", MessageBoxType.OK_CANCEL, 4, true);
	}

	void onUpdateConfig() {
		MyConfigurationsManager.instance.DownloadLatestConfigurations (true);
	}

	void onSliderSFX(float val) {
		PlayerProfile.VolumeSFX = val;
	}

	void onSliderMusic(float val) {
		PlayerProfile.VolumeMusic = val;
		// Music volume is also broadcast so running audio can change. SFX volume is only saved.
		Messenger<float>.Invoke ("OnMusicVolumeChanged", val);
	}

	void onMessageBoxOKClicked(int returnedCode) {
		// Code 1 clears saved data and calls HUDBox's onBack directly, skipping this class's
		// override that opens the main menu.
		if(returnedCode == 1) {
			PlayerProfile.ClearSavedData();
			base.onBack();
		} else if(returnedCode == 4) {
			PR_CacheManager.ClearAllCaches();
			ToastBox.instance.Show("ID_CachesCleared", true);
		}
	}
}
