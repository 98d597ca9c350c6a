/*
 * Shows the end-of-race summary screen. Create removes the in-game HUD and asks the in-game menu
 * manager for this box. Vote reloads the Game scene. Back, and Disconnect after a confirmation
 * box, fade out and then load the Menu scene.
 */
using System.Collections;
using UnityEngine;
using AldaRex;

public class SummaryMenu : Menu
{
	// Singleton method
	public static SummaryMenu instance
	{
		// Looks up and caches the scene's SummaryMenu on first access; it stays null, with a log,
		// when none exists.
		get 
		{
			if (s_Instance == null)
			{				
				s_Instance = FindObjectOfType(typeof (SummaryMenu)) as SummaryMenu;
				if (s_Instance == null)
					Debug.Log ("Could not locate an SummaryMenu object. \n You have to have exactly one SummaryMenu in the scene.");
			}
  
			return s_Instance;
		}	
	}
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	
	private static SummaryMenu	s_Instance = null;	
	
	public static void Create ()
	{
		Debug.Log ("Creating the summary menu about the race details");
		
		InGameHUDMenu.instance.DestroyMenu();
		IngameMenuManager.instance.CreateBox (IngameMenuType.SummaryMenu);
	}

	public UI_Button btnVote;
	public UI_Button btnDisconnect;

	public RectTransform parent;
	
	private ArrayList infoList;
	
	protected override void Started ()
	{
		base.Started();
		infoList = new ArrayList();
		btnVote.AddEventListener (gameObject, "onVote", 		"onSelectionChanged");
		btnDisconnect.AddEventListener (gameObject, "onDisconnect", 	"onSelectionChanged");
	}
	
	public override void DestroyMenu()
	{
		base.DestroyMenu();
		Debug.Log ("Destroying summary menu");
	}

	/// <summary>
	/// These empty overrides don't call the base methods, so the base class's enable and disable
	/// steps are skipped here.
	/// </summary>
	protected override void OnScriptEnable ()
	{
	}

	protected override void OnScriptDisable ()
	{
	}
	
	protected override void onBack ()
	{
		FadeManager.instance.FadeOut();
		// Invoke finds LoadMenu by name half a second into the fade, so renaming that method means
		// changing this string.
		Invoke ("LoadMenu", 0.5f);
	}
	
	public override void SetupMenu()
	{
		base.SetupMenu();
		Invoke ("RefreshRaceInfos", 0.2f);
	}
	
	void RefreshRaceInfos()
	{
		infoList.Clear ();
	}
	
	void onVote()
	{
		RestartGame();
	}
	
	void onDisconnect()
	{
		UI_MessageBox.instance.Show (gameObject, "ID_Warning", "ID_DisconnectConfirm", MessageBoxType.OK_CANCEL, 2, true);
	}
	
	void onMessageBoxOKClicked(int returnedCode)
	{
		// 2 is the code given to the disconnect confirmation in onDisconnect.
		if (returnedCode == 2)
		{
			FadeManager.instance.FadeOut();
			Invoke ("LoadMenu", 0.6f);
		}
	}
	
	void LoadMenu()
	{
		Application.LoadLevel ("Menu");
	}
	
	void RestartGame()
	{
		Application.LoadLevel ("Game");
	}
}
